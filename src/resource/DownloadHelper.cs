/*
 * True when every item is done; an empty list counts as done.
 */
using System.Collections.Generic;

namespace resource
{
    public static class DownloadHelper
    {
        public static bool IsAllDone(List<DownloadItem> items)
        {
            return items.TrueForAll(item => item.IsDone);
        }
    }
}
