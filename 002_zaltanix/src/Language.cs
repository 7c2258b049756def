/*
 * SwitchLanguage swaps in every sheet at once from the JSON text asset named by the code and
 * records that code. Until a switch succeeds, the sheets are empty and every Get returns its key.
 * Get either searches all sheets or only one named sheet.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The texts of the current language, read from Resources/Languages/&lt;code&gt;, sheet by sheet. A
/// key with no text gives the key itself.
/// </summary>
public static class Language
{
    private static Dictionary<string, Dictionary<string, string>> _sheets = new Dictionary<string, Dictionary<string, string>>();

    public static LanguageCode CurrentLanguage { get; private set; }

    public static bool SwitchLanguage(LanguageCode code)
    {
        TextAsset asset = Resources.Load<TextAsset>("Languages/" + code);
        // On a missing asset nothing changes, so the previous sheets and CurrentLanguage stay in
        // place.
        if (asset == null)
        {
            return false;
        }
        _sheets = JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, string>>>(asset.text);
        CurrentLanguage = code;
        return true;
    }

    public static string Get(string key)
    {
        // Sheets are visited in Dictionary enumeration order, which is not defined, so a key in
        // two sheets gives whichever is met first.
        foreach (Dictionary<string, string> sheet in _sheets.Values)
        {
            string text;
            if (sheet.TryGetValue(key, out text))
            {
                return text;
            }
        }
        return key;
    }

    public static string Get(string key, string sheet)
    {
        Dictionary<string, string> texts;
        string text;
        if (_sheets.TryGetValue(sheet, out texts) && texts.TryGetValue(key, out text))
        {
            return text;
        }
        return key;
    }
}
