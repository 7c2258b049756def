/*
 * Shows one modal popup at a time over a shared dimming background, driving all motion with
 * DOTween sequences tagged "UI". Initialize must run first: it initializes every serialized popup
 * and snaps the background and any visible popup hidden with zero duration. Each public Show
 * method sets the matching popup's fields and goes through ShowPopup. ShowPopup refuses while
 * another popup is visible, subscribes to the popup's close-button event, fades in the background,
 * plays a sound, filters selection and records CurrentPopup. HidePopup undoes those steps and
 * clears CurrentPopup at once, while its animation finishes later.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;
using Zenject;
using UTools;
using Zaltanix.IdleMarket.Boosters;
using Zaltanix.Core.Game.Audio;
using Zaltanix.IdleMarket.Selection;
using Zaltanix.IdleMarket.UI.Popups;
using Zaltanix.IdleMarket.VIP;



namespace Zaltanix.IdleMarket.UI
{
    public class PopupsSystem : MonoBehaviour
    {
        #region Members

        [Inject] private AudioSystem _audioSystem;

        [Header( "Paremeters" )]
        [SerializeField][Range( 0.1f, 1.0f )] private float _backgroundFadeDuration = 0.2f;
        [SerializeField][Range( 0.1f, 1.0f )] private float _defaultPopupInDuration = 0.2f;
        [SerializeField][Range( 0.1f, 1.0f )] private float _defaultPopupOutDuration = 0.2f;
        /// <summary>
        /// Target alpha of the background fade-in; the background still blocks raycasts even when
        /// this is 0.
        /// </summary>
        [SerializeField][Range( 0.0f, 1.0f )] private float _backgroundOpacity;

        [Header( "Refences" )]
        [SerializeField] private CanvasGroup _background;
        [SerializeField] private WatchVIPVideoPopup _watchVIPVideoPopup;
        [SerializeField] private WaitingServerResponsePopup _waitingServerResponsePopup;
        [SerializeField] private LabelPopup _labelPopup;
        [SerializeField] private BinaryChoicePopup _binaryChoicePopup;
        [SerializeField] private WatchVideoForBoosterPopup _watchVideoForBoosterPopup;
        [SerializeField] private FAQPopup _faqPopup;
        [SerializeField] private QuantitiesPopup _quantitiesPopup;

        /// <summary>
        /// Latest background tween, kept so the next show or hide can kill it first; otherwise a
        /// pending hide callback could deactivate the background right after a show.
        /// </summary>
        private Sequence _backgroundSequence;
        
        #endregion

        #region Properties

        [Inject] protected SelectSystem SelectSystem { get; private set; }
        /// <summary>
        /// Set as soon as ShowPopup queues its animation, and cleared as soon as HidePopup starts,
        /// before the hide animation ends.
        /// </summary>
        protected MarketPopup CurrentPopup { get; private set; }
        
        /// <summary>
        /// Needs both a current popup and that popup reporting itself visible.
        /// </summary>
        public bool HasPopupVisible { get { return CurrentPopup != null && CurrentPopup.IsVisible; } }
        /// <summary>
        /// Reads the current popup's flag directly, so a current popup must exist when this is
        /// read.
        /// </summary>
        public bool CanCloseCurrentPopup { get { return CurrentPopup.CanBeClosedManually; } }
        /// <summary>
        /// Stays true until ShowQuantitiesPopup sets HasBeenShownBefore.
        /// </summary>
        public bool CanShowQuantitiesPopup { get { return !_quantitiesPopup.HasBeenShownBefore; } }

        #endregion

        #region Methods

        public void Initialize()
        {
            _watchVIPVideoPopup.Initialize();
            _waitingServerResponsePopup.Initialize();
            _faqPopup.Initialize();
            _quantitiesPopup.Initialize();
            _labelPopup.Initialize();
            _binaryChoicePopup.Initialize();
            _watchVideoForBoosterPopup.Initialize();
            
            // Zero duration makes the background hide without a visible fade.
            HideBackground( 0.0f );
            // HidePopup ignores popups that are not visible, so these calls only affect popups
            // left visible in the scene.
            HidePopup( _watchVIPVideoPopup, 0.0f );
            HidePopup( _waitingServerResponsePopup, 0.0f );
            HidePopup( _faqPopup, 0.0f );
            HidePopup( _quantitiesPopup, 0.0f );
            HidePopup( _labelPopup, 0.0f );
            HidePopup( _binaryChoicePopup, 0.0f );
            HidePopup( _watchVideoForBoosterPopup, 0.0f );
        }
        
        #region Show Specific Popups
        public WatchVIPVideoPopup ShowWatchVIPVideoPopup()
        {
            ShowPopup( _watchVIPVideoPopup, _defaultPopupInDuration );
            return _watchVIPVideoPopup;
        }

        public WaitingServerResponsePopup ShowWaitingServerResponsePopup()
        {
            ShowPopup( _waitingServerResponsePopup, _defaultPopupInDuration );
            return _waitingServerResponsePopup;
        }

        public WatchVideoForBoosterPopup ShowWatchVideoForBusBoosterPopup()
        {
            // One popup instance serves all three booster types. If another popup is visible,
            // ShowPopup refuses, but the booster type has already changed and the popup is still
            // returned.
            _watchVideoForBoosterPopup.SetBoosterType( BoosterType.Bus );
            ShowPopup( _watchVideoForBoosterPopup, _defaultPopupInDuration );
            return _watchVideoForBoosterPopup;
        }

        public WatchVideoForBoosterPopup ShowWatchVideoForShopsBoosterPopup()
        {
            _watchVideoForBoosterPopup.SetBoosterType( BoosterType.Shops );
            ShowPopup( _watchVideoForBoosterPopup, _defaultPopupInDuration );
            return _watchVideoForBoosterPopup;
        }

        public WatchVideoForBoosterPopup ShowWatchVideoForCheckoutsBoosterPopup()
        {
            _watchVideoForBoosterPopup.SetBoosterType( BoosterType.Checkouts );
            ShowPopup( _watchVideoForBoosterPopup, _defaultPopupInDuration );
            return _watchVideoForBoosterPopup;
        }

        public QuantitiesPopup ShowQuantitiesPopup()
        {
            ShowPopup( _quantitiesPopup, _defaultPopupInDuration );
            // Set even when ShowPopup refused because another popup was visible.
            _quantitiesPopup.HasBeenShownBefore = true;
            return _quantitiesPopup;
        }
        
        public void ShowErrorPopup()
        {
            ShowLabelPopup( "ERROR_TITLE", "ERROR_DESCRIPTION" );
        }

        /// <summary>
        /// A null onClose replaces any callback left over from an earlier show.
        /// </summary>
        public void ShowLabelPopup( string title, string description, Action onClose = null )
        {
            _labelPopup.TitleKey = title;
            _labelPopup.DescriptionKey = description;
            _labelPopup.OnClose = onClose;

            ShowPopup( _labelPopup, _defaultPopupInDuration );
        }

        public void ShowBinaryChoicePopup( string titleKey, string descriptionKey, Action onAccept = null, Action onCancel = null )
        {
            _binaryChoicePopup.TitleKey = titleKey;
            _binaryChoicePopup.DescriptionKey = descriptionKey;
            // Both callbacks are overwritten on each call, so nulls clear earlier ones.
            _binaryChoicePopup.OnAccept = onAccept;
            _binaryChoicePopup.OnCancel = onCancel;

            ShowPopup( _binaryChoicePopup, _defaultPopupInDuration );
        }

        public void ShowFAQPopup()
        {
            ShowPopup( _faqPopup, _defaultPopupInDuration );
        }
        #endregion

        public void HideCurrentPopup()
        {
            // Does nothing when there is no current popup; HidePopup leaves it null.
            if ( CurrentPopup != null )
            {
                _audioSystem.Play( "ui_close_popup" );
                CurrentPopup.Close();
            }
        }
        #endregion

        #region Internal Methods
        #region Popup Control

        private Sequence ShowBackground(float duration)
        {   
            DortanorLog.Log("#UI# Showing popups background");
            
            // Kill(false) stops the old sequence without completing it, so its remaining callbacks
            // never run.
            if (_backgroundSequence != null)
            {
                _backgroundSequence.Kill(false);
            }
            
            var result = DOTween
                .Sequence()
                .SetId("UI")
                .AppendCallback(() =>
                {
                    // Activation and raycast blocking come first so the fade runs on an active
                    // object and input is blocked at once.
                    _background.gameObject.SetActive(true);
                    _background.blocksRaycasts = true;
                })
                .Append(_background.DOFade(_backgroundOpacity, duration));
            
            _backgroundSequence = result;
            return result;
        }

        private Sequence HideBackground( float duration )
        {
            if ( _backgroundSequence != null )
            {
                _backgroundSequence.Kill( false );
            }

            var result = DOTween
                .Sequence()
                .SetId( "UI" )
                .Append( _background.DOFade( 0.0f, duration ) )
                .AppendCallback( () =>
                {
                    _background.gameObject.SetActive( false );
                    _background.blocksRaycasts = false;
                } );

            _backgroundSequence = result;
            return result;
        }
        private void ShowPopup( MarketPopup popup, float duration )
        {
            // This also rejects re-showing the popup that is already up, and it logs an error
            // instead of queuing.
            if ( HasPopupVisible )
            {
                Debug.LogError( "There is already a popup visible. Close the current one before opening a new one." );
                return;
            }
            if ( popup == null || popup.IsVisible )
                return;

            DortanorLog.Log("#Popups# Showing popup " + popup);

            // Initialize runs again on every show; HidePopup pairs it with Dispose.
            popup.Initialize();
            // Removed in HidePopup's first callback, so each show adds one listener and each hide
            // removes one.
            popup.OnCloseButtonClicked.AddListener( OnCurrentPopupCloseRequested );

            ShowBackground( _backgroundFadeDuration );
            _audioSystem.Play( "ui_open_popup" );

            var sequence = DOTween
                .Sequence()
                .SetId( "UI" )
                .AppendCallback( () =>
                {
                    // Sets the selection filter to INVALID while the popup is up; HidePopup
                    // restores NONE.
                    SelectSystem.Filter( SelectController.eType.INVALID );
                    popup.gameObject.SetActive( true );
                } )
                .Append( popup.Show( duration ) )
                .Play();

            CurrentPopup = popup;
        }

        private void HidePopup( MarketPopup popup, float duration )
        {
            if ( popup == null || !popup.IsVisible )
                return;

            DortanorLog.Log("#Popups# Hidding popup " + popup);

            HideBackground( _backgroundFadeDuration );

            var sequence = DOTween
                .Sequence()
                .SetId( "UI" )
                .AppendCallback( () => popup.OnCloseButtonClicked.RemoveListener( OnCurrentPopupCloseRequested ) )
                //Play Close Animation
                .Append( popup.Hide( duration ) )
                .AppendCallback( () =>
                {
                    // CurrentPopup was cleared synchronously below, so it is null here unless
                    // another popup was shown during the hide. In that case the filter stays as
                    // that popup set it.
                    if ( CurrentPopup == null )
                        SelectSystem.Filter( SelectController.eType.NONE );
                    popup.gameObject.SetActive( false );
                    // Dispose runs after deactivation and pairs with the Initialize call in
                    // ShowPopup.
                    popup.Dispose();
                } )
                .Play();

            CurrentPopup = null;
        }

        private void OnCurrentPopupCloseRequested()
        {
            // Hides whatever popup is current when the close button fires.
            HidePopup( this.CurrentPopup, _defaultPopupOutDuration );
        }
        #endregion
        #endregion
    }
}
