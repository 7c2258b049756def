/*
 * Holds one scene-load request: the scene name, its AsyncOperation, and the menus to show, each
 * with a callback for when its UI element is loaded. Each menu name has at most one entry, so
 * asking for the same menu again adds a callback to the existing entry instead of creating a
 * second one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace zaltanix.ui
{
    public class MenuSceneLoadModel
    {
        public string sceneName;
        public AsyncOperation asyncOperation;
        public List<MenuLoadModel> menusToShow = new List<MenuLoadModel>();

        public MenuLoadModel AddMenuToShow(string menuName, Action<DoozyUI.UIElement> uiElementLoadedCallback)
        {
            MenuLoadModel menuLoadModel = AddMenuToShow(menuName);
            // Delegate.Combine appends to any callbacks already there and returns the new one
            // alone if there are none; two requests for "Shop" leave one entry whose callback runs
            // both.
            menuLoadModel.uiElementLoadedCallback = (Action<DoozyUI.UIElement>)Delegate.Combine(menuLoadModel.uiElementLoadedCallback, uiElementLoadedCallback);
            return menuLoadModel;
        }

        /// <summary>
        /// Matches the exact name and creates an entry only when none exists.
        /// </summary>
        private MenuLoadModel AddMenuToShow(string menuName)
        {
            MenuLoadModel menuToShow = null;

            for (int i = 0; i < menusToShow.Count; i++)
            {
                MenuLoadModel menu = menusToShow[i];
                if (menu.menuName == menuName)
                {
                    menuToShow = menu;
                    break;
                }
            }

            if (menuToShow == null)
            {
                menuToShow = new MenuLoadModel();
                menuToShow.menuName = menuName;
                menusToShow.Add(menuToShow);
            }

            return menuToShow;
        }

        /// <summary>
        /// Returns null when no entry has that name; unlike AddMenuToShow, it never creates one.
        /// </summary>
        public MenuLoadModel GetMenuToShow(string menuName)
        {
            MenuLoadModel menuToShow = null;

            for (int i = 0; i < menusToShow.Count; i++)
            {
                MenuLoadModel menu = menusToShow[i];
                if (menu.menuName == menuName)
                {
                    menuToShow = menu;
                    break;
                }
            }

            return menuToShow;
        }
    }
}
