/*
 * Marks one car queue position in the scene and tracks whether a car occupies it; Use and Free
 * change the occupied flag and the car reference together. In the editor it draws as a square, red
 * with a line to its car when used and green when free.
 */
using UnityEngine;
using Zaltanix.IdleMarket.Cars;

namespace Zaltanix.IdleMarket.Parking
{
    public class ParkingQueueSlot : MonoBehaviour
    {
        public bool IsUsed;
        public int Index;
        public Vector3 Position => transform.position;
        public CarMovementView Car { get; private set; }

        public void Use(CarMovementView car)
        {
            IsUsed = true;
            Car = car;
        }

        public void Free()
        {
            IsUsed = false;
            Car = null;
        }

        #region Debug
        protected void OnDrawGizmos()
        {
            Gizmos.color = IsUsed ? Color.red : Color.green;

            float width = 0.5f;
            float lenght = 0.5f;
            // The corners form a 1 × 1 square on the XZ plane, centered on the slot.
            Vector3 p1 = transform.position + new Vector3(width, 0, lenght);
            Vector3 p2 = transform.position + new Vector3(width, 0, -lenght);
            Vector3 p3 = transform.position + new Vector3(-width, 0, -lenght);
            Vector3 p4 = transform.position + new Vector3(-width, 0, lenght);

            Gizmos.DrawLine(p1, p2);
            Gizmos.DrawLine(p2, p3);
            Gizmos.DrawLine(p3, p4);
            Gizmos.DrawLine(p4, p1);

            // The line to the car is drawn only when the slot is used, because Free sets Car to
            // null.
            if (IsUsed)
                Gizmos.DrawLine(transform.position, Car.transform.position);
        }
        #endregion
    }
}
