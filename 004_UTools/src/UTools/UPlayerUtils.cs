/*
 * Stores player values in PlayerPrefs with both key and value passed through MD5Code. Keys are
 * encoded together with a per-device id, values are encoded on save and decoded on read, and
 * numbers round-trip through their string form. Each Save writes PlayerPrefs to disk immediately.
 */
using UnityEngine;
namespace UTools
{
    public class UPlayerUtils {
        /// <summary>
        /// The device id is taken once and then read back from PlayerPrefs, so later runs keep the
        /// first stored value, and every stored key depends on it.
        /// </summary>
        static UPlayerUtils()
        {
            imei = SystemInfo.deviceUniqueIdentifier;
            imei = PlayerPrefs.GetString("imei", imei);
            PlayerPrefs.SetString("imei", imei);
            PlayerPrefs.Save();
        }
        static string imei = "";
        public static void Save(string key, string value)
        {
            PlayerPrefs.SetString(MD5Code.Encode(key + imei), MD5Code.Encode(value));
            PlayerPrefs.Save();
        }
        public static string GetString(string key, string defaultValue = "")
        {
            // The default is encoded too, so decoding it gives defaultValue back when the key is
            // absent.
            return MD5Code.Decode(PlayerPrefs.GetString(MD5Code.Encode(key + imei), MD5Code.Encode(defaultValue)));
        }


        public static void Save(string key, int value)
        {
            PlayerPrefs.SetString(MD5Code.Encode(key + imei), MD5Code.Encode(value + ""));
            PlayerPrefs.Save();
        }
        public static int GetInt(string key, int defaultValue = 0)
        {
            int result = defaultValue;
            int.TryParse(MD5Code.Decode(PlayerPrefs.GetString(MD5Code.Encode(key + imei), MD5Code.Encode(defaultValue + ""))), out result);
            return result;
        }


        public static void Save(string key, float value)
        {
            PlayerPrefs.SetString(MD5Code.Encode(key + imei), MD5Code.Encode(value + ""));
            PlayerPrefs.Save();
        }

        public static float GetFloat(string key, float defaultValue = 0.0f)
        {
            float result = defaultValue;
            float.TryParse(MD5Code.Decode(PlayerPrefs.GetString(MD5Code.Encode(key + imei), MD5Code.Encode(defaultValue + ""))), out result);
            return result;
        }

        public static bool HasKey(string key)
        {
            return PlayerPrefs.HasKey(MD5Code.Encode(key + imei));
        }

        public static void DeleteKey(string key)
        {
            PlayerPrefs.DeleteKey(MD5Code.Encode(key + imei));
        }
    }
}
