using System.Collections.Generic;

/// <summary>
/// A config entry of per-channel lines ("&lt;ids&gt;=path,code_ver,res_ver&amp;..."), read for this
/// build's channel.
/// </summary>
public class RemoteIniFile
{
    public Dictionary<string, string> _dict;
    string _path;
    string _code_ver;
    string _res_ver;

    public void Load(string name, Dictionary<string, string> cfgs)
    {
        _dict = TextParser.ParseUrl(cfgs[name]);
        BaseApp.ParseConfig(_dict, BuilderConfig.ly_id, out _path, out _code_ver, out _res_ver);
    }

    public string GetDllVer()
    {
        return _code_ver;
    }

    public string GetFlistVer()
    {
        return _res_ver;
    }
}
