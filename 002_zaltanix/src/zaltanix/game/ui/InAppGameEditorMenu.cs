/*
 * Provides the "InApp" page of the in-game editor for testing purchases. It has three collapsible
 * sections for native store SKUs, in-app items and in-game items. Each section shows its system's
 * last purchase result and one button per item that starts a purchase. Enable resolves the kernel
 * and the three systems from the scene container only while _container is null, and Disable clears
 * them so the next Enable resolves again. Purchase callbacks only log, so the on-screen status
 * changes only through each system's last result on later repaints.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;
using zaltanix.inapp;
using zaltanix.corebase;
using zaltanix.gameeditor;

namespace zaltanix.game.ui
{
    public class InAppGameEditorMenu : IGameEditorMenu
    {
        private static InAppGameEditorMenu _instance;
        private DiContainer _container;
        private global::zaltanix.kernel.Kernel _kernel;
        private INativeInAppSystem _nativeInAppSystem;
        private IInAppSystem _inAppSystem;
        private IInGameSystem _inGameSystem;
        /// <summary>
        /// Each Enable sets all three section flags back to closed.
        /// </summary>
        private bool _skusCollapsibleOpen;
        private bool _inAppsCollapsibleOpen;
        private bool _inGamesCollapsibleOpen;
        /// <summary>
        /// Holds the last in-app item whose button was clicked, which is passed to Purchase.
        /// </summary>
        private InAppStaticModel _currentInApp;
        /// <summary>
        /// Holds the last in-game item whose button was clicked, which is passed to Purchase.
        /// </summary>
        private InGameStaticModel _currentInGame;
        private Vector2 _inAppServerScrollViewPos = new Vector2(0, 0);

        public static InAppGameEditorMenu instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new InAppGameEditorMenu();
                }

                return _instance;
            }
            private set
            {
                _instance = value;
            }
        }

        public string name
        {
            get { return "InApp"; }
        }

        public bool showInMenuBar
        {
            get { return true; }
        }

        public void Enable()
        {
            // All four dependencies are resolved together, so they are either all set or, after
            // Disable, all null.
            if (_container == null)
            {
                _container = UnityEngine.Object.FindObjectOfType<SceneContext>().Container;

                _kernel = _container.Resolve<global::zaltanix.kernel.Kernel>();
                _nativeInAppSystem = _container.Resolve<INativeInAppSystem>();
                _inAppSystem = _container.Resolve<IInAppSystem>();
                _inGameSystem = _container.Resolve<IInGameSystem>();
            }

            _inAppServerScrollViewPos = Vector2.zero;
            _skusCollapsibleOpen = _inAppsCollapsibleOpen = _inGamesCollapsibleOpen = false;
        }

        public void Disable()
        {
            _container = null;
            _kernel = null;
            _nativeInAppSystem = null;
            _inAppSystem = null;
            _inGameSystem = null;
        }

        public void DrawEditor()
        {
            GameEditorSettings settings = GameEditor.instance.settings;
            // The returned scroll position is stored so scrolling persists across repaints; the
            // view's size comes from the shared GameEditor settings.
            _inAppServerScrollViewPos = GUILayout.BeginScrollView(_inAppServerScrollViewPos, new GUILayoutOption[] {
            GUILayout.Width(settings.menuWidth),
            GUILayout.Height(settings.menuHeight)});

            //Skus Info
            _skusCollapsibleOpen = GameEditorUI.StartCollapse("Skus", _skusCollapsibleOpen);

            if (_skusCollapsibleOpen)
            {
                SkusInfo();
            }

            // EndCollapse runs whether the section is open or closed, so every StartCollapse is
            // matched.
            GameEditorUI.EndCollapse();

            //InApps Info
            _inAppsCollapsibleOpen = GameEditorUI.StartCollapse("InApps", _inAppsCollapsibleOpen);

            if (_inAppsCollapsibleOpen)
            {
                InAppsInfo();
            }

            GameEditorUI.EndCollapse();

            //InGames Info
            _inGamesCollapsibleOpen = GameEditorUI.StartCollapse("InGames", _inGamesCollapsibleOpen);

            if (_inGamesCollapsibleOpen)
            {
                InGamesInfo();
            }

            GameEditorUI.EndCollapse();

            GUILayout.EndScrollView();
        }

        public void DrawGizmos()
        {

        }

        private void SkusInfo()
        {
            PURCHASE_RESULT lastResult = _nativeInAppSystem.lastPurchaseResult;

            // Any result other than the four listed cases draws no status label.
            switch (lastResult)
            {
                case PURCHASE_RESULT.CANCEL:
                    GUILayout.Label("Native InApp canceled", new GUILayoutOption[] { });
                    break;
                case PURCHASE_RESULT.ERROR:
                    GUILayout.Label("Native InApp error", new GUILayoutOption[] { });
                    break;
                case PURCHASE_RESULT.IN_PROCESS:
                    GUILayout.Label("Native InApp in process", new GUILayoutOption[] { });
                    break;
                case PURCHASE_RESULT.SUCCESS:
                    GUILayout.Label("Native InApp success", new GUILayoutOption[] { });
                    break;
            }

            //Skus
            InAppSettings inAppSettings = _nativeInAppSystem.settings;
            // One button per SKU string, labelled with the SKU itself.
            string[] skus = _nativeInAppSystem.Skus;
            string sku;

            for (int i = 0; i < skus.Length; i++)
            {
                sku = skus[i];
                if (GUILayout.Button(sku, new GUILayoutOption[] { }))
                {
                    // The callback only logs; the status label above reflects lastPurchaseResult
                    // on a later repaint.
                    _nativeInAppSystem.Purchase(sku, result =>
                    {
                        Debug.Log("native inapp result: " + result);
                    });
                }
            }
        }

        private void InAppsInfo()
        {
            PURCHASE_RESULT lastResult = _inAppSystem.LastPurchaseResult;

            switch (lastResult)
            {
                case PURCHASE_RESULT.CANCEL:
                    GUILayout.Label("InApp canceled", new GUILayoutOption[] { });
                    break;
                case PURCHASE_RESULT.ERROR:
                    GUILayout.Label("InApp error", new GUILayoutOption[] { });
                    break;
                case PURCHASE_RESULT.IN_PROCESS:
                    GUILayout.Label("InApp in process", new GUILayoutOption[] { });
                    break;
                case PURCHASE_RESULT.SUCCESS:
                    GUILayout.Label("InApp success", new GUILayoutOption[] { });
                    break;
            }

            //Items
            IGameStaticModel staticData = _kernel.gameData;

            // Walks the InApps keys by index with Count and ElementAt, so buttons appear in the
            // keys' enumeration order.
            for (int i = 0; i < staticData.InApps.Count(); i++)
            {
                var key = staticData.InApps.ElementAt(i);

                InAppStaticModel instance = staticData.GetInApp(key);

                // The button label is the item code followed by its id in parentheses; for
                // example, code GEMS with id 3 shows "GEMS(3)".
                if (GUILayout.Button(instance.code + "(" + instance.id + ")", new GUILayoutOption[] { }))
                {
                    _currentInApp = instance;

                    // Purchases the clicked item with the string "STANDARD"; the callback only
                    // logs the result.
                    _inAppSystem.Purchase(
                        _currentInApp,
                        "STANDARD", result =>
                    {
                        Debug.Log("inapp result: " + result);
                    });
                }
            }
        }

        private void InGamesInfo()
        {
            PURCHASE_RESULT lastResult = _inGameSystem.LastPurchaseResult;

            switch (lastResult)
            {
                case PURCHASE_RESULT.CANCEL:
                    GUILayout.Label("InGame canceled", new GUILayoutOption[] { });
                    break;
                case PURCHASE_RESULT.ERROR:
                    GUILayout.Label("InGame error", new GUILayoutOption[] { });
                    break;
                case PURCHASE_RESULT.IN_PROCESS:
                    GUILayout.Label("InGame in process", new GUILayoutOption[] { });
                    break;
                case PURCHASE_RESULT.SUCCESS:
                    GUILayout.Label("InGame success", new GUILayoutOption[] { });
                    break;
            }

            //InGames
            IGameStaticModel staticData = _kernel.gameData;

            // Walks the InGames keys by index, like the InApps loop, so buttons follow enumeration
            // order.
            for (int i = 0; i < staticData.InGames.Count(); i++)
            {
                var key = staticData.InGames.ElementAt(i);

                InGameStaticModel instance = staticData.GetInGame(key);

                if (GUILayout.Button(instance.code + "(" + instance.id + ")", new GUILayoutOption[] { }))
                {
                    _currentInGame = instance;

                    // Purchases the clicked item with the string "Editor", unlike the "STANDARD"
                    // used for in-app items.
                    _inGameSystem.Purchase(_currentInGame, "Editor", result =>
                    {
                        Debug.Log("ingame result: " + result);
                    });
                }
            }
        }
    }


}
