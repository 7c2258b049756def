using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Zenject;

namespace zaltanix.gameeditor
{
    /// <summary>
    /// The in-game editor: created on first access, it finds every IGameEditorMenu by its static
    /// instance, shows those of the menu bar as tabs and draws the open menu. PushMenu opens a menu
    /// over the current one; GameEditorUI.BackButton goes back to it.
    /// </summary>
    public class GameEditor : MonoBehaviour
    {
        private static GameEditor _instance;

        public GameEditorSettings settings;

        private List<IGameEditorMenu> _menus = new List<IGameEditorMenu>();
        private Stack<IGameEditorMenu> _openMenus = new Stack<IGameEditorMenu>();

        public static GameEditor instance
        {
            get
            {
                if (_instance == null)
                {
                    GameObject gameObject = new GameObject("GameEditor");
                    DontDestroyOnLoad(gameObject);
                    _instance = gameObject.AddComponent<GameEditor>();
                }
                return _instance;
            }
        }

        private IGameEditorMenu currentMenu
        {
            get { return _openMenus.Count > 0 ? _openMenus.Peek() : null; }
        }

        void Awake()
        {
            if (settings == null)
            {
                settings = FindObjectOfType<SceneContext>().Container.Resolve<GameEditorSettings>();
            }

            foreach (Type type in typeof(GameEditor).Assembly.GetTypes())
            {
                if (!type.IsClass || type.IsAbstract || !typeof(IGameEditorMenu).IsAssignableFrom(type))
                {
                    continue;
                }
                PropertyInfo instanceProperty = type.GetProperty("instance", BindingFlags.Public | BindingFlags.Static);
                if (instanceProperty != null)
                {
                    _menus.Add((IGameEditorMenu)instanceProperty.GetValue(null));
                }
            }
        }

        /// <summary>
        /// Opens the menu of that name over the current one.
        /// </summary>
        public void PushMenu(string name)
        {
            IGameEditorMenu menu = _menus.Find(m => m.name == name);
            if (menu == null)
            {
                return;
            }
            if (currentMenu != null)
            {
                currentMenu.Disable();
            }
            _openMenus.Push(menu);
            menu.Enable();
        }

        /// <summary>
        /// Closes the current menu and opens again the one it was pushed over.
        /// </summary>
        public void PopMenu()
        {
            if (_openMenus.Count == 0)
            {
                return;
            }
            _openMenus.Pop().Disable();
            if (currentMenu != null)
            {
                currentMenu.Enable();
            }
        }

        /// <summary>
        /// A tab of the menu bar closes every open menu and opens its own.
        /// </summary>
        public void OpenMenu(string name)
        {
            while (_openMenus.Count > 0)
            {
                _openMenus.Pop().Disable();
            }
            PushMenu(name);
        }

        void OnGUI()
        {
            GUILayout.BeginHorizontal();
            foreach (IGameEditorMenu menu in _menus)
            {
                if (menu.showInMenuBar && GUILayout.Button(menu.name))
                {
                    OpenMenu(menu.name);
                }
            }
            GUILayout.EndHorizontal();

            if (currentMenu != null)
            {
                currentMenu.DrawEditor();
            }
        }

        void OnDrawGizmos()
        {
            if (currentMenu != null)
            {
                currentMenu.DrawGizmos();
            }
        }
    }
}
