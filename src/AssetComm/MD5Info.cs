namespace AssetComm
{
    /// <summary>
    /// One line of a resource list: the file's path and the MD5 of its bytes (and of its .meta file).
    /// </summary>
    public class MD5Info
    {
        public string path;
        public string md5;
        public string metaMD5;
    }
}
