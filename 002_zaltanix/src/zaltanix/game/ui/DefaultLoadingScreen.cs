using UnityEngine;
using TMPro;

namespace zaltanix.game.ui
{
    /// <summary>
    /// Loading screen with no behaviour beyond its base class.
    /// </summary>
    public class DefaultLoadingScreen : corebase.LoadingScreen
    {
    }
}
