/*
 * Task that hides the named menus as MenuProvider hands each one to OnMenuLoaded, either at once
 * or animated depending on isInstantAction.
 */
using UnityEngine;
using Zenject;

namespace zaltanix.ui
{
    public class TaskHideMenus : taskmanager.Task
    {
        public string[] menuNames;
        public bool isInstantAction;

        [Inject]
        private MenuProvider _menuProvider;

        protected override void DoStart()
        {
            for (int i = 0; i < menuNames.Length; i++) {
                string menuName = menuNames[i];
                _menuProvider.GetMenu<BasicMenu>(menuName, OnMenuLoaded);
            }

            // Complete runs right after the requests are made, without waiting for OnMenuLoaded or
            // for any hide to finish.
            Complete();
        }

        private void OnMenuLoaded(BasicMenu menu)
        {
            if (isInstantAction) {
                menu.HideNow();
            } else {
                menu.Hide();
            }
        }
    }
}
