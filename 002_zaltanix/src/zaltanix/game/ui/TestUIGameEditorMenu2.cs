
/*
 * Secondary game editor page named "TestUI2" that tests menu navigation: it shows one text field
 * and a back button inside a scroll view. Enable only resets the scroll position, so typed text
 * survives leaving the page and coming back.
 */
using UnityEngine;
using zaltanix.gameeditor;

namespace zaltanix.game.ui
{
    /// <summary>
    /// <para>This gameEditor menu is used for testing the gameEditor menu navigation</para>
    /// </summary>
    public class TestUIGameEditorMenu2 : IGameEditorMenu
    {
        Vector2 _testScrollViewPos = new Vector2(0, 0);

        private static TestUIGameEditorMenu2 _instance;

        private string _test1;
        
        public static TestUIGameEditorMenu2 instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new TestUIGameEditorMenu2();
                }
                return _instance;
            }
            private set { _instance = value; }
        }

        public string name => "TestUI2";

        /// <summary>
        /// False keeps this page out of the menu bar, so it is opened by pushing its name, as the
        /// TestUI page does.
        /// </summary>
        public bool showInMenuBar => false;

        public void Enable()
        {
            _testScrollViewPos = Vector2.zero;
        }

        public void Disable()
        {

        }

        public void DrawEditor()
        {
            GUILayout.Box("Test Settings 2");
            TestSettingsInfo();
        }

        public void DrawGizmos()
        {
        }

        void TestSettingsInfo()
        {
            GameEditorSettings settings = GameEditor.instance.settings;

            // Uses the same sizing as the TestUI page: the menu width, and the menu height minus
            // 100.
            _testScrollViewPos = GUILayout.BeginScrollView(_testScrollViewPos, GUILayout.Width(settings.menuWidth), GUILayout.Height(settings.menuHeight - 100));

            _test1 = GameEditorUI.TextField("IntField", _test1);

            GameEditorUI.BackButton();
            
            GUILayout.EndScrollView();
        }
    }
}
