using System.IO;
using System.IO.Compression;
using System.Text;

/// <summary>
/// gzip.
/// </summary>
public static class ZipUtils
{
    public static byte[] Decompress(byte[] bytes)
    {
        using (GZipStream zip = new GZipStream(new MemoryStream(bytes), CompressionMode.Decompress))
        using (MemoryStream output = new MemoryStream())
        {
            zip.CopyTo(output);
            return output.ToArray();
        }
    }

    public static byte[] Decompress2(byte[] bytes)
    {
        return Decompress(bytes);
    }

    public static string Decompress2(byte[] bytes, Encoding encoding)
    {
        return encoding.GetString(Decompress(bytes));
    }

    /// <summary>
    /// Serves only the plug-in download, which nothing in this build starts; this build has no
    /// such step, and hands the bytes back as they are.
    /// </summary>
    public static byte[] DecompressFast(byte[] bytes)
    {
        return bytes;
    }
}
