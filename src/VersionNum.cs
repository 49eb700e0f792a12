/// <summary>
/// A version "major.minor.patch"; missing or bad parts count as 0.
/// </summary>
public class VersionNum
{
    string _text;
    int _major;
    int _minor;

    public VersionNum(string text)
    {
        _text = text;
        string[] parts = text.Split('.');
        // Only the first two parts are read: "2.10.3" gives major 2 and minor 10, so
        // IsMajorMinorLess ranks it above "2.9", and the patch never counts.
        int.TryParse(parts[0], out _major);
        if (parts.Length > 1)
            int.TryParse(parts[1], out _minor);
    }

    public bool IsMajorMinorEqual(VersionNum other)
    {
        return _major == other._major && _minor == other._minor;
    }

    public bool IsMajorMinorLess(VersionNum other)
    {
        // Major decides first; minor only breaks a tie.
        return _major < other._major || (_major == other._major && _minor < other._minor);
    }

    public override string ToString()
    {
        return _text;
    }
}
