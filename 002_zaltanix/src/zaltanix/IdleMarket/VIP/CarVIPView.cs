/*
 * View of a VIP car that parks in the dedicated VIP slot through the car movement component and
 * plays a glow particle effect while parked there.
 */
using Zaltanix.IdleMarket.Cars;
using Zaltanix.IdleMarket.Checkout;
using UnityEngine;

namespace Zaltanix.IdleMarket.VIP
{
    public class CarVIPView : Cars.CarView
    {
        [SerializeField] private ParticleSystem _glowParticles;
        
        /// <summary>
        /// Hides the glow for the trip; OnVIPSlotReached shows it again and clears goingToParking.
        /// Always returns true.
        /// </summary>
        public override bool EnterParking()
        {
            goingToParking = true;
            HideGlow();
            _car.GoToVipParkingSlot(OnVIPSlotReached);
            return true;
        }

        public override void ExitParking()
        {
            hasArrivedToZone = false;

            _car.LeaveParkingFromVipSlot(OnLeaveParkingFinished);
        }
        /// <summary>
        /// Snaps the car to the end of its current parking move, chosen by travel phase, and runs
        /// the callback the animated move would have run; other phases are left alone. ParkingOut
        /// only places the car outside, with no travel to finish.
        /// </summary>
        public override void ForcePark()
        {
            switch (_car.TravelPhase)
            {
                case CarMovementView.Phase.TravelingToVipSlot:
                case CarMovementView.Phase.ParkingIn:
                    _car.FinishCurrentTravelInstantly();
                    _car.ParkInVipSlotInstantly();
                    OnVIPSlotReached();
                    break;

                case CarMovementView.Phase.TravelingOutOfParking:
                    _car.FinishCurrentTravelInstantly();
                    _car.PlaceOutsideParking();
                    OnLeaveParkingFinished();
                    break;

                case CarMovementView.Phase.ParkingOut:
                    _car.PlaceOutsideParking();
                    OnLeaveParkingFinished();
                    break;
            }
        }

        public void ShowGlow()
        {
            _glowParticles.Play();
        }
        
        public void HideGlow()
        {
            _glowParticles.Stop();
        }
        
        private void OnVIPSlotReached()
        {
            ShowGlow();
            goingToParking = false;
        }

    }
}
