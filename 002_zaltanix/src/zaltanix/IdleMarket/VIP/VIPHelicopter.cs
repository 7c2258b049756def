/*
 * Flying VIP visitor: a ship transform is tweened to a landing spot, becomes clickable there, and
 * offers a watch-video popup that rewards its passengers. Initialize comes before each visit,
 * since it clears the click flag and the passenger list, rebinds the click detector and hides the
 * glow. EnterParking flies in and lands, then enables the collider and glow; ExitParking lifts off
 * and flies out; ResetHVip stops the tweens and returns the ship to its local origin. Clicks from
 * the detector and from the UI VIP button both reach OnClicked, whose guards allow one popup per
 * visit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Zaltanix.IdleMarket.People;
using Zaltanix.IdleMarket.UI;
using Zaltanix.IdleMarket.UI.Popups;
using Zaltanix.IdleMarket.Utils;
using Zaltanix.IdleMarket.Utils.Animations;
using DG.Tweening;
using UnityEngine;
using Zenject;

namespace Zaltanix.IdleMarket.VIP
{
    public class VIPHelicopter : MonoBehaviour, IAnimationFinishListener
    {
        [SerializeField] private ClickDetector _clickDetector = null;
        [SerializeField] [DortanorInspectorLabel("底部发光特效")] private ParticleSystem _glowParticles = null;
        [Inject] private UISystem _uiSystem = null;

        private System.Action onAnimationFinishAction;

        private bool _hasBeenClicked;
        [HideInInspector] 
        public List<PeopleVIPController> passengers;
        
        [DortanorInspectorLabel("飞船")]
        public Transform flyShop;
        [DortanorInspectorLabel("投资者飞船动画事件")]
        public VIPHelicopterAnimationEvents helicopterEvent;
        [DortanorInspectorLabel("进入结束点")]
        public Transform inEndPos;
        [DortanorInspectorLabel("下落结束点")]
        public Transform downEndPos;
        [DortanorInspectorLabel("离开结束点")]
        public Transform outEndPos;

        /// <summary>
        /// Falls back to this object's own transform when no click detector is assigned.
        /// </summary>
        public Vector3 WorldVisualPoint => _clickDetector != null ? _clickDetector.transform.position : transform.position;

        /// <summary>
        /// True at the first passenger with a Gems reward above zero, and false for an empty
        /// passenger list.
        /// </summary>
        public bool HasGemsAsReward
        {
            get
            {
                foreach (var peopleController in passengers)
                {
                    var model = peopleController.GetModel();
                    if (model.reward == PeopleModel.RewardType.Gems && model.rewardVIPGems > 0)
                        return true;
                }

                return false;
            }
        }

        public int GemsRewardAmount
        {
            get
            {
                var gems = 0;
                foreach (var peopleController in passengers)
                {
                    var model = peopleController.GetModel();
                    if (model.reward == PeopleModel.RewardType.Gems)
                    {
                        gems += model.rewardVIPGems;
                    }
                }

                return gems;
            }
        }

        /// <summary>
        /// Sums rewardVIPMoneyMultiplier of each passenger that passes the reward test; e.g. two
        /// passing passengers at 0.5 each give 1.0.
        /// </summary>
        public float MoneyRewardMultiplier
        {
            get
            {
                float moneyFraction = 0;
                foreach (var peopleController in passengers)
                {
                    var model = peopleController.GetModel();
                    if (model.reward != PeopleModel.RewardType.Money ||
                        model.reward != PeopleModel.RewardType.MoneyFromMissingGems)
                    {
                        moneyFraction += model.rewardVIPMoneyMultiplier;
                    }
                }

                return moneyFraction;
            }
        }

        public void Initialize()
        {
            _hasBeenClicked = false;
            passengers = new List<PeopleVIPController>();
            helicopterEvent.DisableCollider();
            // All listeners are removed first, so repeated Initialize calls leave only this
            // handler.
            _clickDetector.OnClicked.RemoveAllListeners();
            _clickDetector.OnClicked.AddListener(OnClicked);
            HideGlow();
        }

        public void AddPassenger(PeopleVIPController passengerController)
        {
            passengers.Add(passengerController);
        }

        public void ShowGlow()
        {
            _glowParticles.Play();
        }
        
        public void HideGlow()
        {
            _glowParticles.Stop();
        }
        
        /// <summary>
        /// Flies to inEndPos over 20 s, then drops over 1 s to the height of downEndPos while
        /// keeping x and z; only after landing is the collider enabled, the glow shown and
        /// onFinished called.
        /// </summary>
        public void EnterParking(Action onFinished = null)
        {
            flyShop.DOMove(inEndPos.position, 20).OnComplete(() =>
            {
                flyShop.DOMoveY(downEndPos.position.y, 1).OnComplete(() =>
                { 
                    helicopterEvent.EnableCollider();
                    OnVIPSlotReached();
                    onFinished?.Invoke();
                });
            });
        }

        /// <summary>
        /// Reverses the landing: rises over 1 s to the height of inEndPos, then flies to outEndPos
        /// over 10 s before calling onFinished.
        /// </summary>
        public void ExitParking(Action onFinished = null)
        {
            flyShop.DOMoveY(inEndPos.position.y, 1).OnComplete(() =>
            {
                flyShop.DOMove(outEndPos.position, 10).OnComplete(() =>
                {
                    onFinished?.Invoke();
                });
            });
        }

        /// <summary>
        /// Kills any tweens on the ship, so pending EnterParking or ExitParking callbacks never
        /// fire, then puts the ship back at its local origin with the collider off.
        /// </summary>
        public void ResetHVip()
        {
            flyShop.DOKill();
            flyShop.localPosition = Vector3.zero;
            helicopterEvent.DisableCollider();
        }

        /// <summary>
        /// Only stores the callback, which runs on the next OnAnimationFinished.
        /// </summary>
        private void PlayFlyInAnimation(Action onFinished = null)
        {
            onAnimationFinishAction = () =>
            {
                onFinished?.Invoke();
            };
        }

        private void OnVIPSlotReached()
        {
            ShowGlow();
        }

        /// <summary>
        /// Calls onFinished after 10 s through a coroutine started by name; a null callback starts
        /// nothing.
        /// </summary>
        private void PlayFlyOutAnimation(Action onFinished = null)
        {
            if (onFinished != null)
            {
                StartCoroutine("WaitAndOnFinish", onFinished);
            }
        }

        private IEnumerator WaitAndOnFinish(Action onFinished)
        {
            yield return new WaitForSeconds(10f);
            onFinished();
        }

        private void OnLeaveParkingFinished()
        {
        }

        #region IAnimationFinishListener

        /// <summary>
        /// Invokes the stored callback once, then clears it so later animation ends do nothing.
        /// </summary>
        public void OnAnimationFinished(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            onAnimationFinishAction?.Invoke();
            onAnimationFinishAction = null;
        }

        #endregion

        /// <summary>
        /// Ignored unless the main menu is active, no popup is visible and there was no earlier
        /// click this visit; the flag is set before the popup opens.
        /// </summary>
        private void OnClicked()
        {
            if (!_uiSystem.IsMainMenuActive) return;

            if (_uiSystem.HasPopupVisible) return;
            if (_hasBeenClicked) return;


            HideVipButton();
            _hasBeenClicked = true;
            
            HideGlow();
            var cvp = _uiSystem.Popups.ShowWatchVIPVideoPopup();
            if (HasGemsAsReward)
            {
                cvp.RewardGems(GemsRewardAmount);
            }
            else
            {
                cvp.RewardMoney(MoneyRewardMultiplier);
            }
        }

        /// <summary>
        /// The UI button routes to the same OnClicked handler, so its guards apply to both click
        /// paths.
        /// </summary>
        public void ShowVipButton()
        {
            _uiSystem.ShowVipButton(this.OnClicked);
        }

        public void HideVipButton()
        {
            _uiSystem.HideVipButton();
        }
    }
}
