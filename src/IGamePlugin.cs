/// <summary>
/// A game layer the loader starts; BaseMain implements Start to begin loading.
/// </summary>
public interface IGamePlugin
{
    void Start();
}
