// Stand-in for the Haxe runtime's haxe.root package (Array, Reflect, Std, EReg) that the Haxe-generated C# calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace haxe.root
{
    public class Array : haxe.lang.HxObject
    {
        readonly List<object> items;

        public Array()
        {
            items = new List<object>();
        }

        public Array(object[] native)
        {
            items = native == null ? new List<object>() : new List<object>(native);
        }

        public int length { get { return items.Count; } }

        public object this[int index]
        {
            get { return __get(index); }
            set { __set(index, value); }
        }

        public object __get(int index)
        {
            return (index < 0 || index >= items.Count) ? null : items[index];
        }

        public object __set(int index, object value)
        {
            while (items.Count <= index) items.Add(null);
            items[index] = value;
            return value;
        }

        public int push(object value)
        {
            items.Add(value);
            return items.Count;
        }

        public object pop()
        {
            if (items.Count == 0) return null;
            object last = items[items.Count - 1];
            items.RemoveAt(items.Count - 1);
            return last;
        }

        public void insert(int pos, object value)
        {
            if (pos < 0) pos = Math.Max(0, items.Count + pos);
            if (pos > items.Count) pos = items.Count;
            items.Insert(pos, value);
        }

        public override string ToString()
        {
            var parts = new List<string>();
            foreach (var item in items) parts.Add(haxe.lang.Runtime.toString(item));
            return "[" + string.Join(",", parts) + "]";
        }
    }

    public static class Reflect
    {
        public static Array fields(object o)
        {
            var result = new Array();
            // Objects that are not HxObject give an empty array in this stub, whereas the Haxe C#
            // runtime lists a native object's instance fields by reflection.
            if (o is haxe.lang.HxObject hx) hx.__hx_getFields(result);
            return result;
        }

        public static object field(object o, string name)
        {
            return haxe.lang.Runtime.getField(o, name, haxe.lang.FieldLookup.hash(name), false);
        }

        public static bool hasField(object o, string name)
        {
            if (o is haxe.lang.DynamicObject d) return d.__hx_has(haxe.lang.FieldLookup.hash(name));
            if (o is haxe.lang.HxObject hx)
            {
                var names = new Array();
                hx.__hx_getFields(names);
                for (int i = 0; i < names.length; i++)
                    if ((string)names.__get(i) == name) return true;
            }
            return false;
        }
    }

    public static class Std
    {
        static readonly Random random_ = new Random();

        public static int random(int x)
        {
            return x <= 0 ? 0 : random_.Next(x);
        }

        public static object parseInt(string x)
        {
            if (x == null) return null;
            var m = Regex.Match(x, @"^\s*([+-]?)(0[xX][0-9a-fA-F]+|\d+)");
            if (!m.Success) return null;
            string digits = m.Groups[2].Value;
            long value = digits.StartsWith("0x") || digits.StartsWith("0X")
                ? long.Parse(digits.Substring(2), NumberStyles.HexNumber)
                : long.Parse(digits, CultureInfo.InvariantCulture);
            return unchecked((int)(m.Groups[1].Value == "-" ? -value : value));
        }
    }

    public class EReg : haxe.lang.HxObject
    {
        readonly Regex regex;

        public EReg(string r, string opt)
        {
            var options = RegexOptions.None;
            if (opt.Contains("i")) options |= RegexOptions.IgnoreCase;
            if (opt.Contains("m")) options |= RegexOptions.Multiline;
            regex = new Regex(r, options);
        }

        public bool match(string s)
        {
            return s != null && regex.IsMatch(s);
        }
    }
}
