/*
 * Produces lowercase hex MD5 digests of UTF-8 text, and signs a body by hashing it with the
 * configured server hash appended.
 */
using System.Security.Cryptography;
using System.Text;
using zaltanix.coreserver;
using Zenject;

namespace zaltanix.security
{
    /// <summary>
    /// Signs a call's body with the server hash of the settings.
    /// </summary>
    public class CallSecuritySigner : ISecuritySigner
    {
        [Inject]
        private CoreServerSettings _settings;

        public string Md5(string text)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text));
                StringBuilder hex = new StringBuilder();
                foreach (byte b in hash)
                {
                    // x2 writes two lowercase hex digits per byte, so the 16-byte digest gives 32
                    // characters.
                    hex.Append(b.ToString("x2"));
                }
                return hex.ToString();
            }
        }

        public string Sign(string body)
        {
            // The hash follows the body: body "a" with hash "k" digests "ak".
            return Md5(body + (string)_settings.serverHash);
        }
    }
}
