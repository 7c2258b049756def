/*
 * Encode turns text into UTF-8 bytes, XORs them with the 16-byte MD5 digest of a fixed string and
 * returns Base64; Decode reverses those steps, so Decode(Encode(s)) returns s.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace UTools
{
    /// <summary>
    /// Scrambles saved keys and values with the MD5 digest of a fixed key; Decode undoes Encode.
    /// </summary>
    public class MD5Code
    {
        private static readonly byte[] key = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes("UTools"));

        public static string Encode(string text)
        {
            // A null text is encoded as if it were empty.
            return Convert.ToBase64String(Xor(Encoding.UTF8.GetBytes(text ?? "")));
        }

        public static string Decode(string text)
        {
            try
            {
                return Encoding.UTF8.GetString(Xor(Convert.FromBase64String(text ?? "")));
            }
            catch (FormatException)
            {
                // Input that is not valid Base64 decodes to an empty string instead of throwing.
                return "";
            }
        }

        private static byte[] Xor(byte[] data)
        {
            for (int i = 0; i < data.Length; i++)
            {
                // The key repeats every 16 bytes: byte 17 is XORed with key[1] because 17 % 16 =
                // 1. The array is changed in place and then returned.
                data[i] ^= key[i % key.Length];
            }
            return data;
        }
    }
}
