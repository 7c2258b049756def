/*
 * Task that shows the named menus as MenuProvider delivers them. The first non-popup menu
 * delivered becomes the main menu through MenuController, while popups and any later menus are
 * shown on their own. isInstantAction selects the calls without animation.
 */
using UnityEngine;
using Zenject;

namespace zaltanix.ui
{
    public class TaskShowMenus : taskmanager.Task
    {
        public string[] menuNames;
        public bool isInstantAction;

        [Inject]
        private MenuProvider _menuProvider;
        [Inject]
        private MenuController _menuController;

        private bool _isMainMenuSet;

        protected override void DoStart()
        {
            // Reset on each run so that a rerun chooses a main menu again.
            _isMainMenuSet = false;

            for (int i = 0; i < menuNames.Length; i++) {
                string menuName = menuNames[i];

                _menuProvider.GetMenu<BasicMenu>(menuName, OnMenuLoaded);
            }

            // Completes right after the requests, without waiting for the menus to load.
            Complete();
        }

        private void OnMenuLoaded(BasicMenu menu)
        {
            // Which non-popup counts as first depends on the order in which MenuProvider calls
            // back.
            if (menu as PopupMenu != null || _isMainMenuSet) {
                ShowMenu(menu);
            } else {
                _isMainMenuSet = true;
                ShowMainMenu(menu);
            }
        }

        private void ShowMenu(BasicMenu menu)
        {
            if (isInstantAction) {
                menu.ShowNow();
            } else {
                menu.Show();
            }
        }

        private void ShowMainMenu(BasicMenu menu)
        {
            if (isInstantAction) {
                _menuController.ShowMainMenuNow(menu);
            } else {
                _menuController.ShowMainMenu(menu);
            }
        }
    }
}
