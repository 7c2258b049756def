namespace zaltanix.gameeditor
{
    /// <summary>
    /// A page of the in-game editor: its name is its tab in the menu bar (when shown there) and the
    /// name that PushMenu opens it by.
    /// </summary>
    public interface IGameEditorMenu
    {
        string name { get; }
        bool showInMenuBar { get; }
        void Enable();
        void Disable();
        void DrawEditor();
        void DrawGizmos();
    }
}
