/*
 * Base behaviour for a popup that fades a CanvasGroup. Initialize caches the group, runs the
 * subclass setup hook and wires events, and Dispose undoes the wiring and runs the subclass
 * teardown. Show and Hide wrap the overridable fade sequences in DOTween sequences tagged "UI",
 * and raycasts stay off while a fade plays. When enabled, a once-per-second server time event from
 * the injected message bus drives RefreshInternal. The close button and Close share one handler,
 * which runs the subclass hook before the public UnityEvent.
 */
using System;
using Zaltanix.IdleMarket.UI.Buttons;
using Zaltanix.Messaging;
using zaltanix.coreserver.controllers;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using Zenject;

namespace Zaltanix.IdleMarket.UI
{
  [RequireComponent(typeof(CanvasGroup))]
  public class MarketPopup : MonoBehaviour, IDisposable {
    /// <summary>
    /// When true, each per-second event calls RefreshInternal.
    /// </summary>
    [SerializeField] private bool _refreshEachSecond;
    [SerializeField] protected MarketButton CloseButton;
    [HideInInspector] public UnityEvent OnCloseButtonClicked;
    /// <summary>
    /// Only controls whether the close button listener is added; Close still works when this is
    /// false.
    /// </summary>
    public bool CanBeClosedManually = true;

    protected CanvasGroup CanvasGroup { get; private set; }
    public bool IsInitialized { get; private set; }
    public bool IsSubscribedToEvents { get; private set; }
    /// <summary>
    /// An active object faded to alpha 0 counts as hidden.
    /// </summary>
    public bool IsVisible => gameObject.activeSelf && CanvasGroup.alpha > 0;

    [Inject] protected IMessageBus MessageBus { get; private set; }

    public void Initialize() {
      // Calling again tears down the earlier setup first, so listeners are not added twice.
      if (IsInitialized)
        Dispose();
      
      // Fetched before InitializeInternal so that subclass setup and the fade sequences can use
      // it.
      CanvasGroup = GetComponent<CanvasGroup>();
      
      InitializeInternal();
      SubscribeToEvents();

      IsInitialized = true;
    }

    public Sequence Show(float duration = 0.2f) {
      if (!IsInitialized) {
        Debug.LogWarning("Popup " + this + " has not been initialized before showing it. Forcing initialization now.");
        Initialize();
      }

      var sequence = DOTween.Sequence();
      sequence.SetId("UI");
      
      // Input is off while the fade plays and comes back on only after it ends.
      sequence.AppendCallback(() => CanvasGroup.blocksRaycasts = false);
      sequence.Append(ShowInternal(duration));
      sequence.AppendCallback(() => CanvasGroup.blocksRaycasts = true);

      return sequence;
    }

    public Sequence Hide(float duration = 0.2f) {
      var sequence = DOTween.Sequence();
      sequence.SetId("UI");
      
      sequence.AppendCallback(() => CanvasGroup.blocksRaycasts = false);
      sequence.Append(HideInternal(duration));
      // Raycasts stay off after hiding so that the faded popup does not catch input.
      sequence.AppendCallback(() => CanvasGroup.blocksRaycasts = false);

      return sequence;
    }

    public void SubscribeToEvents() {
      if (IsSubscribedToEvents)
        UnSubscribeToEvents();
      
      if (_refreshEachSecond)
        MessageBus.Subscribe<ServerTimeController.SecondElapsedEvent>(OnSecondElapsedEvent);

      if (CloseButton != null && CanBeClosedManually)
        CloseButton.onClick.AddListener(OnCloseButtonClickedEvent);
      
      SubscribeToEventsInternal();

      IsSubscribedToEvents = true;
    }

    public void UnSubscribeToEvents() {
      if (IsSubscribedToEvents) {
        // Uses the same checks as SubscribeToEvents, so both flags must still hold the values they
        // had when subscribing.
        if (_refreshEachSecond)
          MessageBus.UnSubscribe<ServerTimeController.SecondElapsedEvent>(OnSecondElapsedEvent);
        
        if (CloseButton != null && CanBeClosedManually)
          CloseButton.onClick.RemoveListener(OnCloseButtonClickedEvent);
        
        UnSubscribeToEventsInternal();

        IsSubscribedToEvents = false;
      }
    }

    public void Dispose() {
      if (IsInitialized) {
        UnSubscribeToEvents();
        DisposeInternal();

        IsInitialized = false;
      }
    }

    /// <summary>
    /// Shares the button's handler and skips the CanBeClosedManually check.
    /// </summary>
    public void Close() => OnCloseButtonClickedEvent();

    private void OnSecondElapsedEvent(IMessageBusEvent eventData) {
      RefreshInternal();
    }

    private void OnCloseButtonClickedEvent() {
      // The subclass hook runs before external listeners.
      OnCloseButtonClickedInternal();
      OnCloseButtonClicked.Invoke();
    }

    protected virtual void InitializeInternal() { }

    protected virtual Sequence ShowInternal(float duration = 0.2f) {
      var sequence = DOTween.Sequence();
      sequence.SetId("UI");
      
      sequence.Append(CanvasGroup.DOFade(1.0f, duration));

      return sequence;
    }

    protected virtual Sequence HideInternal(float duration = 0.2f) {
      var sequence = DOTween.Sequence();
      sequence.SetId("UI");
      
      sequence.Append(CanvasGroup.DOFade(0.0f, duration));

      return sequence;
    }

    protected virtual void SubscribeToEventsInternal() { }
    protected virtual void UnSubscribeToEventsInternal() { }
    protected virtual void DisposeInternal() { }

    protected virtual void OnCloseButtonClickedInternal() { }
    protected virtual void RefreshInternal() { }
  }
}
