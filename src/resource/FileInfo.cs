namespace resource
{
    /// <summary>
    /// A file of a filelist: where it is, its version and its size in bytes.
    /// </summary>
    public class FileInfo
    {
        public string basepath;
        public string rel_pathname;
        public string ver;
        public long size;

        public string GetDownloadUrl()
        {
            return WWWLoader.GetVersionedUrl(basepath, rel_pathname, ver);
        }
    }
}
