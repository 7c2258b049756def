// Stand-in for the IronSource mediation SDK (IronSource.Agent, IronSourceEvents, IronSourceConfig): a rewarded video is always there and always watched to its end; no ad is shown.
using System;
using System.Collections.Generic;
using UnityEngine;

public class IronSourcePlacement
{
    private readonly string _name;
    private readonly string _rewardName;
    private readonly int _rewardAmount;

    public IronSourcePlacement(string placementName, string rewardName, int rewardAmount)
    {
        _name = placementName;
        _rewardName = rewardName;
        _rewardAmount = rewardAmount;
    }

}

public class IronSourceError
{
    private readonly int _code;
    private readonly string _description;

    public IronSourceError(int errorCode, string errorDescription)
    {
        _code = errorCode;
        _description = errorDescription;
    }

    public int getErrorCode() => _code;
}

public class IronSourceConfig
{
    private static IronSourceConfig _instance;
    public static IronSourceConfig Instance => _instance ?? (_instance = new IronSourceConfig());

    public bool clientSideCallbacks { get; private set; }

    public void setClientSideCallbacks(bool status)
    {
        clientSideCallbacks = status;
    }
}

/// <summary>
/// The SDK's calls. The answers come back through IronSourceEvents on later frames, as the SDK's
/// native side sends them.
/// </summary>
public class IronSource
{
    private static IronSource _agent;
    public static IronSource Agent => _agent ?? (_agent = new IronSource());

    public string appKey { get; private set; }
    public string userId { get; private set; }
    public bool consent { get; private set; }
    public bool paused { get; private set; }
    private bool _initialized;
    private bool _showing;

    /// <summary>
    /// Forgets the SDK's state and its listeners (a new run of the app).
    /// </summary>
    public static void Reset()
    {
        _agent = null;
        IronSourceEvents.Clear();
    }

    public void init(string appKey)
    {
        this.appKey = appKey;
        _initialized = true;
        // No network is contacted, and availability turns true on a later frame. The real SDK
        // reports it only once an ad has loaded.
        IronSourceEvents.Deliver(() => IronSourceEvents.Raise_onRewardedVideoAvailabilityChangedEvent(true));
    }

    public void setUserId(string userId) => this.userId = userId;
    public void setConsent(bool consent) => this.consent = consent;
    /// <summary>
    /// shouldTrackNetworkState, setAdaptersDebug and validateIntegration do nothing here. In the
    /// real SDK, validateIntegration logs its integration check and setAdaptersDebug turns on
    /// adapter logging.
    /// </summary>
    public void shouldTrackNetworkState(bool track) { }
    public void setAdaptersDebug(bool enabled) { }
    public void validateIntegration() { }
    public void onApplicationPause(bool isPaused) => paused = isPaused;

    /// <summary>
    /// Unlike the SDK, this needs no loaded ad: it is true from init on, except between the start
    /// of a show and its last queued answer.
    /// </summary>
    public bool isRewardedVideoAvailable() => _initialized && !_showing;

    /// <summary>
    /// Plays the video to its end: opened and started, then ended, rewarded and closed.
    /// </summary>
    public void showRewardedVideo()
    {
        if (!isRewardedVideoAvailable())
        {
            IronSourceEvents.Deliver(() => IronSourceEvents.Raise_onRewardedVideoAdShowFailedEvent(new IronSourceError(509, "Show Fail - No ads to show")));
            return;
        }
        _showing = true;
        IronSourceEvents.Deliver(() =>
        {
            IronSourceEvents.Raise_onRewardedVideoAdOpenedEvent();
            IronSourceEvents.Raise_onRewardedVideoAdStartedEvent();
        });
        IronSourceEvents.Deliver(() =>
        {
            IronSourceEvents.Raise_onRewardedVideoAdEndedEvent();
            IronSourceEvents.Raise_onRewardedVideoAdRewardedEvent(new IronSourcePlacement("DefaultRewardedVideo", "Virtual Item", 1));
            _showing = false;
            IronSourceEvents.Raise_onRewardedVideoAdClosedEvent();
        });
    }

    public bool isOfferwallAvailable() => _initialized;

    /// <summary>
    /// The offerwall is never shown: it only opens and closes on two later frames, and no credit
    /// event exists here.
    /// </summary>
    public void showOfferwall()
    {
        if (!_initialized) return;
        IronSourceEvents.Deliver(() => IronSourceEvents.Raise_onOfferwallOpenedEvent());
        IronSourceEvents.Deliver(() => IronSourceEvents.Raise_onOfferwallClosedEvent());
    }
}

/// <summary>
/// The SDK's listener object: each queued answer is raised on its own frame.
/// </summary>
public class IronSourceEvents : MonoBehaviour
{
    public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;
    public static event Action onRewardedVideoAdOpenedEvent;
    public static event Action onRewardedVideoAdStartedEvent;
    public static event Action onRewardedVideoAdEndedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static event Action onRewardedVideoAdClosedEvent;
    public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;
    public static event Action onOfferwallOpenedEvent;
    public static event Action onOfferwallClosedEvent;

    private static IronSourceEvents _instance;
    private static readonly Queue<Action> _pending = new Queue<Action>();

    internal static void Raise_onRewardedVideoAvailabilityChangedEvent(bool value) => onRewardedVideoAvailabilityChangedEvent?.Invoke(value);
    internal static void Raise_onRewardedVideoAdOpenedEvent() => onRewardedVideoAdOpenedEvent?.Invoke();
    internal static void Raise_onRewardedVideoAdStartedEvent() => onRewardedVideoAdStartedEvent?.Invoke();
    internal static void Raise_onRewardedVideoAdEndedEvent() => onRewardedVideoAdEndedEvent?.Invoke();
    internal static void Raise_onRewardedVideoAdRewardedEvent(IronSourcePlacement value) => onRewardedVideoAdRewardedEvent?.Invoke(value);
    internal static void Raise_onRewardedVideoAdClosedEvent() => onRewardedVideoAdClosedEvent?.Invoke();
    internal static void Raise_onRewardedVideoAdShowFailedEvent(IronSourceError value) => onRewardedVideoAdShowFailedEvent?.Invoke(value);
    internal static void Raise_onOfferwallOpenedEvent() => onOfferwallOpenedEvent?.Invoke();
    internal static void Raise_onOfferwallClosedEvent() => onOfferwallClosedEvent?.Invoke();

    internal static void Clear()
    {
        onRewardedVideoAvailabilityChangedEvent = null;
        onRewardedVideoAdOpenedEvent = null;
        onRewardedVideoAdStartedEvent = null;
        onRewardedVideoAdEndedEvent = null;
        onRewardedVideoAdRewardedEvent = null;
        onRewardedVideoAdClosedEvent = null;
        onRewardedVideoAdShowFailedEvent = null;
        onOfferwallOpenedEvent = null;
        onOfferwallClosedEvent = null;
        _pending.Clear();
        _instance = null;
    }

    internal static void Deliver(Action answer)
    {
        if (_instance == null)
        {
            GameObject listener = new GameObject("IronSourceEvents");
            DontDestroyOnLoad(listener);
            _instance = listener.AddComponent<IronSourceEvents>();
        }
        _pending.Enqueue(answer);
    }

    private void Update()
    {
        if (_pending.Count > 0)
        {
            _pending.Dequeue()();
        }
    }
}
