/*
 * Information popup with a localized title and description and no buttons of its own. The keys are
 * set through TitleKey and DescriptionKey, the labels are localized at show time, and closing runs
 * the base close handling before raising OnClose.
 */
using System;
using zaltanix.ui;
using UnityEngine;

namespace Zaltanix.IdleMarket.UI.Popups
{
    public class LabelPopup : MarketPopup
    {
        [SerializeField] private TextLocalize _titleLabel;
        [SerializeField] private TextLocalize _descriptionLabel;

        public Action OnClose;

        public string TitleKey
        {
            set => _titleLabel.key = value;
        } 

        public string DescriptionKey
        { 
            set => _descriptionLabel.key = value;
        }

        protected override void SubscribeToEventsInternal()
        {
        }

        protected override void UnSubscribeToEventsInternal()
        {
        }

        protected override void OnCloseButtonClickedInternal()
        {
            base.OnCloseButtonClickedInternal();
            // Raised only after the base close steps have run.
            OnClose?.Invoke();
        }
        
        protected override DG.Tweening.Sequence ShowInternal(float duration = 0.2F)
        {
            _titleLabel.Localize();
            _descriptionLabel.Localize();
            return base.ShowInternal(duration);
        }
    }
}
