/*
 * Field attribute, allowed several times on one field, tagged TAG, carrying a tag string fixed at
 * construction.
 */
using System;
/// <summary>
/// Howin方框扩展指标-TAG
/// </summary>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
public class DortanorInspectorTag : DortanorInspector
{
    string m_tag;
    public string tag
    {
        get { return m_tag; }
    }
    public DortanorInspectorTag(string tagValue) : base(DortanorInspectorType.TAG)
    {
        m_tag = tagValue;
    }
}
