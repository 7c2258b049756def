/*
 * Resolves a message text either through the localization lookup by key or from a per-language
 * dictionary, depending on the translate flag.
 */
using System.Collections.Generic;
using zaltanix.corebase;
using UnityEngine;

namespace Zaltanix.Core.Game.Base.Model.Inbox
{
    public class TextType
    {
        public bool translate;
        public Dictionary<string, string> translations = new Dictionary<string, string>();
        public string key;

        public string GetText()
        {
            if (translate)
            {
                if (string.IsNullOrEmpty(key))
                {
                    Debug.Log("#InBox# The translation key of the title is empty or null, but the 'translate' field is set to true.");
                    return "";
                }

                var language = "MESSAGES";
                var translationKey = key;
                // Only the first two slash segments are used: "UI/TITLE" gives "UI" and "TITLE",
                // while "TITLE" alone keeps "MESSAGES" and "TITLE".
                var splittedKey = key.Split('/');
                if (splittedKey.Length > 1)
                {
                    language = splittedKey[0];
                    translationKey = splittedKey[1];
                }
                return Language.Get(translationKey, language);
            }
            // The indexer throws KeyNotFoundException when no entry matches the current language
            // name.
            return translations[Language.CurrentLanguage.ToString()];

        }
    }

}
