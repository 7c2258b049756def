/*
 * Attribute for fields and properties that carries a display name and a read-only flag.
 */
using System;

/// <summary>
/// 面板显示名
/// </summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public class EditorName : Attribute
{
    public string name;
    public bool readOnly;

    public EditorName(string name, bool readOnly)
    {
        this.name = name;
        this.readOnly = readOnly;
    }
}
