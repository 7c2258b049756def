/*
 * Keeps track of which main menu is on screen, a stack of earlier main menus for back navigation,
 * and a priority queue of open popups. Show requests run through a coroutine that initialises the
 * incoming menu, hides the outgoing one, waits for its out animation and then shows the new one.
 * While that coroutine runs, further show requests are ignored. Adding, removing or closing popups
 * moves focus between the top popup and the current main menu and raises focusChangedEvent. The
 * close-all methods empty the popup queue and the back stack and drop every focus subscriber.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Zaltanix.Kernel.Collections;
using UnityEngine;
using Zenject;

namespace zaltanix.ui
{
    /// <summary>
    /// One back-navigation entry: a main menu paired with the model its GetModel returned when it
    /// was replaced, so GoToLastMainMenu can hand it back through SetModel.
    /// </summary>
    public class LastMainMenuModel
    {
        public BasicMenu menu;
        public object model;
    }

    public class MenuController : MonoBehaviour
    {
        /// <summary>
        /// This delegate is used to setup this component to execute an action instead of changing menu (ex score a save the score before exiting)
        /// </summary>
        public delegate void OnTransitionToMenu();

        /// <summary>
        /// Raised after popups are added, removed or closed, and when a transition hides the
        /// outgoing menu; OnInject and both close-all paths set it to null, which drops every
        /// subscriber.
        /// </summary>
        public Action focusChangedEvent;

        private const int INITIAL_LAST_MENU_STACK_SIZE = 5;

        [Inject]
        private UISettings _uiSettings;

        private PriorityQueue<PopupMenu> _popupMenuQueue;
        private Stack<LastMainMenuModel> _lastMainMenuStack;

        /// <summary>
        /// When set, every show request that passes the basic checks runs this instead of changing
        /// menus; nothing in this class clears it, so pass null to restore normal transitions.
        /// </summary>
        private OnTransitionToMenu _transitionToMenuCallback;

        /// <summary>
        /// True from the start of TransitionToMenu until the new menu is shown.
        /// </summary>
        private bool _changingMenus;


        public BasicMenu currentMenu { get; private set; }

        /// <summary>
        /// Set to the argument of every show request, including requests that are rejected.
        /// </summary>
        public BasicMenu lastTargetMenu { get; private set; }

        public void SetTransitionToMenuCallback(OnTransitionToMenu transitionToMenuCallback)
        {
            _transitionToMenuCallback = transitionToMenuCallback;
        }

        [Inject]
        private void OnInject()
        {
            _popupMenuQueue = new PriorityQueue<PopupMenu>(PopupQueueCompare, 10);
            _lastMainMenuStack = new Stack<LastMainMenuModel>(INITIAL_LAST_MENU_STACK_SIZE);

            currentMenu = null;
            focusChangedEvent = null;
        }

        /// <summary>
        /// Hide all possible opened menus. Use this method if you want to assure that all opened menus are closed.
        /// </summary>
        public void CloseAll()
        {
            DoCloseAllPopups(null);

            if (currentMenu != null)
            {
                currentMenu.Hide();
            }

            CommonCloseAll();
        }

        /// <summary>
        /// The same as CloseAll but does not call animations on the menus, makes everything disappear without animations
        /// </summary>
        public void CloseAllNow()
        {
            DoCloseAllPopupsNow(null);

            if (currentMenu != null)
            {
                currentMenu.HideNow();
            }

            CommonCloseAll();
        }

        /// <summary>
        /// Neither close-all path raises focusChangedEvent, because it is nulled here.
        /// </summary>
        private void CommonCloseAll()
        {
            _lastMainMenuStack.Clear();
            currentMenu = null;
            focusChangedEvent = null;
        }

        public void ShowMainMenu(BasicMenu menu, bool shouldAddToStack = true)
        {
            if (CommonShowMainMenu(menu, shouldAddToStack))
            {
                // Both delegates are bound now; if there was no current menu, CommonShowMainMenu
                // has already made menu current, so the hide callback targets the incoming menu
                // itself.
                StartCoroutine(TransitionToMenu(menu, currentMenu.Hide, menu.Show));
            }
        }

        public void ShowMainMenuNow(BasicMenu menu, bool shouldAddToStack = true)
        {
            if (CommonShowMainMenu(menu, shouldAddToStack))
            {
                StartCoroutine(TransitionToMenu(menu, currentMenu.HideNow, menu.ShowNow));
            }
        }

        /// <summary>
        /// Common code for ShowMainMenu and ShowMainMenuNow
        /// </summary>
        private bool CommonShowMainMenu(BasicMenu menu, bool shouldAddToStack)
        {
            lastTargetMenu = menu;

            // Rejects requests made during a running transition, requests for the menu already
            // shown, and null menus.
            if (_changingMenus || menu == currentMenu || menu == null)
            {
                return false;
            }

            if (_transitionToMenuCallback != null)
            {
                _transitionToMenuCallback();
                return false;
            }

            // The first main menu has nothing to push onto the back stack.
            if (currentMenu == null)
            {
                currentMenu = menu;
            }
            else if (shouldAddToStack && _uiSettings.isLastMainMenuStackEnabled)
            {
                // Snapshots the outgoing menu and its model; GoToLastMainMenu passes false so
                // going back does not push the menu being left.
                LastMainMenuModel model = new LastMainMenuModel();
                model.menu = currentMenu;
                model.model = model.menu.GetModel();
                _lastMainMenuStack.Push(model);
            }

            return true;
        }

        private IEnumerator TransitionToMenu(BasicMenu menu, OnTransitionToMenu hideCallback, OnTransitionToMenu showCallback)
        {
            _changingMenus = true;

            // The incoming menu is initialised before the outgoing one starts hiding.
            menu.Initialize();

            hideCallback();

            if (focusChangedEvent != null)
                focusChangedEvent();

            // currentMenu is still the outgoing menu here; an out animation finishing at 0.35 s
            // waits 0.35 s, while 0 waits the 0.1 s floor.
            float timeToWait = Mathf.Max(currentMenu.uiElement.GetOutAnimationsFinishTime(), .1f);
            yield return new WaitForSeconds(timeToWait);

            currentMenu = menu;
            showCallback();

            _changingMenus = false;
        }

        public void AddPopup(PopupMenu menu)
        {
            BasicMenu oldTopElement = null;

            if (_popupMenuQueue.length > 0)
            {
                oldTopElement = _popupMenuQueue.Peek();
            }
            else if (currentMenu != null)
            {
                oldTopElement = currentMenu;
            }

            _popupMenuQueue.Enqueue(menu);

            // The previous top element loses focus only if the new popup sorts to the front of the
            // queue.
            if (_popupMenuQueue.Peek() == menu && oldTopElement != null)
            {
                oldTopElement.LoseFocus();
            }

            if (focusChangedEvent != null)
                focusChangedEvent();
        }

        public void RemovePopup(PopupMenu menu)
        {
            if (_popupMenuQueue.length != 0)
            {
                // Only the front is removed: with queue [A, B] and A hidden, RemovePopup(B) drops
                // A and then B, but RemovePopup(A) with a visible B in front removes nothing.
                while (_popupMenuQueue.length > 0 && (_popupMenuQueue.Peek() == menu || !_popupMenuQueue.Peek().isVisible))
                {
                    _popupMenuQueue.Dequeue();
                }

                // Focus goes to the next popup still queued or, when none remain, back to the main
                // menu.
                if (_popupMenuQueue.length > 0)
                {
                    _popupMenuQueue.Peek().GetFocus();
                }
                else if (currentMenu != null)
                {
                    currentMenu.GetFocus();
                }

                if (focusChangedEvent != null)
                    focusChangedEvent();
            }
        }

        public PopupMenu PeekTopPopup()
        {
            if (_popupMenuQueue.length == 0)
                return null;

            return _popupMenuQueue.Peek();
        }

        public LastMainMenuModel PeekLastMainMenu()
        {
            if (_lastMainMenuStack.Count == 0)
                return null;

            return _lastMainMenuStack.Peek();
        }

        public void GoToLastMainMenu()
        {
            if (_lastMainMenuStack.Count != 0)
            {
                // The entry is popped before the show request runs, so a rejected request does not
                // put it back.
                LastMainMenuModel menuModel = _lastMainMenuStack.Pop();

                BasicMenu nextMenu = menuModel.menu;
                nextMenu.SetModel(menuModel.model);

                ShowMainMenu(nextMenu, false);
            }
        }

        public void CloseAllPopups(PopupMenu popupNotToClose = null)
        {
            DoCloseAllPopups(popupNotToClose);

            if (focusChangedEvent != null)
                focusChangedEvent();
        }

        public void CloseAllPopupsNow(PopupMenu popupNotToClose = null)
        {
            DoCloseAllPopupsNow(popupNotToClose);

            if (focusChangedEvent != null)
                focusChangedEvent();
        }

        void DoCloseAllPopups(PopupMenu popupNotToClose)
        {
            while (_popupMenuQueue.length > 0)
            {
                PopupMenu menu = _popupMenuQueue.Dequeue();
                // The excluded popup is still dequeued, just not hidden.
                if (menu != null && menu != popupNotToClose)
                {
                    menu.Hide();
                }
            }
        }

        void DoCloseAllPopupsNow(PopupMenu popupNotToClose)
        {
            while (_popupMenuQueue.length > 0)
            {
                PopupMenu menu = _popupMenuQueue.Dequeue();
                if (menu != null && menu != popupNotToClose)
                {
                    menu.HideNow();
                }
            }
        }

        private int PopupQueueCompare(PopupMenu popup1, PopupMenu popup2)
        {
            // For sorting orders 5 and 10 this returns 5; the sign follows whichever popup has the
            // higher canvas sortingOrder.
            return popup2.canvas.sortingOrder - popup1.canvas.sortingOrder;
        }
    }
}
