/*
 * Person view for VIP customers: it spawns the figure at the parking controller's VIP client point
 * and plays a money celebration.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Zaltanix.IdleMarket.VIP
{
    public class PeopleVIPView : People.PeopleView
    {
        private readonly string LEAVE_PARKING_ANIMATION_STATE = "LeaveParking";

        private Animator _animator;

        public bool IsOnVIPZone { get; private set; } = false;

        public override void Initialize(People.PeopleModel model)
        {
            base.Initialize(model);
            // The animator is fetched here, so ShowMoney needs Initialize to have run first.
            _animator = GetComponent<Animator>();
        }

        public override void SpawnPerson()
        {
            IsOnVIPZone = true;
            _man.gameObject.SetActive(true);
            _man.transform.position = _marketSystem.parkingController.VipClientPoint;
        }

        public void ShowMoney()
        {
            _animator.SetTrigger("gold_party");
            ShowPayInCheckoutFeedback(0f);
        }
    }
}
