using zaltanix.corebase;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.gamedata;
using zaltanix.taskmanager;
using Zenject;

namespace zaltanix.kernel
{
    /// <summary>
    /// Asks the server which game-data bundle is current and fills the static model with it: the
    /// cached copy when its crc matches, otherwise the copy shipped under Resources/Bundles,
    /// otherwise the content the server sent. On any error the chain stays waiting on this task.
    /// </summary>
    public class TaskRefreshGameData : Task
    {
        [Inject] private IGameStaticModel _gameData;
        [Inject] private CallGameDataRefresh.Factory _callGameDataRefreshFactory;

        protected override void DoStart()
        {
            CallGameDataRefresh call = _callGameDataRefreshFactory.Create();
            call.Call(OnRefreshed, OnRefreshFailed);
        }

        private void OnRefreshed(CallBase reply)
        {
            CallGameDataRefresh call = (CallGameDataRefresh)reply;
            if (_gameData.UseBundleInCache(_gameData, call.bundle, call.crc)
                || _gameData.SetAndSave(_gameData, call.bundle, call.crc, call.data))
            {
                Complete();
            }
            else
            {
                DortanorLog.Error("Unable to load game data bundle " + call.bundle);
            }
        }

        private void OnRefreshFailed(CallBase reply)
        {
            DortanorLog.Error("Game data refresh failed with error " + reply.errorCode);
        }
    }
}
