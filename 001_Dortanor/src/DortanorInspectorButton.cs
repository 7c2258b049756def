/*
 * Field attribute that carries inspector buttons as a flat string array of alternating label and
 * method name. The fixed-arity constructors build one, two or three such pairs. The array
 * constructor stores what it is given as is.
 */
using System;
using UnityEngine;
/// <summary>
/// Howin方框扩展指标-按钮
/// </summary>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
public class DortanorInspectorButton : DortanorInspector
{
    string[] m_btns;
    public string[] btns
    {
        get { return m_btns; }
    }
    public bool isRefresh = false;

    /// <summary>
    /// The array is kept as given and not copied or checked. For example, the two-string form used
    /// on `DortanorAnimator.time` yields a label followed by `"PlayAnim"`.
    /// </summary>
    public DortanorInspectorButton(string[] btnsVal)
        : base(DortanorInspectorType.BUTTON)
    {
        m_btns = btnsVal;
    }
    public DortanorInspectorButton(string labelValue,string methodValue)
        : base(DortanorInspectorType.BUTTON)
    {
        m_btns = new string[] { labelValue, methodValue };
    }
    public DortanorInspectorButton(string labelValue, string methodValue,string label2Value,string method2Value)
        : base(DortanorInspectorType.BUTTON)
    {
        m_btns = new string[] { labelValue, methodValue, label2Value, method2Value };
    }
    public DortanorInspectorButton(string labelValue, string methodValue, string label2Value, string method2Value,string label3Value,string method3Value)
        : base(DortanorInspectorType.BUTTON)
    {
        m_btns = new string[] { labelValue, methodValue, label2Value, method2Value,label3Value,method3Value };
    }
}
