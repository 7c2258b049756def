// Stand-in for CodeStage Anti-Cheat Toolkit's obscured types: plain values, nothing is hidden.
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredInt
    {
        private readonly int _value;

        private ObscuredInt(int value)
        {
            _value = value;
        }

        public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }

        public static implicit operator int(ObscuredInt value) { return value._value; }

        public override string ToString() { return _value.ToString(); }
    }

    public struct ObscuredFloat
    {
        private readonly float _value;

        private ObscuredFloat(float value)
        {
            _value = value;
        }

        public static implicit operator ObscuredFloat(float value) { return new ObscuredFloat(value); }

        public static implicit operator float(ObscuredFloat value) { return value._value; }

        public override string ToString() { return _value.ToString(System.Globalization.CultureInfo.InvariantCulture); }
    }

    public struct ObscuredBool
    {
        private readonly bool _value;

        private ObscuredBool(bool value)
        {
            _value = value;
        }

        public static implicit operator ObscuredBool(bool value) { return new ObscuredBool(value); }

        public static implicit operator bool(ObscuredBool value) { return value._value; }

        public override string ToString() { return _value.ToString(); }
    }

    public class ObscuredString
    {
        private readonly string _value;

        private ObscuredString(string value)
        {
            _value = value;
        }

        public static implicit operator ObscuredString(string value) { return value == null ? null : new ObscuredString(value); }

        public static implicit operator string(ObscuredString value) { return value == null ? null : value._value; }

        public override string ToString() { return _value; }
    }

    public static class ObscuredPrefs
    {
        /// <summary>
        /// Keys and values go to PlayerPrefs exactly as given, whereas Anti-Cheat Toolkit's
        /// ObscuredPrefs stores them encrypted.
        /// </summary>
        public static string GetString(string key, string defaultValue = "")
        {
            return PlayerPrefs.GetString(key, defaultValue);
        }

        public static void SetString(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
        }
    }
}
