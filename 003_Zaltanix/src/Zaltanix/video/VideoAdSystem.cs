/*
 * Decides when a rewarded video or offerwall may be shown, routes the request to a set of ad
 * providers, and relays their callbacks to the caller, analytics and the message bus. Initialize
 * must run first: it resets the daily count when the server day changes, reads the provider order
 * from configuration, and registers this object's handlers on every non-null provider. Watched
 * counts live in PlayerPrefs and are checked against the configured daily maximum before
 * preloading or showing. The handlers share one pending preload callback, one show callback and
 * the _showingVideo flag.
 */
using System;
using System.Collections.Generic;
using Zaltanix.Core.Analytics;
using Zaltanix.Core.Game.Events;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using Zaltanix.Messaging;
using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.coreserver.controllers;
using zaltanix.kernel;
using UnityEngine;
using Zenject;

namespace zaltanix.video
{
    public class VideoAdSystem : MonoBehaviour
    {
        private const string KEY_WATCHED_VIDEOS = "VIDEO/WATCHED_VIDEOS_TODAY";
        private const string KEY_LAST_WATCHED_VIDEOS_RESET_DATE = "VideoAdSystem_lastWatchedVideosResetDate";

        /// <summary>
        /// The daily and total counts persist in PlayerPrefs across sessions and default to 0 when
        /// unset.
        /// </summary>
        public int VideosWatchedToday
        {
            get { return PlayerPrefs.GetInt(KEY_WATCHED_VIDEOS, 0); }
            set { PlayerPrefs.SetInt(KEY_WATCHED_VIDEOS, value); }
        }

        public int TotalVideosWatched
        {
            get { return PlayerPrefs.GetInt("VIDEO/WATCHED_VIDEOS_TOTAL"); }
            set { PlayerPrefs.SetInt("VIDEO/WATCHED_VIDEOS_TOTAL", value); }
        }

        private DateTime lastWatchedVideosResetDate
        {
            get
            {
                // On first use this stores the current server time so the daily check has a
                // baseline. The date is kept as an int through the ToTimestamp and ToDate
                // extensions.
                if (!PlayerPrefs.HasKey(KEY_LAST_WATCHED_VIDEOS_RESET_DATE))
                {
                    lastWatchedVideosResetDate = _serverTime.GetServerTime();
                }

                return PlayerPrefs.GetInt(KEY_LAST_WATCHED_VIDEOS_RESET_DATE).ToDate();
            }
            set => PlayerPrefs.SetInt(KEY_LAST_WATCHED_VIDEOS_RESET_DATE, value.ToTimestamp());
        }
        public VideoAdProvider[] adProviders;

        [Inject(Id = "localplayer")] private UserModel _userModel;

        [Inject] private IGameStaticModel _gameStaticModel;

        [Inject] private ServerTimeController _serverTime;

        [Inject] private IAnalyticsProvider _analyticsProvider;


        [Inject] protected RestartManager restartManager;

        [Inject] private IMessageBus _messageBus;

        /// <summary>
        /// With max_daily_video_ads set to 5, this becomes true once the fifth video has been
        /// counted.
        /// </summary>
        public bool IsMaxWatchedVideosReached()
        {
            var configuration = _gameStaticModel.GetConfiguration();

            return VideosWatchedToday >= configuration.max_daily_video_ads;
        }

        private Action<bool> _onVideoReceivedAction;
        private Action<bool> _onVideoShownAction;

        private Action _onOfferwallOpenedAction;
        private Action _onOfferwallClosedAction;

        /// <summary>
        /// _adProviderReplies counts preload answers since the last PreloadVideo, and
        /// _adProviderTracked keeps each round to a single Available or NoVideos analytics event.
        /// </summary>
        private int _adProviderReplies;

        private bool _adProviderTracked;

        private string _context;

        /// <summary>
        /// This is true from a ShowVideo request until a provider callback clears it. It also tells
        /// OnVideoNotReceived whether to fail the show or the preload.
        /// </summary>
        private bool _showingVideo;

        private EProvider[] _adProvidersOrder;

