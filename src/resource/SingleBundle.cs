namespace resource
{
    /// <summary>
    /// A bundle of one file, its name being the file's relative path.
    /// </summary>
    public class SingleBundle
    {
        public DownloadItem item;

        public bool IsDone { get { return item.IsDone; } }

        internal void Load(string name, bool async)
        {
            item = DownloadManager.GetDownload(GetRelPathname(name), async);
        }

        protected virtual string GetRelPathname(string name)
        {
            return name;
        }
    }
}
