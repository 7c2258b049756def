/*
 * Startup task that initializes the injected VideoAdSystem and completes during the same DoStart
 * call.
 */
using zaltanix.taskmanager;
using Zenject;

namespace zaltanix.video {
    public class TaskInitVideoAds : Task {
        [Inject] private VideoAdSystem _videoAdSystem;

        protected override void DoStart() {
            _videoAdSystem.Initialize();
            Complete();
        }
    }
}
