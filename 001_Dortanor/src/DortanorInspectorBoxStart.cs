/*
 * Field attribute, allowed several times on one field, tagged BOX_START and carrying a fold flag
 * set at construction and read through isFold.
 */
using System;
/// <summary>
/// Howin方框扩展指标-显示框-方框起点
/// </summary>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
public class DortanorInspectorBoxStart : DortanorInspector
{
    bool m_isFold;
    public bool isFold
    {
        get { return m_isFold; }
    }
    public DortanorInspectorBoxStart(bool isFoldValue) : base(DortanorInspectorType.BOX_START)
    {
        m_isFold = isFoldValue;
    }
}
