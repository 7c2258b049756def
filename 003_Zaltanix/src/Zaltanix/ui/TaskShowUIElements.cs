/*
 * Task that shows DoozyUI elements by name, either at once or animated depending on
 * isInstantAction, then completes without waiting for them to appear.
 */
using UnityEngine;
using Zenject;
using DoozyUI;

namespace zaltanix.ui
{
    public class TaskShowUIElements : taskmanager.Task
    {
        public string[] elementNames;
        public bool isInstantAction;

        protected override void DoStart()
        {
            for (int i = 0; i < elementNames.Length; i++) {
                UIManager.ShowUiElement(elementNames[i], isInstantAction);
            }
            Complete();
        }
    }
}
