/*
 * Startup task that asks VideoAdSystem to preload a video and completes when its callback fires.
 */
using zaltanix.taskmanager;
using Zenject;

namespace zaltanix.video {
    public class TaskPreloadVideoAd : Task {
        [Inject] private VideoAdSystem _videoAdSystem;

        protected override void DoStart() {
            _videoAdSystem.PreloadVideo(OnAdReceived);
        }

        /// <summary>
        /// Completes whether loading succeeded or not, so the task never blocks on a failed load.
        /// </summary>
        private void OnAdReceived(bool success) {
            Complete();
        }
    }
}
