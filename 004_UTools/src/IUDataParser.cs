/*
 * Turns a JSON text asset into typed objects for a parser subclass. Init stores the target type
 * and asset. LoadConfig then reads the text as a JSON array and hands each element dictionary to
 * the subclass's Parse, passing the result to Add. Subclasses can use SetPropertyValue and
 * SetFieldValue, which convert raw JSON values through GetValue before assigning them by
 * reflection.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using System.Reflection;
using UnityEngine;



internal abstract class IUDataParser
{
    TextAsset data = null;
    protected Type type = null;


    public abstract List<object> Data { get; }

    protected abstract object Parse(Dictionary<string, object> values);

    protected abstract void Add(object item);

    public virtual IUDataParser Init(Type t, TextAsset data)
    {
        this.type = t;
        this.data = data;

        return this;
    }

    #region 解析
    /// <summary>
    /// Init must run first, because data.text is read here. An empty text adds nothing. Each array
    /// element is cast to a dictionary, so a non-object element reaches Parse as null.
    /// </summary>
    protected void LoadConfig()
    {
        string cfg = data.text;
        if (!string.IsNullOrEmpty(cfg))
        {
            var datas = Json.Deserialize(cfg) as List<object>;
            for (int i = 0; i < datas.Count; i++)
            {
                var d = datas[i] as Dictionary<string, object>;
                Add(Parse(d));
            }
        }
    }

    protected void SetPropertyValue(PropertyInfo property, object owner, object value)
    {
        property.SetValue(owner, GetValue(property.PropertyType, value), new object[0]);
    }

    protected void SetFieldValue(FieldInfo field, object owner, object value)
    {
        field.SetValue(owner, GetValue(field.FieldType, value));
    }

    /// <summary>
    /// Converts through the value's string form. For example, 3 becomes 3f for a float and "7"
    /// becomes 7 for an int. Types other than these four are returned unchanged.
    /// </summary>
    protected object GetValue(Type type, object _value)
    {
        if (type == typeof(string))
        {
            return _value;
        }
        else if (type == typeof(float))
        {
            return float.Parse(_value.ToString());
        }
        else if (type == typeof(int))
        {
            return int.Parse(_value.ToString());
        }
        else if (type == typeof(bool))
        {
            // Booleans are stored as integers: "1" gives true, and any other integer, such as "0"
            // or "2", gives false.
            return int.Parse(_value.ToString()) == 1;
        }
        return _value;
    }




    #endregion

}
