public delegate string ProgressFormater(float cur, float max);

/// <summary>
/// The loading screen: App.BigLoadingMessage shows the title, or the error, and while a progress
/// source is set, the formatter's text of its loaded/total, refreshed each frame.
/// </summary>
public class BigLoading
{
    string _title;
    string _error;
    IProgress _progress;
    ProgressFormater _formater;

    public void SetLoadingTitle(string title)
    {
        _title = title;
        _error = null;
        Refresh();
    }

    public void SetErrorTitle(string error)
    {
        _error = error;
        Refresh();
    }

    public void SetProgress(IProgress progress, ProgressFormater formater)
    {
        _progress = progress;
        _formater = formater;
        App.UpdateEvent -= Refresh;
        if (progress != null)
            App.UpdateEvent += Refresh;
        Refresh();
    }

    void Refresh()
    {
        string msg = _error ?? _title;
        if (_progress != null)
            msg += " " + _formater(_progress.GetLoaded(), _progress.GetTotal());
        App.BigLoadingMessage = msg;
    }
}
