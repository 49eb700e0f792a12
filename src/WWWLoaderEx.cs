/// <summary>
/// Passes every argument to WWWLoader unchanged and adds nothing of its own.
/// </summary>
public class WWWLoaderEx : WWWLoader
{
    public WWWLoaderEx(string url, int retry, string backup_ip) : base(url, retry, backup_ip)
    {
    }
}
