// Stand-in for UnityEngine's SystemInfo: this machine as the device.
namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            // This stub stores a random GUID in PlayerPrefs, so clearing that key changes it;
            // Unity takes the identifier from the device.
            get { return PlayerPrefs.GetString("SystemInfo.deviceUniqueIdentifier", "") is string id && id.Length > 0 ? id : NewIdentifier(); }
        }

        public static string deviceModel
        {
            get { return "Host"; }
        }

        public static string deviceName
        {
            get { return System.Environment.MachineName; }
        }

        private static string NewIdentifier()
        {
            string id = System.Guid.NewGuid().ToString("N");
            PlayerPrefs.SetString("SystemInfo.deviceUniqueIdentifier", id);
            return id;
        }
    }

    public static class StackTraceUtility
    {
        public static string ExtractStackTrace()
        {
            return System.Environment.StackTrace;
        }
    }
}
