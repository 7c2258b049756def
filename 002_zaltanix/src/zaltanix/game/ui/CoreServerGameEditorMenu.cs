/*
 * Provides the "CoreServer" page of the in-game editor, an immediate-mode GUI panel with one Echo
 * button and a status label. Enable resets the scroll position and status and finds the scene's
 * Zenject container once; Disable drops the container and the call. Enable must run before
 * DrawEditor, because the Echo button resolves a CallEcho from that container. Pressing Echo sets
 * the call's voice and sends it. Its success and failure callbacks overwrite the status text,
 * which later repaints show.
 */
using System;
using zaltanix.coreserver.calls;
using zaltanix.gameeditor;
using UnityEngine;
using Zenject;

namespace zaltanix.game.ui
{
    public class CoreServerGameEditorMenu : IGameEditorMenu
    {
        private static CoreServerGameEditorMenu _instance;
        private DiContainer _container;
        private CallEcho _callEcho;
        private string _echoText;
        private Vector2 _coreServerScrollViewPos = new Vector2(0, 0);

        /// <summary>
        /// Creates the single instance on first access; the setter is private, so only this class
        /// can replace it.
        /// </summary>
        public static CoreServerGameEditorMenu instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new CoreServerGameEditorMenu();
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
            get { return "CoreServer"; }
        }

        public bool showInMenuBar
        {
            get { return true; }
        }

        public void Enable()
        {
            _coreServerScrollViewPos = Vector2.zero;
            _echoText = "Not sent";

            // The container is looked up only while null, so after Disable the next Enable
            // searches the scene again.
            if (_container == null)
            {
                _container = UnityEngine.Object.FindObjectOfType<SceneContext>().Container;
            }
        }

        public void Disable()
        {
            _container = null;
            _callEcho = null;
        }

        public void DrawEditor()
        {
            CoreServerInfo();
        }

        public void DrawGizmos()
        {

        }

        private void CoreServerInfo()
        {
            GameEditorSettings settings = GameEditor.instance.settings;
            // BeginScrollView returns the new scroll position, which is stored so scrolling
            // persists across repaints.
            _coreServerScrollViewPos = GUILayout.BeginScrollView(_coreServerScrollViewPos, new GUILayoutOption[] {
            GUILayout.Width(settings.menuWidth),
            GUILayout.Height(settings.menuHeight)});

            EchoCallInfo();

            GUILayout.EndScrollView();
        }

        private void EchoCallInfo()
        {
            GUILayout.BeginHorizontal();

            if (GUILayout.Button("Echo", new GUILayoutOption[] { }))
            {
                _echoText = "Sent, not replied";

                // A new CallEcho is resolved for every click, and the status is set to "Sent, not
                // replied" before the call goes out.
                _callEcho = _container.Resolve<CallEcho>();
                _callEcho.voice = "Echo test string";
                _callEcho.Call(ec =>
                {
                    _echoText = "echo success";
                },
                ec =>
                {
                    _echoText = "echo fail";
                });
            }

            GUILayout.Label(_echoText, new GUILayoutOption[] { });

            GUILayout.EndHorizontal();
        }
    }
}
