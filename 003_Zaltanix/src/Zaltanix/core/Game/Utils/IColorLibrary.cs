using UnityEngine;

namespace Zaltanix.Core.Game.Utils {
    /// <summary>
    /// The colours the UI uses, by key.
    /// </summary>
    public interface IColorLibrary {
        Color GetAssociatedColor(string key);
    }
}
