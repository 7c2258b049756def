/*
 * Feeds a Movable's current speeds to an Animator as fractions of its full speeds, so animations
 * can follow acceleration and deceleration. Initialize caches the Animator; until then, or with no
 * Movable assigned, Tick does nothing.
 */
using UnityEngine;
using Zenject;

namespace Zaltanix.IdleMarket.Behaviours
{
    [RequireComponent(typeof(Animator))]
    public class MovableAnimatorBinder : MonoBehaviour, IInitializable
    {
        #region Fields
        [Header("Parameters")]
        [SerializeField]
        private string _speedParameter;
        [SerializeField]
        private string _rotationParameter;

        [Header("References")]
        [SerializeField]
        private Movable _movable;

        private Animator _animator;
        #endregion

        public bool IsInitialized { get; private set; }

        #region Methods
        public void Tick(float deltaTime)
        {
            if (_movable == null || _animator == null) return;

            // Example: a current movement speed of 2 against a full speed of 4 writes 0.5; a
            // finished path writes 0.
            float movementFraction = _movable.CurrentMovementSpeed / _movable.MovementSpeed;
            float rotationFraction = _movable.CurrentRotationSpeed / _movable.RotationSpeed;
            // An empty parameter name skips that parameter, so one binder can drive speed alone or
            // rotation alone.
            if (!string.IsNullOrEmpty(_speedParameter))
            {
                _animator.SetFloat(_speedParameter, movementFraction);
            }
            if (!string.IsNullOrEmpty(_rotationParameter))
            {
                _animator.SetFloat(_rotationParameter, rotationFraction);
            }
        }
        #endregion

        #region Ticks
        public void Initialize()
        {
            if (IsInitialized) return;
            _animator = GetComponent<Animator>();
            IsInitialized = true;
        }
        #endregion
    }
}
