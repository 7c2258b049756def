// Stand-in for the Haxe runtime's haxe.lang package (HxObject, DynamicObject, closures, Runtime helpers) that the Haxe-generated C# calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace haxe.lang
{
    public enum EmptyObject { EMPTY }

    public class HxObject
    {
        public HxObject()
        {
        }

        public virtual object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
        {
            if (throwErrors) throw new Exception("Field not found: " + field);
            return null;
        }

        public virtual double __hx_getField_f(string field, int hash, bool throwErrors, bool handleProperties)
        {
            return Runtime.toDouble(__hx_getField(field, hash, throwErrors, false, handleProperties));
        }

        public virtual object __hx_setField(string field, int hash, object value, bool handleProperties)
        {
            throw new Exception("Cannot set field " + field);
        }

        public virtual double __hx_setField_f(string field, int hash, double value, bool handleProperties)
        {
            __hx_setField(field, hash, value, handleProperties);
            return value;
        }

        public virtual object __hx_invokeField(string field, int hash, haxe.root.Array dynargs)
        {
            object f = __hx_getField(field, hash, true, false, false);
            if (f is Function fn) return fn.__hx_invokeDynamic(dynargs);
            throw new Exception("Cannot call field " + field);
        }

        public virtual void __hx_getFields(haxe.root.Array baseArr)
        {
        }
    }

    public abstract class Function : HxObject
    {
        public abstract object __hx_invokeDynamic(haxe.root.Array dynargs);
    }

    public class Closure : Function
    {
        readonly object target;
        readonly string field;
        readonly int hash;

        public Closure(object target, string field, int hash)
        {
            this.target = target;
            this.field = field;
            this.hash = hash;
        }

        public override object __hx_invokeDynamic(haxe.root.Array dynargs)
        {
            return Runtime.callField(target, field, hash, dynargs);
        }
    }

    /// Keeps the name of every hashed field so that fields can be listed by name.
    public static class FieldLookup
    {
        static readonly Dictionary<int, string> names = new Dictionary<int, string>();

        public static int hash(string s)
        {
            int acc = 0;
            unchecked
            {
                foreach (char c in s) acc = (223 * (acc >> 1) + c) << 1;
            }
            int h = (int)((uint)acc >> 1);
            lock (names) names[h] = s;
            return h;
        }

        public static string unhash(int h)
        {
            lock (names) return names.TryGetValue(h, out var s) ? s : null;
        }
    }

    /// An anonymous object: fields kept by hash (sorted), objects and doubles apart as the compiler emits them.
    public class DynamicObject : HxObject
    {
        readonly SortedDictionary<int, object> fields = new SortedDictionary<int, object>();
        readonly List<int> order = new List<int>();

        public DynamicObject()
        {
        }

        public DynamicObject(int[] hashes, object[] values, int[] floatHashes, double[] floatValues)
        {
            for (int i = 0; i < hashes.Length; i++) Put(hashes[i], values[i]);
            for (int i = 0; i < floatHashes.Length; i++) Put(floatHashes[i], floatValues[i]);
        }

        void Put(int hash, object value)
        {
            if (!fields.ContainsKey(hash)) order.Add(hash);
            fields[hash] = value;
        }

        public bool __hx_has(int hash)
        {
            return fields.ContainsKey(hash);
        }

        public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
        {
            if (fields.TryGetValue(hash, out var value)) return value;
            // isCheck is ignored: a missing field gives null here, while Haxe's DynamicObject
            // gives Runtime.undefined when isCheck is set.
            return null;
        }

        public override object __hx_setField(string field, int hash, object value, bool handleProperties)
        {
            if (field != null) FieldLookup.hash(field);
            Put(hash, value);
            return value;
        }

        public override void __hx_getFields(haxe.root.Array baseArr)
        {
            foreach (int h in order) baseArr.push(FieldLookup.unhash(h));
        }
    }

    public static class Runtime
    {
        static bool IsNumber(object o)
        {
            return o is int || o is double || o is long || o is float || o is short || o is byte || o is uint;
        }

        public static int toInt(object obj)
        {
            if (obj == null) return 0;
            if (obj is int i) return i;
            if (obj is double d) return unchecked((int)(long)d);
            if (obj is bool b) return b ? 1 : 0;
            return unchecked((int)Convert.ToInt64(obj, CultureInfo.InvariantCulture));
        }

        public static double toDouble(object obj)
        {
            if (obj == null) return 0.0;
            if (obj is bool b) return b ? 1 : 0;
            return Convert.ToDouble(obj, CultureInfo.InvariantCulture);
        }

        public static bool toBool(object obj)
        {
            return obj != null && (obj is bool b ? b : Convert.ToBoolean(obj, CultureInfo.InvariantCulture));
        }

        public static string toString(object obj)
        {
            if (obj == null) return null;
            if (obj is string s) return s;
            if (obj is bool b) return b ? "true" : "false";
            if (obj is double d) return d == Math.Floor(d) && Math.Abs(d) < 1e15 ? ((long)d).ToString(CultureInfo.InvariantCulture) : d.ToString("R", CultureInfo.InvariantCulture);
            if (obj is IFormattable f) return f.ToString(null, CultureInfo.InvariantCulture);
            return obj.ToString();
        }

        public static string concat(string a, string b)
        {
            return (a ?? "null") + (b ?? "null");
        }

        public static object plus(object a, object b)
        {
            if (a is string || b is string) return concat(toString(a) ?? "null", toString(b) ?? "null");
            if ((a == null || a is int) && (b == null || b is int)) return unchecked(toInt(a) + toInt(b));
            return toDouble(a) + toDouble(b);
        }

        public static bool eq(object a, object b)
        {
            if (a == null || b == null) return a == null && b == null;
            if (IsNumber(a) && IsNumber(b)) return toDouble(a) == toDouble(b);
            return a.Equals(b);
        }

        public static object getField(object obj, string field, int fieldHash, bool throwErrors)
        {
            if (obj is HxObject hx) return hx.__hx_getField(field, fieldHash, throwErrors, false, false);
            if (obj == null)
            {
                if (throwErrors) throw new NullReferenceException("Cannot access field " + field + " of null");
                return null;
            }
            var type = obj.GetType();
            var fi = type.GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            if (fi != null) return fi.GetValue(obj);
            var pi = type.GetProperty(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            if (pi != null) return pi.GetValue(obj);
            if (throwErrors) throw new Exception("Field not found: " + field);
            return null;
        }

        public static object callField(object obj, string field, int fieldHash, haxe.root.Array args)
        {
            if (obj is HxObject hx) return hx.__hx_invokeField(field, fieldHash, args ?? new haxe.root.Array());
            return slowCallField(obj, field, args);
        }

        public static object slowCallField(object obj, string field, haxe.root.Array args)
        {
            int count = args == null ? 0 : args.length;
            foreach (var m in obj.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
            {
                var ps = m.GetParameters();
                if (m.Name != field || ps.Length != count) continue;
                var values = new object[count];
                for (int i = 0; i < count; i++)
                {
                    object a = args.__get(i);
                    var t = ps[i].ParameterType;
                    values[i] = a == null || t.IsInstanceOfType(a) ? a : Convert.ChangeType(a, t, CultureInfo.InvariantCulture);
                }
                return m.Invoke(obj, values);
            }
            throw new Exception("Method not found: " + field);
        }
    }

    public static class StringExt
    {
        public static haxe.root.Array split(string me, string delimiter)
        {
            var result = new haxe.root.Array();
            if (delimiter == "")
            {
                foreach (char c in me) result.push(c.ToString());
                return result;
            }
            foreach (var part in me.Split(new[] { delimiter }, StringSplitOptions.None)) result.push(part);
            return result;
        }

        public static string substr(string me, int pos, object len)
        {
            if (pos < 0) pos = Math.Max(0, me.Length + pos);
            if (pos >= me.Length) return "";
            int l = len == null ? me.Length - pos : Runtime.toInt(len);
            if (l < 0) l = Math.Max(0, me.Length - pos + l);
            return me.Substring(pos, Math.Min(l, me.Length - pos));
        }

        public static int indexOf(string me, string str, object startIndex)
        {
            int start = startIndex == null ? 0 : Runtime.toInt(startIndex);
            if (start < 0) start = Math.Max(0, me.Length + start);
            if (start > me.Length) return -1;
            return me.IndexOf(str, start, StringComparison.Ordinal);
        }
    }
}
