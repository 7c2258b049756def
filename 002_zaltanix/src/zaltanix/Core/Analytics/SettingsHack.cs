using UnityEngine;

namespace Zaltanix.Core.Analytics
{
    /// <summary>
    /// Put in a scene of a debug build, its settings replace the analytics settings asset.
    /// </summary>
    public class SettingsHack : MonoBehaviour
    {
        public AnalyticsSettings analyticsSettings;
    }
}
