/*
 * Stores the core-server options as a Unity asset, created from the editor menu, and exposes the
 * serialized values through read-only properties. The server hash is kept encrypted. serverHash
 * decrypts it the first time it is read and caches the result in an obscured string.
 * ClearDecryptedData makes the next read decrypt it again. session is the only value that callers
 * can change at runtime.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using haxe.root;
using zaltanix.security;

namespace zaltanix.coreserver
{
	[CreateAssetMenu(fileName = "CoreServerSettings", menuName = "Zaltanix/Core Server Settings")]
	public class CoreServerSettings : ScriptableObject
	{
		public enum eSelectedServer
		{
			local,
			local_master,
			development,
			development_park,
			production_park,
			productionzombies,
			productionrings,
			localhost_salva,
			localhost_adrian,
			localhost_juanan,
			localhost_pablo,
			adrian,
			juanan,
			pablo
		}

		[SerializeField] private bool _forceLoadFromLogin;
		[SerializeField] private bool _isCoreDebug = false;
		[SerializeField] protected string _entryPoint = "index";
		[SerializeField] protected string _serverHash = "";
		[SerializeField] private bool _forceUserId;
		[SerializeField] private bool _forceRegister;
		[SerializeField] private bool _avoidSocialLinking;

		[SerializeField] private string _userId = "FAKE-ID";
		protected string _session= "";

		public bool ForceUserId
		{
			get { return false; }
		}

		public bool ForceRegister
		{
			get { return false; }
		}

		public bool AvoidSocialLinking
		{
			// Social linking can be skipped only in debug builds; in a release build this is false
			// whatever the serialized flag holds.
			get { return Debug.isDebugBuild && _avoidSocialLinking; }
		}

		public string UserId
		{
			get { return _userId; }
		}

		public string session {
			get {
				return _session;
			}
			set {
				_session = value;
			}
		}

		protected bool hashAlreadyDecrypted = false;
		protected ObscuredString _decryptedServerHash = "";

		public ObscuredString serverHash {
			get {
				// Decrypts once and caches the result; when the stored hash is empty, no
				// decryption happens and the empty default is returned.
				if(!hashAlreadyDecrypted && _serverHash.Length > 0) {
					_decryptedServerHash = StringCipher.Decrypt(_serverHash,"SERVER_HASH_KEY_PLACEHOLDER");
					hashAlreadyDecrypted = true;
				}
				return _decryptedServerHash;
			}
		}

		public bool forceLoadFromLogin
		{
			get { return false; }
		}

		public bool isCoreDebug
		{
			get { return _isCoreDebug; }
		}

		internal void ClearDecryptedData()
		{
			// Only the flag is reset; the cached value stays until the next serverHash read
			// replaces it.
			hashAlreadyDecrypted = false;
		}
	}
}
