namespace zaltanix.corebase
{
    /// <summary>
    /// An asset bundle the server offers for download.
    /// </summary>
    public class BundleModel
    {
        public string name;
        public int priority;
        public string URL;
        public string hash;
        public long CRC;

        public UnityEngine.Hash128 HASH
        {
            get { return UnityEngine.Hash128.Parse(hash); }
        }
    }
}
