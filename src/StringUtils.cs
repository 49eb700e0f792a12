/*
 * Joins a list's strings as "[a, b]", or "[]" when the list is empty.
 */
using System.Collections.Generic;

public static class StringUtils
{
    public static string FormatList(List<string> list)
    {
        return "[" + string.Join(", ", list) + "]";
    }
}
