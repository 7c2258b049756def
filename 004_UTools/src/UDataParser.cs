/*
 * Builds instances of a given type from rows of key/value pairs by reflection, and keeps each item
 * passed to Add in a list exposed through Data. Init stores the target type before the base setup
 * and LoadConfig, so Parse can construct that type. Parse creates an object with the parameterless
 * constructor, copies each value into a property or field named after its key, and then calls
 * InitValues, so the type must derive from UDataBase.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Reflection;
using System;

internal class UDataParser : IUDataParser
{
    private List<object> datas = new List<object>();

    private Type t = null;

    public override IUDataParser Init(Type t, TextAsset data)
    {
        this.t = t;
        base.Init(t, data);
        LoadConfig();
        return this;
    }

    public override List<object> Data
    {
        get
        {
            return datas;
        }
    }

    protected override object Parse(Dictionary<string, object> values)
    {
        // Needs a public parameterless constructor, because GetConstructor with an empty type list
        // finds only that.
        ConstructorInfo constructorInfo = t.GetConstructor(new Type[0]);

        object item = constructorInfo.Invoke(new object[] { });

        var keyEnumerator = values.Keys.GetEnumerator();
        while (keyEnumerator.MoveNext())
        {
            string curValue = values[keyEnumerator.Current].ToString();
            string curValue2 = curValue;

            // A non-public member named "_s_" plus the key gets the raw string first; when such a
            // member exists, the '&' handling and the plain member are skipped.
            if (SetFieldValue("_s_" + keyEnumerator.Current, item, curValue, BindingFlags.NonPublic))
            {
                //读取字符串值
            }
            else
            {
                //使用 & 符号 开启变量赋值
                if (curValue.Contains("&"))
                {
                    // A value "a&b" sets the member named after the key to "a" and the public
                    // member key + "Inc" to "b"; anything after a second '&' is ignored.
                    string[] vs = curValue.Split('&');
                    curValue2 = vs[0];

                    if (vs.Length > 1)
                    {
                        SetFieldValue(keyEnumerator.Current + "Inc", item, vs[1], BindingFlags.Public);
                    }
                }
                SetFieldValue(keyEnumerator.Current, item, curValue2, BindingFlags.Public);
            }
        }


        (item as UDataBase).InitValues();

        return item;
    }

    /// <summary>
    /// 为属性或变量赋值
    /// </summary>
    /// <param name="fieldName"></param>
    /// <param name="item"></param>
    /// <param name="value"></param>
    /// <param name="flags"></param>
    /// <returns></returns>
    private bool SetFieldValue(string fieldName, object item, object value, BindingFlags flags = BindingFlags.Public)
    {
        // Instance is always added, so static members are never matched.
        flags |= BindingFlags.Instance;
        // A property wins over a field of the same name; false is returned only when neither
        // exists.
        PropertyInfo pInfo = type.GetProperty(fieldName, flags);
        if (pInfo == null)
        {
            FieldInfo fInfo = type.GetField(fieldName, flags);
            if (fInfo != null)
            {
                base.SetFieldValue(fInfo, item, value);
            }
            else
            {
                return false;
            }
        }
        else
        {
            SetPropertyValue(pInfo, item, value);
        }
        return true;
    }

    /// <summary>
    /// Items are kept in the order Add is called.
    /// </summary>
    protected override void Add(object item)
    {
        datas.Add(item);
    }
}
