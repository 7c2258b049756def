using zaltanix.corebase;
using zaltanix.corebase.user;
using UnityEngine;
using Zenject;

namespace zaltanix.game.ui
{
    /// <summary>
    /// MonoBehaviour with an empty OnGUI, so it draws nothing.
    /// </summary>
    public class GameTemplateMenu : MonoBehaviour
    {
        void OnGUI()
        {
        }
    }
}
