/*
 * Shows a two-button confirmation popup whose title and description come from localization keys
 * set through TitleKey and DescriptionKey before it is shown. ShowInternal localizes both labels
 * and then runs the base show animation. Accept sets HasAccepted and raises OnAccept. The cancel
 * button calls the base Close, and the close override clears HasAccepted and raises OnCancel.
 * Callers read the outcome from these callbacks or from HasAccepted.
 */
using System;
using zaltanix.ui;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Zaltanix.Core.Game.Utils;

using Zaltanix.IdleMarket.UI.Buttons;


namespace Zaltanix.IdleMarket.UI.Popups
{
    public class BinaryChoicePopup : MarketPopup
    {
        [SerializeField] private TextLocalize _titleLabel;
        [SerializeField] private TextLocalize _descriptionLabel;
        [SerializeField] private MarketButton _acceptButton;
        [SerializeField] private MarketButton _cancelButton;

        /// <summary>
        /// Raised after HasAccepted is set to true. OnAcceptClicked does not call Close, so a
        /// handler that wants the popup gone must close it.
        /// </summary>
        public Action OnAccept;
        public Action OnCancel;
        
        public string TitleKey
        {
            set => _titleLabel.key = value;
        }

        public string DescriptionKey
        { 
            set => _descriptionLabel.key = value;
        }

        public bool HasAccepted { get; private set; }

        #region MARKETPOPUP
        protected override void SubscribeToEventsInternal()
        {
            _acceptButton.onClick.AddListener(OnAcceptClicked);
            _cancelButton.onClick.AddListener(Close);
        }

        protected override void UnSubscribeToEventsInternal()
        {
            _acceptButton.onClick.RemoveListener(OnAcceptClicked);
            _cancelButton.onClick.RemoveListener(Close);
        }

        protected override Sequence ShowInternal(float duration = 0.2f)
        {
            _titleLabel.Localize();
            _descriptionLabel.Localize();

            return base.ShowInternal(duration);
        }
        #endregion

        private void OnAcceptClicked()
        {
            HasAccepted = true;
            OnAccept?.Invoke();
        }

        protected override void OnCloseButtonClickedInternal()
        {
            HasAccepted = false; 
            OnCancel?.Invoke();
        }
    }
}
