using UnityEngine;

namespace zaltanix.gameeditor
{
    /// <summary>
    /// The size of the in-game editor's menu pages.
    /// </summary>
    public class GameEditorSettings : ScriptableObject
    {
        public float menuWidth = 400;
        public float menuHeight = 600;
    }
}
