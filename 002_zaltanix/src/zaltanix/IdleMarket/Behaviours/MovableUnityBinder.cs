/*
 * Hooks a Movable into Unity's loop: Awake initializes it, and each FixedUpdate ticks it with the
 * fixed step, in time with its Rigidbody moves.
 */
using UnityEngine;

namespace Zaltanix.IdleMarket.Behaviours
{
    [RequireComponent(typeof(Movable))]
    public class MovableUnityBinder : MonoBehaviour
    {
        private Movable _movable;
        private void Awake()
        {
            _movable = GetComponent<Movable>();
            _movable.Initialize();
        }

        private void FixedUpdate()
        {
            _movable.Tick(Time.fixedDeltaTime);
        }
    }
}
