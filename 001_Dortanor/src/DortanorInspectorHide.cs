using System;
/// <summary>
/// Howin方框扩展指标-隐藏
/// </summary>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
public class DortanorInspectorHide : DortanorInspector
{
    /// <summary>
    /// This marks a field to be hidden by the Dortanor inspector.
    /// </summary>
    public DortanorInspectorHide() : base(DortanorInspectorType.HIDE)
    {
    }
}
