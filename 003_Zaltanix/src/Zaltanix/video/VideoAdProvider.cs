/*
 * Base class for ad-network adapters, built as MonoBehaviours that Zenject can initialize and
 * dispose. Each subclass fires the protected actions on SDK events; SetCallbacks fills those
 * actions in. AdProvider identifies which network a subclass represents.
 */
using System;
using UnityEngine;
using Zenject;

namespace zaltanix.video {
    public abstract class VideoAdProvider : MonoBehaviour, IVideoAdProvider, IInitializable, IDisposable {
        public abstract string UserId { set; }

        protected Action OnVideoReceivedAction;
        protected Action OnVideoNotReceivedAction;
        protected Action<string, bool> OnVideoFinishedAction;
        protected Action OnVideoCanceledAction;
        protected Action OnVideoPlaybackFailed;
        protected Action OnOfferwallOpened;
        protected Action OnOfferwallClosed;
        public abstract bool IsVideoAvailable { get; protected set; }

        /// <summary>
        /// Subclasses set this themselves; IronSourceVideoProvider does so at the start of
        /// Initialize.
        /// </summary>
        public EProvider AdProvider { get; protected set; }

        public abstract void Initialize();
        public abstract void Dispose();

        /// <summary>
        /// Replaces all seven actions in one call, and any argument may be null. Note the renaming:
        /// adDismissedCallback becomes OnVideoCanceledAction and adFailedToRenderCallback becomes
        /// OnVideoPlaybackFailed. IronSourceVideoProvider invokes these actions with null checks.
        /// </summary>
        public void SetCallbacks(Action adReceivedCallback, Action adNotReceivedCallback,
            Action<string, bool> adFinishedCallback, Action adDismissedCallback, Action adFailedToRenderCallback, Action offerwallOpenedCallback, Action offerwallClosedCallback) {
            OnVideoReceivedAction = adReceivedCallback;
            OnVideoNotReceivedAction = adNotReceivedCallback;
            OnVideoFinishedAction = adFinishedCallback;
            OnVideoCanceledAction = adDismissedCallback;
            OnVideoPlaybackFailed = adFailedToRenderCallback;
            OnOfferwallOpened = offerwallOpenedCallback;
            OnOfferwallClosed = offerwallClosedCallback;
        }

        public abstract void PreloadVideo();

        public abstract bool ShowVideo();
        public abstract bool ShowOfferWall();

        public abstract bool IsOfferwallAvailable();
    }
}
