using Zenject;

namespace zaltanix.coreserver.calls.gamedata
{
    public class CallGameDataRefresh : CallSessionBinded
    {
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
