// Stand-in for MiniJSON (the package is not available here): parsing and writing handed on to Newtonsoft.Json, with MiniJSON's shapes (Dictionary<string, object>, List<object>, long, double, string, bool, null).
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MiniJSON
{
    public static class Json
    {
        // Returns null for text that is not JSON, as MiniJSON does.
        public static object Deserialize(string json)
        {
            if (json == null) return null;
            try
            {
                using var reader = new JsonTextReader(new System.IO.StringReader(json)) { DateParseHandling = DateParseHandling.None, FloatParseHandling = FloatParseHandling.Double };
                var token = JToken.ReadFrom(reader);
                return Convert(token);
            }
            catch (JsonException) { return null; }
        }

        static object Convert(JToken t)
        {
            switch (t.Type)
            {
                case JTokenType.Object:
                    var d = new Dictionary<string, object>();
                    foreach (var p in ((JObject)t).Properties()) d[p.Name] = Convert(p.Value);
                    return d;
                case JTokenType.Array:
                    var l = new List<object>();
                    foreach (var e in (JArray)t) l.Add(Convert(e));
                    return l;
                case JTokenType.Integer: return t.Value<long>();
                case JTokenType.Float: return t.Value<double>();
                case JTokenType.Boolean: return t.Value<bool>();
                case JTokenType.Null: case JTokenType.Undefined: return null;
                default: return t.ToString();
            }
        }

        public static string Serialize(object obj) => JsonConvert.SerializeObject(Plain(obj));

        // Dictionaries and lists of any kind are written as objects and arrays; other values as themselves (unknown objects as strings).
        static object Plain(object obj)
        {
            switch (obj)
            {
                case null: return null;
                case string _: case bool _: case char _: return obj;
                case IDictionary dict:
                    var d = new Dictionary<string, object>();
                    foreach (DictionaryEntry e in dict) d[e.Key.ToString()] = Plain(e.Value);
                    return d;
                case IList list:
                    var l = new List<object>();
                    foreach (var e in list) l.Add(Plain(e));
                    return l;
                default:
                    return obj.GetType().IsPrimitive || obj is decimal ? obj : obj.ToString();
            }
        }
    }
}