        public void Initialize()
        {
            var now = _serverTime.GetServerTime();

            // Day of year and year are compared, so a new calendar day by server time resets the
            // count, not the passing of 24 hours.
            if (lastWatchedVideosResetDate.DayOfYear != now.DayOfYear || lastWatchedVideosResetDate.Year != now.Year)
            {
                lastWatchedVideosResetDate = now;
                VideosWatchedToday = 0;
            }

            {
                var videoAdProvidersOrder = _gameStaticModel.GetConfiguration().video_ad_providers_order;
                var adProvidersList = new List<EProvider>(videoAdProvidersOrder.Length);
                foreach (var guid in videoAdProvidersOrder)
                {
                    // Any entry that converts to MaxServiceId, the value passed as fallback, is
                    // left out of the order.
                    var ad = guid.ToEnum<EProvider>(EProvider.MaxServiceId);
                    if (ad != EProvider.MaxServiceId)
                    {
                        adProvidersList.Add(ad);
                    }
                }

                _adProvidersOrder = adProvidersList.ToArray();
            }

            foreach (var provider in adProviders)
            {
                if (provider == null)
                {
                    continue;
                }

                // Each provider gets the player id and this object's handlers before its own
                // Initialize, so the callbacks are in place before it can report anything.
                provider.UserId = _userModel.Id;
                provider.SetCallbacks(OnVideoReceived, OnVideoNotReceived, OnVideoFinishes, OnVideoCanceled,
                                      OnVideoFailed, OnOfferwallOpened, OnOfferwallClosed);
                provider.Initialize();
            }
        }

        public void PreloadVideo(Action<bool> onVideoReceived = null)
        {
            if (!_gameStaticModel.GetConfiguration().video_ads_enabled)
            {
                onVideoReceived?.Invoke(false);
                return;
            }

            // The counters are reset before the cap check, so even a capped call starts a fresh
            // analytics round.
            _adProviderReplies = 0;
            _adProviderTracked = false;

            if (IsMaxWatchedVideosReached())
            {
                onVideoReceived?.Invoke(false);
                return;
            }

            // Only the latest caller's callback is kept; an earlier pending one is replaced and
            // never invoked.
            _onVideoReceivedAction = onVideoReceived;

            // Every provider is asked to preload, and the answers come back through
            // OnVideoReceived and OnVideoNotReceived.
            foreach (var provider in adProviders)
            {
                provider.PreloadVideo();
            }
        }

