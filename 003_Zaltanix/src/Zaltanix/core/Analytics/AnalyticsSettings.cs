/*
 * Inspector asset holding two analytics switches, which only matter in the editor or in debug
 * builds.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

namespace Zaltanix.Core.Analytics {
    [CreateAssetMenu(fileName = "AnalyticsSettings", menuName = "Zaltanix/Analytics Settings")]
    public class AnalyticsSettings : ScriptableObject {
        [SerializeField]
        private bool _analyticsInDevelopmentEnabled;

        [SerializeField]
        private ObscuredBool _testPurchaseAnalyticsEnabled;


        /// <summary>
        /// Example: in a release player this is true whatever the field says; in the editor it
        /// mirrors _analyticsInDevelopmentEnabled.
        /// </summary>
        public bool areAnalyticsEnabled
        {
            get {
                if (Application.isEditor || Debug.isDebugBuild)
                {
                    if (!_analyticsInDevelopmentEnabled)
                        return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Same rule applied to test purchases; the bool result converts to ObscuredBool on return.
        /// </summary>
        public ObscuredBool areTestPurchaseAnalyticsEnabled
        {
            get
            {
                if (Application.isEditor || Debug.isDebugBuild)
                {
                    if (!_testPurchaseAnalyticsEnabled)
                        return false;
                }

                return true;
            }
        }
    }
}
