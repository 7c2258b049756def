/*
 * In-game editor page named "Player" that shows the local user's id and resource amounts and lets
 * a tester change the stored local user id. Enable resolves its services from the scene's Zenject
 * container and seeds the text field from the current LocalUserId. DrawEditor draws a scroll view
 * sized from the game editor settings on each GUI pass. The Register and Relogin buttons rewrite
 * LocalUserId and publish a SyncErrorEvent on the global message bus. Enable must run before
 * DrawEditor, because the drawing code uses the resolved services.
 */
using Zaltanix.Game;
using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.coreserver.controllers;
using UnityEngine;
using Zenject;
using System;
using zaltanix.gameeditor;
using Zaltanix.Kernel;
using Zaltanix.Core.Game.Events;

namespace zaltanix.game.ui
{
    /// <summary>
    /// <para>This gameEditor menu is used for editing the PlayerInfo component</para>
    /// </summary>
    public class PlayerInfoGameEditorMenu : IGameEditorMenu
    {
        Vector2 _coreServerScrollViewPos = new Vector2(0, 0);

        private static PlayerInfoGameEditorMenu _instance;

        private DiContainer _container;
        private ICallUserController _callUserController;

        private UserModel _player;

        private IGameStaticModel gameStaticModel;
        private UserController _userController;
        private UserView _userView;
        private IMessageBusGlobalSubscriber _messageBus;

        private string _newLocalUserId = "";

        private bool _collapsibleOpen;

        /// <summary>
        /// Created on first access and reused by every caller after that.
        /// </summary>
        public static PlayerInfoGameEditorMenu instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new PlayerInfoGameEditorMenu();
                }
                return _instance;
            }
            private set { _instance = value; }
        }

        public string name => "Player";

        public bool showInMenuBar => true;

        public void Enable()
        {
            _coreServerScrollViewPos = Vector2.zero;

            // Services are resolved only while _container is null, so after Disable clears it, the
            // next Enable resolves them again from whichever scene is current.
            if (_container == null)
            {
                _container = UnityEngine.Object.FindObjectOfType<SceneContext>().Container;
                _callUserController = _container.Resolve<ICallUserController>();

                 gameStaticModel = _container.Resolve<IGameStaticModel>();
                 _userController = _container.Resolve<UserController>();
                 _userView = _container.Resolve<UserView>("localUserView");
                _messageBus = _container.Resolve<IMessageBusGlobalSubscriber>();
                 _player = _container.Resolve<UserModel>("localplayer");
            }

            // Runs on every Enable, so any unsaved text in the field is replaced by the stored id.
            _newLocalUserId = gameStaticModel.LocalUserId;
        }

        public void Disable()
        {
            // Only the container and the call controller are cleared; the other services keep
            // their values until the next Enable resolves them again.
            _container = null;
            _callUserController = null;
        }

        public void DrawEditor()
        {
            CoreServerInfo();
        }

        public void DrawGizmos()
        {

        }

        void CoreServerInfo()
        {
            GameEditorSettings settings = GameEditor.instance.settings;

            _coreServerScrollViewPos = GUILayout.BeginScrollView(_coreServerScrollViewPos, GUILayout.Width(settings.menuWidth), GUILayout.Height(settings.menuHeight));

            PlayerInfo();

            GUILayout.EndScrollView();
        }

        void PlayerInfo()
        {
            GUILayout.BeginHorizontal();
            if (GUILayout.Button("Register"))
            {
                // Register clears the id, while Relogin below copies the typed id; both then
                // publish the same event.
                gameStaticModel.LocalUserId = "";
                _messageBus.Notify<SyncErrorEvent>(new SyncErrorEvent());
            } 
            if (GUILayout.Button("Relogin"))
            {
                gameStaticModel.LocalUserId = _newLocalUserId;
                _messageBus.Notify<SyncErrorEvent>(new SyncErrorEvent());
            }
            GUILayout.EndHorizontal();
            _newLocalUserId = GameEditorUI.TextField("LocalUserId", _newLocalUserId);

            if (_player != null)
            {
                GUILayout.Label("ID: " + _player.id_user);
            }

            // The open state of the Resources section is kept between passes, and while the
            // section is open, amounts are read fresh from UserController on every pass.
            _collapsibleOpen = GameEditorUI.StartCollapse("Resources", _collapsibleOpen);
            if (_collapsibleOpen)
            {
                foreach (string resource in gameStaticModel.Resources)
                {
                    GUILayout.Label(resource + " " + _userController.GetResourceAmount(resource));
                }
            }
            GameEditorUI.EndCollapse();
        }
    }
}
