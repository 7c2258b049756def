/*
 * Adapts the IronSource SDK to VideoAdProvider. Initialize subscribes handlers to the SDK's static
 * rewarded video and offerwall events, sets the user id and consent, then starts the SDK with the
 * platform's game id; Dispose unsubscribes the same handlers. ShowVideo checks availability and
 * clears the reward flag before asking the SDK to play. The SDK's rewarded event then sets that
 * flag, and its closed event reports the flag through OnVideoFinishedAction. Each handler sends a
 * design event to analytics, and most also post a video message on the message bus, before
 * invoking the callbacks supplied through SetCallbacks.
 */
using zaltanix.corebase.user;
using zaltanix.video.events;
using Zaltanix.Core.Analytics;
using Zaltanix.Messaging;
using UnityEngine;
using Zenject;

namespace zaltanix.video {
    public class IronSourceVideoProvider : VideoAdProvider {
        public override bool IsVideoAvailable
        {
            // True if the cached flag or the SDK query says so. The cached flag changes only on
            // availability-changed events, so after one reports true it stays true until a later
            // event reports false.
            get { return _isVideoAvailable || IronSource.Agent.isRewardedVideoAvailable(); }
            protected set { _isVideoAvailable = value; }
        }
        public override string UserId
        {
            set
            {
                IronSource.Agent.setUserId(value);
            }
        }

        [Inject] private IronSourceSettings _settings;
        /// <summary>
        /// Injected under the "localplayer" id; its Id becomes the SDK user id during Initialize,
        /// so injection must be complete before Initialize runs.
        /// </summary>
        [Inject(Id = "localplayer")] private UserModel _userModel;
        [Inject] private IAnalyticsProvider _analyticsProvider;
        [Inject] private IMessageBus _messageBus;

        private bool _isVideoAvailable;
        /// <summary>
        /// Cleared when a video starts, set by the rewarded event and read when the ad closes. If
        /// the rewarded event arrives after the closed event, the finished callback receives false.
        /// </summary>
        private bool _isVideoRewarded;

        /// <summary>
        /// Does nothing; availability comes only from the availability-changed event and the SDK
        /// query in IsVideoAvailable.
        /// </summary>
        public override void PreloadVideo() {
        }

        public override bool ShowVideo() {
            // Fails through OnError with VideoNotLoaded, so analytics, the FailedVideo message and
            // the playback-failed callback all fire, and the SDK is never asked to play.
            if (IsVideoAvailable == false) {
                OnError(EError.VideoNotLoaded);
                return false;
            }
            // Cleared first so a reward from an earlier video cannot leak into this video's
            // finished callback.
            _isVideoRewarded = false;
            ShowVideoInternal();
            return true;
        }

        private void ShowVideoInternal() {
            IronSource.Agent.showRewardedVideo();
        }

        public override void Initialize() {
            // Set before anything else because OnRewardedVideoAdClosed reports
            // AdProvider.ToString(), which gives "IronSource" here.
            AdProvider = EProvider.IronSource;

            IronSourceEvents.onRewardedVideoAdStartedEvent += OnRewardedVideoAdStarted;
            IronSourceEvents.onRewardedVideoAdEndedEvent += OnRewardedVideoEnded;
            IronSourceEvents.onRewardedVideoAdShowFailedEvent += OnRewardedVideoAdFailed;
            IronSourceEvents.onRewardedVideoAdOpenedEvent += OnRewardedVideoAdOpened;
            IronSourceEvents.onRewardedVideoAdClosedEvent += OnRewardedVideoAdClosed;
            IronSourceEvents.onRewardedVideoAdRewardedEvent += OnRewardedVideoRewarded;

            IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += OnRewardedVideoAvailabilityChanged;
            IronSourceEvents.onOfferwallClosedEvent += OfferwallClosedEvent;
            IronSourceEvents.onOfferwallOpenedEvent += OfferwallOpenedEvent;

            IronSourceConfig.Instance.setClientSideCallbacks(true);

            // Runs the debug-only adapter checks before the SDK is started.
            CheckIntegration();

            // The user id is set before init so it is in place when the SDK starts.
            IronSource.Agent.setUserId(_userModel.Id);
            IronSource.Agent.init(_settings.gameId);
            IronSource.Agent.shouldTrackNetworkState(true);
            IronSource.Agent.setConsent(true);
        }

        private void OfferwallOpenedEvent() {
            OnOfferwallOpened?.Invoke();
        }

        private void OfferwallClosedEvent() {
            OnOfferwallClosed?.Invoke();
        }

