// Stand-in for the Haxe runtime's haxe.ds package (StringMap, IntMap and the StringMap iterators) that the Haxe-generated C# calls.
using System.Collections.Generic;

namespace haxe.ds
{
    public class StringMap : haxe.lang.HxObject
    {
        /// <summary>
        /// Keys are kept in insertion order, so the iterators below walk entries in the order they
        /// were first set; the Haxe StringMap gives no order for its keys.
        /// </summary>
        internal readonly List<string> keys = new List<string>();
        internal readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public void set(string key, object value)
        {
            if (!values.ContainsKey(key)) keys.Add(key);
            values[key] = value;
        }

        public object get(string key)
        {
            return values.TryGetValue(key, out var value) ? value : null;
        }

        public bool exists(string key)
        {
            return values.ContainsKey(key);
        }

        public bool remove(string key)
        {
            if (!values.Remove(key)) return false;
            keys.Remove(key);
            return true;
        }
    }

    public class IntMap : haxe.lang.HxObject
    {
        readonly Dictionary<int, object> values = new Dictionary<int, object>();

        public void set(int key, object value)
        {
            values[key] = value;
        }

        public object get(int key)
        {
            return values.TryGetValue(key, out var value) ? value : null;
        }
    }
}

namespace haxe.ds._StringMap
{
    /// Walks a snapshot of the keys taken when it is made, so removing entries while walking is safe.
    public class StringMapKeyIterator : haxe.lang.HxObject
    {
        readonly string[] keys;
        int index;

        public StringMapKeyIterator(haxe.ds.StringMap m)
        {
            keys = m.keys.ToArray();
        }

        public object hasNext()
        {
            return index < keys.Length;
        }

        public object next()
        {
            return keys[index++];
        }

        public override object __hx_invokeField(string field, int hash, haxe.root.Array dynargs)
        {
            if (field == "hasNext") return hasNext();
            if (field == "next") return next();
            return base.__hx_invokeField(field, hash, dynargs);
        }
    }

    /// Walks a snapshot of the values taken when it is made, so removing entries while walking is safe.
    public class StringMapValueIterator : haxe.lang.HxObject
    {
        readonly object[] values;
        int index;

        public StringMapValueIterator(haxe.ds.StringMap m)
        {
            values = new object[m.keys.Count];
            for (int i = 0; i < values.Length; i++) values[i] = m.values[m.keys[i]];
        }

        public object hasNext()
        {
            return index < values.Length;
        }

        public object next()
        {
            return values[index++];
        }

        public override object __hx_invokeField(string field, int hash, haxe.root.Array dynargs)
        {
            if (field == "hasNext") return hasNext();
            if (field == "next") return next();
            return base.__hx_invokeField(field, hash, dynargs);
        }
    }
}
