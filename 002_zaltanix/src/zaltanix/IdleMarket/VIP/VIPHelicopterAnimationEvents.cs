/*
 * Receives events that switch a box collider on or off. Switching it on also asks the
 * VIPHelicopter on the parent transform to show its VIP button.
 */
using UnityEngine;

namespace Zaltanix.IdleMarket.VIP
{
    public class VIPHelicopterAnimationEvents : MonoBehaviour
    {
        [SerializeField]
        private BoxCollider collider;

        private VIPHelicopter vipHelicopter;

        void Start()
        {
            vipHelicopter = transform.parent.GetComponent<VIPHelicopter>();
        }

        public void EnableCollider()
        {
            collider.enabled = true;

            // Start looks the component up on the parent; if the parent has none, only the
            // collider changes.
            if (vipHelicopter != null)
            {
                vipHelicopter.ShowVipButton();
            }
        }

        public void DisableCollider()
        {
            collider.enabled = false;
        }
    }

}
