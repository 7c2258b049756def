/*
 * Spins a Rigidbody every physics step about Axis at RotationSpeed degrees per second, rotating it
 * through MoveRotation rather than through the transform.
 */
using UnityEngine;

namespace Zaltanix.Core.ImageEffects.Example
{
    public class Rotate : MonoBehaviour
    {
        [SerializeField] private float RotationSpeed;
        [SerializeField] private Vector3 Axis;

        private Rigidbody _body;

        private void Awake()
        {
            // A Rigidbody on the same GameObject is expected; FixedUpdate uses _body directly.
            _body = GetComponent<Rigidbody>();
        }

        private void FixedUpdate()
        {
            // In FixedUpdate, Time.deltaTime gives the fixed timestep. Example: speed 90, axis
            // (0,1,0) and a 0.02 step turn the body 1.8 degrees per step. Multiplying on the right
            // applies this in the body's local space.
            var deltaRotation = Quaternion.Euler(Axis * RotationSpeed * Time.deltaTime);
            _body.MoveRotation(_body.rotation * deltaRotation);
        }

    }
}
