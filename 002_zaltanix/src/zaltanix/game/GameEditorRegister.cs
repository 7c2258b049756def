/*
 * On Start, reads the GameEditor singleton's instance property.
 */
using UnityEngine;

namespace zaltanix.game {
    public class GameEditorRegister : MonoBehaviour {
        void Start() {
            var gameEditor = zaltanix.gameeditor.GameEditor.instance;
        }
    }
}
