/*
 * Controls a VIP car. It wraps a CarModel and a CarVIPView, forces the model to VIP, and on a
 * valid click opens a watch-video popup whose reward comes from the passengers in
 * Model.peopleInside. Gems are offered when any passenger carries a positive gem reward; otherwise
 * the popup gets a summed money multiplier. RemovePeopleInside hands each passenger's id to
 * VIPSystem for removal.
 */
using Zaltanix.IdleMarket.Cars;
using Zaltanix.IdleMarket.Checkout;
using Zaltanix.IdleMarket.People;
using Zaltanix.IdleMarket.UI;
using Zaltanix.IdleMarket.UI.Popups;
using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;

namespace Zaltanix.IdleMarket.VIP
{
    public class CarVIPController : CarController
    {
        public CarVIPView CarVIPView { get; private set; }
        public Vector3 WorldVisualPoint => CarVIPView.transform.position;
        public bool HasBeenClicked { get; private set; }
        /// <summary>
        /// True as soon as one passenger has a Gems reward of more than zero gems; an empty car
        /// gives false, so OnClickedEvent falls back to money.
        /// </summary>
        public bool HasGemsAsReward
        {
            get
            {
                foreach (var peopleController in Model.peopleInside)
                {
                    if (peopleController.GetModel().reward ==
                        PeopleModel.RewardType.Gems
                        && peopleController.GetModel().rewardVIPGems > 0)
                        return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Sums rewardVIPGems over every Gems passenger; e.g. passengers with 5 and 0 gems give 5.
        /// </summary>
        public int GemsRewardAmount
        {
            get
            {
                var gems = 0;
                foreach (var peopleController in Model.peopleInside)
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
        /// Adds up rewardVIPMoneyMultiplier of each passenger that passes the reward test; e.g. two
        /// passing passengers at 0.5 each give 1.0, which is passed to RewardMoney.
        /// </summary>
        public float MoneyRewardMultiplier
        {
            get
            {
                float moneyFraction = 0;
                foreach (var peopleController in Model.peopleInside)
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

        [Inject] protected UISystem UISystem { get; private set; }
        [Inject] protected VIPSystem VIPSystem { get; private set; }
        [Inject] protected zaltanix.input.FilteredInputModule Input { get; private set; }

        public bool HasWatchedVideo = false;

        public CarVIPController(CarModel model, CarVIPView view) : base(model, view)
        {
            CarVIPView = view;

            // A non-VIP model is logged and switched to VIP, so the controller and its model
            // agree.
            if (!model.isVIP)
            {
                Debug.LogWarning($"Associating car model {model.id} to VIP controller, but model is not VIP. Forcing VIP in model.");
                model.isVIP = true;
            }
        }

        /// <summary>
        /// Overridden with an empty body, so the base going-to-parking step does nothing for VIP
        /// cars.
        /// </summary>
        protected override void StateGoingToParking()
        {

        }

        [System.Obsolete("VIP car no longer spawns a VIP client. Stability is not assured.")]
        public void SpawnVIPClients()
        {
            foreach (var peopleController in Model.peopleInside)
            {
                if (peopleController is PeopleVIPController vipController)
                {
                    vipController.EnablePerson(-2, this);
                    vipController.SpawnClient();
                }
            }
        }


        /// <summary>
        /// Null entries are skipped, and each passenger is removed from VIPSystem by model id; this
        /// method does not change Model.peopleInside itself.
        /// </summary>
        public void RemovePeopleInside()
        {
            foreach (var peopleController in Model.peopleInside)
            {
                if (peopleController != null)
                {
                    VIPSystem.RemovePerson(peopleController.GetModel().id);
                }
            }
        }

        private void EnterWaitPersonState()
        {
            Status = eStatus.WAITING_TO_RETURN_PEOPLE;
        }

        /// <summary>
        /// Guards, in order: parking must be finished, the car must not have been clicked already,
        /// the pointer must not be over a UI element, and while the input filter is on, this car
        /// must be the allowed clickable object by name.
        /// </summary>
        protected override void OnClickedEvent(CarView clickedCarView)
        {
            if (!View.IsParkingFinished()) return;

            if (HasBeenClicked) return;

            if (EventSystem.current.IsPointerOverGameObject()) return;

            if (Input.isFilterEnabled
                && Input.clickableObject != clickedCarView.name) return;
            
            // Set before the popup opens, so later clicks on this car are ignored and each
            // controller shows at most one popup.
            HasBeenClicked = true;

            CarVIPView.HideGlow();
            var cvp = UISystem.Popups.ShowWatchVIPVideoPopup();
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
        /// Zenject factory that builds a controller from a model and a view.
        /// </summary>
        public class Factory : Factory<CarModel, CarVIPView, CarVIPController>
        {
        }
    }
}
