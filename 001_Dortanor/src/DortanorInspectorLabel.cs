/*
 * Field attribute, allowed several times on one field, tagged LABEL, with a read-only label set at
 * construction and a settable toolTip that starts empty.
 */
using System;
/// <summary>
/// Howin方框扩展指标-文本
/// </summary>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
public class DortanorInspectorLabel : DortanorInspector
{
    string m_label;
    public string label
    {
        get { return m_label; }
    }
    public string toolTip = "";
    public DortanorInspectorLabel(string labelValue) : base(DortanorInspectorType.LABEL)
    {
        m_label = labelValue;
    }
}
