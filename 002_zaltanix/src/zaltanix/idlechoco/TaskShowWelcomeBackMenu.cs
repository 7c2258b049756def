using Zaltanix.IdleMarket;
using Zaltanix.IdleMarket.Market;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Networking;
using Zenject;

#if UNITY_EDITOR
using UnityEditor;
#endif

namespace zaltanix.idlechoco {
    public class TaskShowWelcomeBackMenu : zaltanix.taskmanager.Task {
        const int MIN_TIME = 2 * 60;
        [Inject] protected Zaltanix.IdleMarket.Tutorial.TutorialSystem TutorialSystem { get; private set; }
        #region Injections

        [Inject] private GameplaySystem _gameplaySystem;
        [Inject] private Zaltanix.IdleMarket.UI.UISystem _uiSystem;
        [Inject] private zaltanix.coreserver.controllers.ServerTimeController _serverTimeController;
        [Inject(Id = "localplayer")] private zaltanix.corebase.user.UserModel _userModel;
        [Inject] private zaltanix.kernel.KernelSettings _kernelSettings;
        [Inject] private MarketSystem _marketSystem;

        #endregion

        protected override void DoStart() {
            var marketModel = _gameplaySystem.GetMarketModel();
            int oldTime = marketModel.timestamp;
            int updatedTime = _serverTimeController.GetServerTimestamp();
            DortanorLog.Log("离线收益处理", oldTime, updatedTime);
            var oldMoney = _gameplaySystem.GetMarketModel().money;
            bool noEnoughOfflinetime = oldTime <= 0;
            bool noTutorial = !TutorialSystem.ShouldStartAnyTutorial() && !TutorialSystem.IsAnyTutorialRunning;
            if (LogControl.Instance.isCloseTutorial)
            {
                noTutorial = true;
            }

            if (noEnoughOfflinetime || !noTutorial) {
                DortanorLog.Log(string.Format("欢迎回来 教学中:{0} 离线:{1}", noEnoughOfflinetime, oldTime));
                FinishWithoutShowingMenu();
                return;
            }

            if (!noEnoughOfflinetime) {
                // Forzamos el tiempo off si es necesario
                if (_kernelSettings.forceTimeElapsed > 0) {
                    var elapsed = _kernelSettings.forceTimeElapsed * 60 * 60;
                    marketModel.timestamp = _serverTimeController.GetServerTimestamp() - elapsed;
                    oldTime = marketModel.timestamp;
                }

                // Simulamos con el timestamp cogido de servidor
                marketModel.moneyPending = _marketSystem.SimulateMarketProduction(oldTime, updatedTime);
                var moneyEarned = marketModel.moneyPending;

                int timeElapsed = updatedTime - oldTime;
                if (timeElapsed >= MIN_TIME && moneyEarned > 0f && noTutorial) {
                    DortanorLog.Log(string.Format("欢迎回来 时间:{0} 未结算:{1} ", timeElapsed, moneyEarned));
                    ShowMenuAndFinishWhenClosed(oldMoney, moneyEarned, timeElapsed);
                } else {
                    DortanorLog.Log(string.Format("欢迎回来 时间:{0} 未结算:{1} 教程进度：{2}", timeElapsed, moneyEarned, noTutorial));
                    AddPendingMoneyAndFinish(moneyEarned);
                }
            }
        }


        #region Behaviour

        private void AddPendingMoneyAndFinish(double moneyEarned) {
            _gameplaySystem.GetMarketModel().money += moneyEarned;
            _gameplaySystem.GetMarketModel().moneyPending = 0;
            DisableSplashScreen();
            Complete();
        }

        private void ShowMenuAndFinishWhenClosed(double oldMoney, double moneyEarned, int timeElapsed) {
            _uiSystem.ShowWelcomeBackMenu(
                oldMoney,
                timeElapsed,
                moneyEarned,
                () => {
                    DisableSplashScreen();
                },
                () => {
                    Complete();
                });
        }

        private void FinishWithoutShowingMenu() {
            DisableSplashScreen();
            Complete();
        }


        #endregion
        private void DisableSplashScreen() {
            TutorialSystem.UnlockInput();

            game.ui.SplashScreen splashScreen = GameObject.FindObjectOfType<game.ui.SplashScreen>();
            if (splashScreen != null) {
                splashScreen.canvasGroup.DOFade(0, 1).OnComplete(() => {
                    UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync(2);
                });                
            }
        }
    }
}
