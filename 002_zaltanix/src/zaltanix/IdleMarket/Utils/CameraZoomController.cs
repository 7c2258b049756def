using UnityEngine;

namespace Zaltanix.IdleMarket.Utils
{
    /// <summary>
    /// Turns the player's pinch zoom (the CameraInputHandler on the same camera) off and on for
    /// the evolution sequence.
    /// </summary>
    public class CameraZoomController : MonoBehaviour
    {
        public void DisableZoomFromTutorial()
        {
            SetZoomEnabled(false);
        }

        public void EnableZoomFromTutorial()
        {
            SetZoomEnabled(true);
        }

        private void SetZoomEnabled(bool isEnabled)
        {
            var inputHandler = GetComponent<CameraInputHandler>();
            if (inputHandler != null)
            {
                inputHandler.IsZoomEnabled = isEnabled;
            }
        }
    }
}
