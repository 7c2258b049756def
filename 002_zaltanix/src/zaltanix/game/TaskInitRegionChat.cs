/*
 * Task step that sets the injected ChatController's chatRegion to the device language converted
 * with ToString, then completes at once without waiting on anything.
 */
using zaltanix.core.game.chat;
using Zaltanix.Core.Game.Utils;
using UnityEngine;
using Zenject;

namespace zaltanix.game {
    public class TaskInitRegionChat : zaltanix.taskmanager.Task {
        #region INJECTION
        [Inject] ChatController _chatController;
        #endregion

        protected override void DoStart() {
            string region = Zaltanix.Core.Game.Utils.LanguageUtil.GetDeviceLanguage().ToString();
            _chatController.chatRegion = region;
            Complete();
        }
    }

}
