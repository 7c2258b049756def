/*
 * Task that hides DoozyUI elements by name, either at once or animated depending on
 * isInstantAction, then completes without waiting for the hiding to finish.
 */
using UnityEngine;
using Zenject;
using DoozyUI;

namespace zaltanix.ui
{
    public class TaskHideUIElements : taskmanager.Task
    {
        public string[] elementNames;
        public bool isInstantAction;

        protected override void DoStart()
        {
            for (int i = 0; i < elementNames.Length; i++) {
                UIManager.HideUiElement(elementNames[i], isInstantAction);
            }
            Complete();
        }
    }
}
