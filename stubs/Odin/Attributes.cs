// Stand-in for Sirenix.OdinInspector's inspector attributes (the package is not available here): markers only.
using System;

namespace Sirenix.OdinInspector
{
    public enum InfoMessageType { None = 0, Info = 1, Warning = 2, Error = 3 }
    [Flags] public enum InlineEditorModes { GUIOnly = 1, GUIAndHeader = 3, GUIAndPreview = 5, SmallPreview = 8, LargePreview = 16, FullEditor = 7 }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class TabGroupAttribute : Attribute
    {
        public TabGroupAttribute(string tab) { GroupName = "_DefaultTabGroup"; TabName = tab; }
        public string GroupName { get; }
        public string TabName { get; }
    }
    [AttributeUsage(AttributeTargets.All)] public class ReadOnlyAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.All)] public class ShowInInspectorAttribute : Attribute { }
    /// <summary>
    /// Odin's PreviewField takes a height and an alignment, and this stub accepts neither.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class PreviewFieldAttribute : Attribute
    {
        public PreviewFieldAttribute() { }
    }
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class ValidateInputAttribute : Attribute
    {
        public ValidateInputAttribute(string condition, string defaultMessage = null, InfoMessageType messageType = InfoMessageType.Error) { Condition = condition; DefaultMessage = defaultMessage; MessageType = messageType; }
        public string Condition { get; set; }
        public string DefaultMessage { get; set; }
        public InfoMessageType MessageType { get; set; }
    }
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class OnValueChangedAttribute : Attribute
    {
        public OnValueChangedAttribute(string action, bool includeChildren = false) { Action = action; IncludeChildren = includeChildren; }
        public string Action { get; }
        public bool IncludeChildren { get; }
    }
    [AttributeUsage(AttributeTargets.All)]
    public class MinMaxSliderAttribute : Attribute
    {
        public MinMaxSliderAttribute(float minValue, float maxValue, bool showFields = false) { MinValue = minValue; MaxValue = maxValue; ShowFields = showFields; }
        public float MinValue { get; }
        public float MaxValue { get; }
        public bool ShowFields { get; }
    }
    /// <summary>
    /// Odin's AssetList also has filters such as Tags and CustomFilterMethod, which are absent
    /// here.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class AssetListAttribute : Attribute
    {
        public string Path { get; set; }
        public bool AutoPopulate { get; set; }
    }
    [AttributeUsage(AttributeTargets.All)]
    public class InlineEditorAttribute : Attribute
    {
        public InlineEditorAttribute() { }
        public InlineEditorAttribute(InlineEditorModes inlineEditorMode) { Mode = inlineEditorMode; }
        public InlineEditorModes Mode { get; }
    }
}
