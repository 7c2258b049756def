
/*
 * Game editor page named "TestUI" that exercises the GameEditorUI controls: a toggle, int, float
 * and text fields, separators of three widths, a collapsible section with two list pickers, and a
 * button that pushes the "TestUI2" page. Enable resolves the Kernel from the scene container if
 * injection left it null. It also resets the scroll position, closes the collapsible section and
 * both pickers, and gives the string picker its first value when that value is empty. Control
 * values live in fields, so each GUI pass feeds back the last result and edits survive across
 * passes and Enable calls.
 */
using Sirenix.OdinInspector;
using UnityEngine;
using Zenject;
using zaltanix.gameeditor;

namespace zaltanix.game.ui
{
    /// <summary>
    /// <para>This gameEditor menu is used for testing the gameEditor UI controls</para>
    /// </summary>
    public class TestUIGameEditorMenu : IGameEditorMenu
    {
        string[] _values = { "Value1", "Value2", "Value3" };

        Vector2 _testScrollViewPos = new Vector2(0, 0);

        private static TestUIGameEditorMenu _instance;
        [Inject] protected kernel.Kernel kernel;

        bool _test1;
        int _test2;
        float _test3;
        string _test4;
        int _test5;
        bool _test5Open;
        string _test6;
        bool _test6Open;

        bool _collapsibleOpen;

        public static TestUIGameEditorMenu instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new TestUIGameEditorMenu();
                }
                return _instance;
            }
            private set { _instance = value; }
        }

        public string name => "TestUI";

        public bool showInMenuBar => true;

        public void Enable()
        {
            if (this.kernel == null)
            {

                DiContainer container = Object.FindObjectOfType<SceneContext>().Container;
                this.kernel = container.Resolve<kernel.Kernel>();
            }
            _testScrollViewPos = Vector2.zero;

            if (string.IsNullOrEmpty(_test6))
            {
                _test6 = _values[0];
            }

            _test5Open = false;
            _test6Open = false;
            _collapsibleOpen = false;
        }

        public void Disable()
        {

        }

        public void DrawEditor()
        {
            GUILayout.Box("Current SceneController");
            // Reads kernel.currentScene, so Enable must have supplied the Kernel before the first
            // draw.
            GUILayout.Label(this.kernel.currentScene.sceneControllerName);
            GUILayout.Box("Test Settings");
            TestSettingsInfo();
        }

        public void DrawGizmos()
        {
        }

        void TestSettingsInfo()
        {
            GameEditorSettings settings = GameEditor.instance.settings;

            // The height is the menu height minus 100; a menu height of 500 gives 400.
            _testScrollViewPos = GUILayout.BeginScrollView(_testScrollViewPos, GUILayout.Width(settings.menuWidth), GUILayout.Height(settings.menuHeight - 100));

            if (GUILayout.Button(TestUIGameEditorMenu2.instance.name))
            {
                // Navigates by the second page's name, "TestUI2", read from its singleton.
                GameEditor.instance.PushMenu(TestUIGameEditorMenu2.instance.name);
            }

            GUILayout.BeginVertical("box");
            _test1 = GameEditorUI.Toggle("Toggle", _test1);

            GameEditorUI.SeparatorThin();

            _test2 = GameEditorUI.IntField("IntField", _test2);

            GameEditorUI.SeparatorMedium();

            _test3 = GameEditorUI.FloatField("FloatField", _test3);

            GameEditorUI.SeparatorWide();

            _test4 = GameEditorUI.TextField("TextField", _test4);

            GUILayout.EndVertical();

            _collapsibleOpen = GameEditorUI.StartCollapse("Collapsible", _collapsibleOpen);
            if (_collapsibleOpen)
            {
                // _test5 stays an int and _test6 stays a string from _values; the ref flags carry
                // each picker's open state between passes.
                _test5 = GameEditorUI.ListPicker("ListPickerInt", _test5, _values, ref _test5Open);
                _test6 = GameEditorUI.ListPicker("ListPickerStr", _test6, _values, ref _test6Open);
            }
            GameEditorUI.EndCollapse();

            
            GUILayout.EndScrollView();
        }
    }
}
