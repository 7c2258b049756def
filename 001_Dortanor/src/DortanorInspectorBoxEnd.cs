/*
 * Field attribute that passes `BOX_END` to the `DortanorInspector` base; it can be placed on a
 * field more than once.
 */
using System;
/// <summary>
/// Howin方框扩展指标-显示框-方框结束
/// </summary>
[Obsolete("个人版中闪烁")]
[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
public class DortanorInspectorBoxEnd : DortanorInspector
{
    public DortanorInspectorBoxEnd() : base(DortanorInspectorType.BOX_END)
    {
    }
}
