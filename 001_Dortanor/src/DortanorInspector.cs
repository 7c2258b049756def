/*
 * Attribute base that stores a DortanorInspectorType; the subclasses shown each pass their own
 * fixed type.
 */
using System;
/// <summary>
/// Howin方框扩展指标-基类
/// </summary>
public class DortanorInspector : Attribute
{
    DortanorInspectorType m_type;
    public DortanorInspectorType type
    {
        get { return m_type; }
    }
    public DortanorInspector(DortanorInspectorType typeValue)
    {
        m_type = typeValue;
    }
}
