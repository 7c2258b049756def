/*
 * A ScriptableObject asset holding two IronSource game ids, one for Android and one for iOS;
 * gameId picks between them by the running platform.
 */
using UnityEngine;

namespace zaltanix.video {

    [CreateAssetMenu(menuName = "Zaltanix/IronSource Settings", fileName = "IronSourceSettings")]
    public class IronSourceSettings : ScriptableObject {
        public string gameId
        {
            // Any platform other than Android, the editor included, receives iosGameId.
            get {
                if (Application.platform == RuntimePlatform.Android) {
                    return androidGameId;
                }
                return iosGameId;
            }
        }
			
        [SerializeField] private string androidGameId;
        [SerializeField] private string iosGameId;
    }
}
