/*
 * Maps the device's system language to a two-value language code: every Chinese variant becomes ZH
 * and anything else EN. IsEn reads the device language directly, not curLanguage.
 */
using UnityEngine;

namespace Zaltanix.Core.Game.Utils {
    public class LanguageUtil : MonoBehaviour {

        public static LanguageUtil instace;

        private void Awake() {
            // Each Awake overwrites the static reference, so it points at the most recently
            // awakened component.
            instace = this;
        }

        public static SystemLanguage GetDeviceLanguage() {
            return Application.systemLanguage;
        }

        [DortanorInspectorLabel("当前语言（测试用）")]
        public SystemLanguage curLanguage = SystemLanguage.English;

        public static LanguageCode GetLanguageCode(SystemLanguage language) {
            switch (language) {
                case SystemLanguage.Chinese:
                case SystemLanguage.ChineseSimplified:
                    return LanguageCode.ZH;
                case SystemLanguage.ChineseTraditional:
                    return LanguageCode.ZH;
                default:
                    return LanguageCode.EN;
            }
        }

        public static bool IsEn() {
            return GetLanguageCode(GetDeviceLanguage()) == LanguageCode.EN;
        }

    }
}