        /// <summary>
        /// Must mirror Initialize exactly. The events are static, so any handler left attached
        /// keeps this object reachable and still receives SDK events.
        /// </summary>
        public override void Dispose() {
            IronSourceEvents.onRewardedVideoAdStartedEvent -= OnRewardedVideoAdStarted;
            IronSourceEvents.onRewardedVideoAdEndedEvent -= OnRewardedVideoEnded;
            IronSourceEvents.onRewardedVideoAdShowFailedEvent -= OnRewardedVideoAdFailed;
            IronSourceEvents.onRewardedVideoAdOpenedEvent -= OnRewardedVideoAdOpened;
            IronSourceEvents.onRewardedVideoAdClosedEvent -= OnRewardedVideoAdClosed;
            IronSourceEvents.onRewardedVideoAdRewardedEvent -= OnRewardedVideoRewarded;

            IronSourceEvents.onRewardedVideoAvailabilityChangedEvent -= OnRewardedVideoAvailabilityChanged;
            IronSourceEvents.onOfferwallClosedEvent -= OfferwallClosedEvent;
            IronSourceEvents.onOfferwallOpenedEvent -= OfferwallOpenedEvent;
        }

        public void CheckIntegration() {
            if (Debug.isDebugBuild) {
                IronSource.Agent.setAdaptersDebug(true);
                IronSource.Agent.validateIntegration();
            }
        }

        /// <summary>
        /// Asks the SDK to show the offerwall, then returns availability as queried after that
        /// call, not whether showing succeeded.
        /// </summary>
        public override bool ShowOfferWall() {
            IronSource.Agent.showOfferwall();
            return IronSource.Agent.isOfferwallAvailable();
        }

        public override bool IsOfferwallAvailable() {
            return IronSource.Agent.isOfferwallAvailable();
        }

#region EventHandlers

        /// <summary>
        /// Unity calls this MonoBehaviour message when the app pauses or resumes, and the state is
        /// passed straight to the SDK.
        /// </summary>
        private void OnApplicationPause(bool isPaused) {
            IronSource.Agent.onApplicationPause(isPaused);
        }

        private void OnRewardedVideoAdStarted() {
            string[] eventPattern = { "Video", "IronSource", "Rewarded Video" };
            DesignEvent design = new DesignEvent("Started", null, eventPattern);
            _analyticsProvider.SendEvent(design);
            // Sends the label "Video"; the opened handler sends StartedVideo with "Rewarded
            // Video", so the two starts differ only by that label.
            _messageBus.Notify(new StartedVideo(eventPattern[0]));
        }

        private void OnRewardedVideoEnded() {
            string[] eventPattern = { "Video", "IronSource", "Rewarded Video" };
            DesignEvent design = new DesignEvent("Ended", null, eventPattern);
            _analyticsProvider.SendEvent(design);
            _messageBus.Notify(new EndedVideo());
        }

        private void OnRewardedVideoRewarded(IronSourcePlacement placement) {
            string[] eventPattern = { "Video", "IronSource", "Rewarded Video" };
            DesignEvent design = new DesignEvent("Rewarded", null, eventPattern);
            _analyticsProvider.SendEvent(design);
            _messageBus.Notify(new RewardedVideo());
            _isVideoRewarded = true;
        }

        private void OnRewardedVideoAdOpened() {
            string[] eventPattern = { "Video", "IronSource", "Rewarded Video" };
            DesignEvent design = new DesignEvent("Opened", null, eventPattern);
            _analyticsProvider.SendEvent(design);
            _messageBus.Notify(new StartedVideo(eventPattern[2]));
        }

        private void OnRewardedVideoAdClosed() {
            string[] eventPattern = { "Video", "IronSource", "Rewarded Video" };
            DesignEvent design = new DesignEvent("Closed", null, eventPattern);
            _messageBus.Notify(new ClosedVideo(eventPattern[2]));
            _analyticsProvider.SendEvent(design);
            // Reports the provider name and whether a reward arrived, e.g. ("IronSource", true)
            // once OnRewardedVideoRewarded has run for this video.
            OnVideoFinishedAction?.Invoke(AdProvider.ToString(), _isVideoRewarded);
        }

        private void OnRewardedVideoAvailabilityChanged(bool available) {
            // The cache is stored before branching, and only the available case sends an analytics
            // event.
            _isVideoAvailable = available;
            if (available) {
                string[] eventPattern = { "Videos", "IronSource", "Rewarded Video" };
                DesignEvent design = new DesignEvent("Received", null, eventPattern);
                _analyticsProvider.SendEvent(design);
                OnVideoReceivedAction?.Invoke();
            }
            else {
                OnVideoNotReceivedAction?.Invoke();
            }
        }

        private void OnRewardedVideoAdFailed(IronSourceError error) {
            OnError(ConvertToError(error.getErrorCode()));
        }

#endregion EventHandlers

        /// <summary>
        /// Shared failure path for both the not-loaded check in ShowVideo and SDK show failures.
        /// </summary>
        private void OnError(EError error) {
            string[] eventPattern = { "Video", "IronSource", "Rewarded Video", "Failed" };
            // The error's enum name becomes the event name under the Failed branch of the event
            // path.
            DesignEvent design = new DesignEvent(error.ToString(), null, eventPattern);
            _messageBus.Notify(new FailedVideo());
            _analyticsProvider.SendEvent(design);
            OnVideoPlaybackFailed?.Invoke();
        }

        private static EError ConvertToError(int errorCode) {
            // A direct cast: an SDK code with no matching EError member stays an unnamed value,
            // whose ToString gives the number itself.
            return (EError)errorCode;
        }
    }
}
