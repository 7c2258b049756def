/*
 * Task step that triggers the splash screen's enter action and completes at once. For as long as
 * the component lives, it listens on the global bus for login errors. A client-version error stops
 * the kernel's tasks and shows the new-version popup; any other error is shown on the splash
 * screen.
 */
using Zaltanix.IdleMarket;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.UI.Popups;
using Zaltanix.Kernel;
using Zaltanix.Messaging;
using System;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Networking;
using Zenject;

namespace zaltanix.game {
    public class TaskRefreshSplashScreen : zaltanix.taskmanager.Task {
        public zaltanix.game.ui.SplashScreen splashScreen;
        [SerializeField] NewVersionPopup _newVersionPopup;
        #region INJECTION
        [Inject] corebase.IGameStaticModel _gameData;
        [Inject] IMessageBusGlobalSubscriber _messageBus;
        [Inject] private corebase.GameSettings _gameSettings;
        [Inject] private zaltanix.kernel.Kernel _kernel;

        /// <summary>
        /// Zenject calls [Inject] methods after it fills injected fields, so _messageBus is already
        /// set here; OnDestroy removes the same subscription.
        /// </summary>
        [Inject]
        private void OnInject() {
            _messageBus.SubscribeToGlobalBus<zaltanix.kernel.LoginErrorEvent>(OnLoginError);
        }

        private void OnDestroy() {
            _messageBus.UnSubscribeFromGlobalBus<zaltanix.kernel.LoginErrorEvent>(OnLoginError);
        }
        #endregion

        protected override void DoStart() {
            splashScreen.OnEnterButtonClick();
            Complete();
        }

        // Handlers

        public void OnLoginError(IMessageBusEvent busEvent) {
            zaltanix.kernel.LoginErrorEvent loginErrorEvent = (zaltanix.kernel.LoginErrorEvent)busEvent;

            if (loginErrorEvent.errorCode == ErrorCodes.ClientVersionRequireUpdate) {
                ForceUpdate();
            } else {                
                string error = "ERROR " + loginErrorEvent.errorCode + "\n(" + loginErrorEvent.result + ")";
                // Code 4 replaces the raw code-and-result text with the localized
                // UI_CONNECTION_ERROR string.
                if(loginErrorEvent.errorCode == 4) {
                    error = Language.Get("UI_CONNECTION_ERROR", "UI");
                }
                splashScreen.ShowError(error);
            }
        }

        /// <summary>
        /// Virtual, so subclasses can change the forced-update flow. The popup is shown before its
        /// Version text is set.
        /// </summary>
        protected virtual void ForceUpdate() {
            _kernel.StopTasks();
            _newVersionPopup.Show(1f);
            _newVersionPopup.Version = _gameSettings.APP_VERSION.ToString();
        }
    }
}
