using Zenject;

namespace zaltanix.coreserver.calls.gamedata
{
    /// <summary>
    /// Asks which game-data bundle is current: its name, its crc (the MD5 of its content) and the
    /// content, for a client that has neither a cached nor a shipped copy of it.
    /// </summary>
    public class CallGameDataRefresh : CallSessionBinded
    {
        public string bundle;
        public string crc;
        public string data;

        [Inject]
        public void OnInject()
        {
            command = "/GameData/Refresh";
        }

        public class Factory : CallCreator<CallGameDataRefresh>
        {
        }
    }
}
