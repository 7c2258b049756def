/*
 * Opens the door when any collider enters its trigger and sets the animator's IsOpen bool to
 * match. Update closes it on its own once _openDuration seconds have passed since the latest
 * opening.
 */
using UnityEngine;

namespace Zaltanix.IdleMarket.Parking
{
    public class AutomaticDoor : MonoBehaviour
    {
        [SerializeField] private Animator _animator;
        [SerializeField] private float _openDuration = 2;

        /// <summary>
        /// Set on every Open, so each new trigger entry restarts the countdown and keeps the door
        /// open longer.
        /// </summary>
        private float _lastOpenTime;

        public bool IsOpen { get; private set; }

        public void Open()
        {
            IsOpen = true;
            _lastOpenTime = Time.time;

            _animator.SetBool("IsOpen", true);
        }

        public void Close()
        {
            IsOpen = false;

            _animator.SetBool("IsOpen", false);
        }

        private void Update()
        {
            if (IsOpen)
            {
                var elapsedTime = Time.time - _lastOpenTime;

                if (elapsedTime >= _openDuration)
                {
                    Close();
                }
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            Open();
        }
    }
}
