/*
 * Asset listing the menu definitions, created from the Zaltanix/UI Settings asset menu.
 * GetMenuByName scans menus in order and returns the first exact name match, or null if there is
 * none.
 */
using UnityEngine;

namespace zaltanix.ui
{
    [CreateAssetMenu(fileName = "UISettings", menuName = "Zaltanix/UI Settings")]
    public class UISettings : ScriptableObject
    {
        public MenuModel[] menus;
        public bool isLastMainMenuStackEnabled;

        public MenuModel GetMenuByName(string menuName)
        {
            for (int i = 0; i < menus.Length; i++)
            {
                MenuModel menu = menus[i];
                if (menu.menuName == menuName)
                {
                    return menu;
                }
            }

            return null;
        }
    }
}
