/*
 * Restroom menu that drives three displayers (current level, upgrade and hire) from the market
 * system's "TOILET" generator model. RefreshData fetches that model and shows it in all three.
 * While subscribed, every server second refreshes the upgrade and hire widgets, and upgrade or
 * hire callbacks redraw the level panel. The show and hide overrides animate the title, header and
 * top banner in one sequence and fade the slot groups in staggered steps.
 */
using System.Collections;
using System.Collections.Generic;
using Zaltanix.IdleMarket.Generators;
using Zaltanix.IdleMarket.Market;
using DG.Tweening;
using UnityEngine;
using Zaltanix.Messaging;
using Zenject;
using UnityEngine.UI;

namespace Zaltanix.IdleMarket.UI.Restroom
{
    public class RestroomMenu : MarketMenu
    {
        [Inject] private MarketSystem _marketSystem;
        [Inject] private DiContainer _container;
        [Inject] private UISystem _uiSystem;
        [Inject] private IMessageBus _messageBus;
        
        [SerializeField] private Image _topBannerImage;
        [SerializeField] private CanvasGroup _title;
        [SerializeField] private CanvasGroup _header;
        [SerializeField] private List<CanvasGroup> _animatedSlots;
        
        [SerializeField] private RestroomUpgradeDisplayer _upgradeDisplayer;
        [SerializeField] private RestroomHireDisplayer _hireDisplayer;
        [SerializeField] private RestroomCurrentLevelDisplayer _levelDisplayer;

        #region MARKETMENU
        protected override void InitializeInternal()
        {
            _levelDisplayer.Initialize();
            _upgradeDisplayer.Initialize();
            _hireDisplayer.Initialize();
        }

        public void RefreshData()
        {
            var model = _marketSystem.GetGeneratorModel("TOILET");
            
            _levelDisplayer.Show(model);
            _upgradeDisplayer.Show(model);
            _hireDisplayer.Show(model);
        }

        #endregion

        #region ANIMATIONS
        protected override Sequence HideAnimatedInternal(float duration = 0.2f)
        {
            var sequence = DOTween.Sequence().SetId("UI");

            sequence.Append(UIAnimations.HideMenu(_title, new[] { _header}, duration));

            var bannerRect = _topBannerImage.GetComponent<RectTransform>();
            // The banner is snapped to its rest position first, then slid upward by its own height
            // in parallel with the menu hide.
            bannerRect.anchoredPosition = Vector2.zero;
            sequence.Join(bannerRect.DOAnchorPos(new Vector2(0, bannerRect.sizeDelta.y), duration));

            // Only active slots fade out, starting at 0.1 s and 0.05 s apart. Inactive slots are
            // skipped without taking a time step, so three active slots start at 0.1, 0.15 and 0.2
            // s.
            var timeAccumulated = 0.1f;
            foreach (var slot in _animatedSlots)
            {
                if(slot.gameObject.activeSelf)
                {
                    sequence.Insert(timeAccumulated, UIAnimations.HideGroupFadeOut(slot, duration));
                    timeAccumulated += 0.05f;
                }
            }
            
            return sequence;
        }

        protected override Sequence ShowAnimatedInternal(float duration = 0.2f)
        {
            var sequence = DOTween.Sequence().SetId("UI");

            sequence.Append(UIAnimations.ShowMenu(_title, new[] { _header}, duration));

            var bannerRect = _topBannerImage.GetComponent<RectTransform>();
            // The banner starts one banner height up and slides to BannerOffset while the title
            // and header show.
            bannerRect.anchoredPosition = new Vector2(0, bannerRect.sizeDelta.y);
            sequence.Join(bannerRect.DOAnchorPosY(BannerOffset, duration));

            // Started on the market system rather than on this menu because Unity cannot start a
            // coroutine on an inactive object; the slot animation is not part of the returned
            // sequence.
            _marketSystem.StartCoroutine(AnimateShowSlots(duration));

            return sequence;
        }

        private IEnumerator AnimateShowSlots(float duration)
        {
            // Waits frame by frame until the menu is active in the hierarchy before creating the
            // slot tweens.
            while (!gameObject.activeInHierarchy)
            {
                yield return null;
            }

            var sequence = DOTween.Sequence().SetId("UI");
            var timeAccumulated = 0.05f;

            // Unlike hiding, every slot is animated, active or not, at 0.05 s, 0.10 s, 0.15 s and
            // so on.
            foreach (var slot in _animatedSlots)
            {
                sequence.Insert(timeAccumulated, UIAnimations.ShowGroupFadeIn(slot, duration));
                timeAccumulated += 0.05f;
            }
        }
        #endregion

        #region EVENTS
        protected override void SubscribeToEventsInternal()
        {
            MessageBus.Subscribe<zaltanix.coreserver.controllers.ServerTimeController.SecondElapsedEvent>(OnSecondElapsedEvent);
            
            // Assigned with =, so it replaces any existing OnUpgradedAction handler; unsubscribing
            // removes it with -=.
            _upgradeDisplayer.OnUpgradedAction = OnLevelUpgraded;
            _hireDisplayer.onPurchased += OnPersonalHired;
        }

        protected override void UnSubscribeToEventsInternal()
        {
            MessageBus.UnSubscribe<zaltanix.coreserver.controllers.ServerTimeController.SecondElapsedEvent>(OnSecondElapsedEvent);
            
            _upgradeDisplayer.OnUpgradedAction -= OnLevelUpgraded;
            _hireDisplayer.onPurchased -= OnPersonalHired;
        }

        #endregion
 
        #region CALLBACKS
        
        private void OnSecondElapsedEvent(IMessageBusEvent eventData)
        {
            // Only the two purchase widgets are refreshed each second, since their affordability
            // depends on current money.
            _upgradeDisplayer.Refresh();
            _hireDisplayer.Refresh();
        }

        private void OnResearchPurchased()
        {
            _levelDisplayer.Show(_levelDisplayer.model);
        }
        
        private void OnLevelUpgraded()
        {
            _levelDisplayer.Show(_levelDisplayer.model);
        }

        private void OnPersonalHired()
        {
            _levelDisplayer.Show(_levelDisplayer.model);
        }

        #endregion
    }
}
