using UnityEngine;

namespace Zaltanix.IdleMarket.UI
{
    public class MenusBackgroundController : MonoBehaviour
    {
        /// <summary>
        /// True when the safe area is shorter than the screen, as on devices with a notch.
        /// </summary>
        public static bool HasNotch => Screen.safeArea.height < Screen.height;
    }
}
