using System;
using UnityEngine;

/// <summary>
/// A request over WWW. A versioned URL ends in "?v=&lt;ver&gt;", so that a new version is not
/// served from a stale cache on the way.
/// </summary>
public class WWWLoader
{
    string _url;

    /// <param name="retry">not used by this build's requests</param>
    /// <param name="backup_ip">not used by this build's requests</param>
    public WWWLoader(string url, int retry = 0, string backup_ip = null)
    {
        _url = url;
        www = new WWW(url);
    }

    public WWW www { get; private set; }

    public bool IsDone { get { return www.isDone; } }

    public bool HasError { get { return !string.IsNullOrEmpty(www.error); } }

    public string Error { get { return www.error; } }

    public string DetailError { get { return www.error + ", url:" + _url; } }

    public string Text { get { return www.text; } }

    public byte[] Bytes { get { return www.bytes; } }

    public void Dispose()
    {
        www.Dispose();
    }

    public static string GetVersionedUrl(string url)
    {
        return url + "?v=" + DateTime.Now.Ticks;
    }

    public static string GetVersionedUrl(string basepath, string rel_pathname, string ver)
    {
        return basepath + rel_pathname + "?v=" + ver;
    }
}
