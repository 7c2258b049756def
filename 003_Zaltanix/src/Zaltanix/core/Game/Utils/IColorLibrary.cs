/*
 * Maps a text key to a Unity Color; implementations decide the mapping.
 */
using UnityEngine;

namespace Zaltanix.Core.Game.Utils {
    public interface IColorLibrary {
        Color GetAssociatedColor(string key);
    }
}
