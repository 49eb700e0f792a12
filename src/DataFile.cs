using System.Collections.Generic;

/// <summary>
/// Named blocks of data held in memory.
/// </summary>
public class DataFile
{
    Dictionary<string, byte[]> _datas = new Dictionary<string, byte[]>();

    public void AddData(string name, byte[] data)
    {
        _datas[name] = data;
    }

    public byte[] GetData2(string name)
    {
        byte[] data;
        _datas.TryGetValue(name, out data);
        return data;
    }
}
