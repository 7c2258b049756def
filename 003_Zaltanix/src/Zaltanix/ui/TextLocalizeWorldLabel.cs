/*
 * Fills a world-space TextMeshPro on the same object with the translation of key, on Start and on
 * SwitchLanguage. Empty key, empty sheet and a missing component are handled as in TextLocalize.
 */
using UnityEngine;
using TMPro;

namespace zaltanix.ui
{
    public class TextLocalizeWorldLabel : MonoBehaviour
    {
        public string key;
        public string sheet;

        private void Start()
        {
            Localize();
        }

        /// <summary>
        /// The code argument is not used; the text is fetched again from Language.
        /// </summary>
        public void SwitchLanguage(LanguageCode code)
        {
            Localize();
        }

        public void Localize()
        {
            TextMeshPro textMesh = GetComponent<TextMeshPro>();
            string content = string.IsNullOrEmpty(key) ? "" : (string.IsNullOrEmpty(sheet) ? Language.Get(key) : Language.Get(key, sheet));
            if (textMesh != null){
                textMesh.text = content;
            }
        }
    }
}
