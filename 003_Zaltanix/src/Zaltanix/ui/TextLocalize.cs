/*
 * Fills the TextMeshProUGUI on the same object with the translation of key, on Start and whenever
 * SwitchLanguage is called. An empty key gives empty text, an empty sheet uses the single-argument
 * Language.Get, and a missing text component is skipped.
 */
using UnityEngine;
using TMPro;

namespace zaltanix.ui
{
    public class TextLocalize : MonoBehaviour
    {
        public string key;
        public string sheet;

        private void Start()
        {
            Localize();
        }

        /// <summary>
        /// The code argument is not read; Localize simply fetches again whatever Language now
        /// returns.
        /// </summary>
        public void SwitchLanguage(LanguageCode code)
        {
            Localize();
        }

        public void Localize()
        {
            TextMeshProUGUI textMesh = GetComponent<TextMeshProUGUI>();
            string content = string.IsNullOrEmpty(key) ? "" : (string.IsNullOrEmpty(sheet) ? Language.Get(key) : Language.Get(key, sheet));
            if (textMesh != null){
                textMesh.text = content;
            }
        }
    }
}
