/*
 * Inspector-edited table that maps string keys to colors.
 */
using UnityEngine;

namespace Zaltanix.Core.Game.Utils {
    [CreateAssetMenu(fileName = "ColorLibrary", menuName = "Zaltanix/Settings/Color Library")]
    public class ColorLibrary : ScriptableObject, IColorLibrary {
        [System.Serializable]
        public struct ColorLibraryNode {
            public string key;
            public Color color;
        }
        public Color defaultColor = Color.white;

        public ColorLibraryNode[] colors;

        /// <summary>
        /// Scans the nodes in order, so if keys repeat the first node with an equal key wins; an
        /// unknown key yields defaultColor, which is white unless changed.
        /// </summary>
        public Color GetAssociatedColor(string key) {
            for (var i = 0; i < colors.Length; ++i) {
                if (colors[i].key == key)
                    return colors[i].color;
            }
            return defaultColor;
        }
    }
}