        public bool ShowOfferwall(Action onOfferwallOpened, Action onOfferwallClosed)
        {
            _onOfferwallOpenedAction = onOfferwallOpened;
            _onOfferwallClosedAction = onOfferwallClosed;

            // Providers are tried in the configured order, stopping at the first that opens.
            // Several providers with the same id are tried in array order, and an empty order
            // tries nothing and returns false.
            foreach (var adProviderId in _adProvidersOrder)
            {
                foreach (var provider in adProviders)
                {
                    if (provider.AdProvider != adProviderId)
                    {
                        continue;
                    }

                    if (provider.ShowOfferWall())
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public bool IsOfferwallAvailable()
        {
            // Uses the same ordering as ShowOfferwall but only asks whether an offerwall can open.
            foreach (var adProviderId in _adProvidersOrder)
            {
                foreach (var provider in adProviders)
                {
                    if (provider.AdProvider != adProviderId)
                    {
                        continue;
                    }

                    if (provider.IsOfferwallAvailable())
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public void ShowVideo(string context, Action<bool> onVideoShown = null)
        {
            if (!_gameStaticModel.GetConfiguration().video_ads_enabled)
            {
                onVideoShown?.Invoke(false);
                return;
            }

            if (IsMaxWatchedVideosReached())
            {
                // A capped request is reported to analytics with its context and answered with
                // false at once.
                _analyticsProvider.SendEvent(new VideoAdEvent(VideoAdEvent.VIDEO_AD_EVENT_ACTION.MaxVideos, context, null));
                onVideoShown?.Invoke(false);
                return;
            }

            // The context is stored before the busy check, so a second request during playback
            // replaces the context used in later analytics but gets no callback.
            _context = context;

            if (_showingVideo)
            {
                return;
            }

            _onVideoShownAction = onVideoShown;

            _showingVideo = true;

            // Inactivity restarts are turned off during playback, and OnVideoFinishes turns them
            // back on.
            DisableRestartByInactivity();

            DoShowVideo(onVideoShown);
        }

        private void EnableRestartByInactivity()
        {
            restartManager.isInactivityCheckDisabled = false;
        }

        private void DisableRestartByInactivity()
        {
            restartManager.isInactivityCheckDisabled = true;
        }

        private void DoShowVideo(Action<bool> onVideoShown = null)
        {
            // The configured order is used only when it exists and holds at least one provider.
            if (_adProvidersOrder is { Length: > 0 })
            {
                ShowVideoInServerOrder(onVideoShown);

                return;
            }

            ShowVideoInDefaultOrder(onVideoShown);
        }

        private void ShowVideoInServerOrder(Action<bool> onVideoShown = null)
        {
            foreach (var adProviderId in _adProvidersOrder)
            {
                foreach (var provider in adProviders)
                {
                    if (provider.AdProvider != adProviderId)
                    {
                        continue;
                    }

                    if (provider.ShowVideo())
                    {
                        // The started event carries the counts from before this video; they grow
                        // in OnVideoFinishes.
                        _messageBus.Notify(new VideoPlaybackStartedEvent(VideosWatchedToday, TotalVideosWatched));
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Falls back to the order of the adProviders array, and the started event is sent only if
        /// some provider began playback.
        /// </summary>
        private void ShowVideoInDefaultOrder(Action<bool> onVideoShown = null)
        {
            var found = false;

            foreach (var provider in adProviders)
            {
                if (provider.ShowVideo())
                {
                    found = true;
                    break;
                }
            }

            if (!found)
            {
                return;
            }

            _messageBus.Notify(new VideoPlaybackStartedEvent(VideosWatchedToday, TotalVideosWatched));
        }

        private void OnVideoReceived()
        {
            _showingVideo = false;

            _adProviderReplies++;

            if (!_adProviderTracked)
            {
                _adProviderTracked = true;

                _analyticsProvider.SendEvent(new VideoAdEvent(VideoAdEvent.VIDEO_AD_EVENT_ACTION.Available, null, null));
            }

            // The preload callback fires once, for the first provider that loads, and is then
            // cleared so later answers do not call it again.
            if (_onVideoReceivedAction != null)
            {
                _onVideoReceivedAction(true);
                _onVideoReceivedAction = null;
            }
        }

        private void OnVideoNotReceived()
        {
            _adProviderReplies++;

            // NoVideos is sent only when every provider has answered and none loaded. With three
            // providers, the third failure triggers it unless one loaded earlier.
            if (_adProviderReplies == adProviders.Length && !_adProviderTracked)
            {
                _adProviderTracked = true;

                _analyticsProvider.SendEvent(new VideoAdEvent(VideoAdEvent.VIDEO_AD_EVENT_ACTION.NoVideos, null, null));
            }

            // During a show, a load failure ends the request with false; otherwise the pending
            // preload callback gets false.
            if (_showingVideo)
            {
                _showingVideo = false;

                _onVideoShownAction?.Invoke(false);
            }
            else
            {
                _onVideoReceivedAction?.Invoke(false);
            }

            _onVideoReceivedAction = null;
        }

        /// <summary>
        /// A finished video is counted whether or not it was rewarded, and the next one is
        /// preloaded. Listeners and the caller then receive the updated counts and the reward flag.
        /// </summary>
        private void OnVideoFinishes(string adProviderId, bool videoWasRewarded)
        {
            _showingVideo = false;

            _analyticsProvider.SendEvent(new VideoAdEvent(VideoAdEvent.VIDEO_AD_EVENT_ACTION.Saw, _context, adProviderId));
            VideosWatchedToday++;
            TotalVideosWatched++;

            PreloadVideo();
            EnableRestartByInactivity();

            _messageBus.Notify(new VideoPlaybackFinishedEvent(videoWasRewarded, VideosWatchedToday, TotalVideosWatched));
            _onVideoShownAction?.Invoke(videoWasRewarded);
        }

        /// <summary>
        /// Cancel and failure both end the show with false and start a new preload; only a cancel
        /// is reported to analytics.
        /// </summary>
        private void OnVideoCanceled()
        {
            _showingVideo = false;
            _analyticsProvider.SendEvent(new VideoAdEvent(VideoAdEvent.VIDEO_AD_EVENT_ACTION.Cancelled, _context, null));
            PreloadVideo();
            _onVideoShownAction?.Invoke(false);
        }

        private void OnVideoFailed()
        {
            _showingVideo = false;
            PreloadVideo();
            _onVideoShownAction?.Invoke(false);
        }

        /// <summary>
        /// Offerwall open and close are each sent as a design event in an Offerwall category, with
        /// no parameters, before the stored callback runs.
        /// </summary>
        private void OnOfferwallOpened()
        {
            var parameters = new Dictionary<string, string>();
            var categories = new List<string> { "Offerwall" };
            var designEvent = new DesignEvent("OfferwallOpened", parameters, categories, null);
            _analyticsProvider.SendEvent(designEvent);

            _onOfferwallOpenedAction?.Invoke();
        }

        private void OnOfferwallClosed()
        {
            var parameters = new Dictionary<string, string>();
            var categories = new List<string> { "Offerwall" };
            var designEvent = new DesignEvent("OfferwallClosed", parameters, categories, null);
            _analyticsProvider.SendEvent(designEvent);

            _onOfferwallClosedAction?.Invoke();
        }

        public bool IsVideoAvailable()
        {
            // The daily cap wins over provider state; otherwise any provider that reports a loaded
            // video makes this true.
            if (IsMaxWatchedVideosReached())
            {
                return false;
            }

            foreach (var provider in adProviders)
            {
                if (provider.IsVideoAvailable)
                    return true;
            }

            return false;
        }
    }
}
