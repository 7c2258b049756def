// Stand-in for the Haxe runtime's haxe.format package (JsonParser, JsonPrinter) that the Haxe-generated C# calls.
using System;
using System.Globalization;
using System.Text;

namespace haxe.format
{
    /// Parses JSON into DynamicObject, haxe.root.Array, int (double when not whole or too large), string, bool and null.
    public class JsonParser : haxe.lang.HxObject
    {
        readonly string str;
        int pos;

        public JsonParser(string str)
        {
            this.str = str;
        }

        public object parseRec()
        {
            SkipSpace();
            if (pos >= str.Length) throw new Exception("Unexpected end of JSON");
            char c = str[pos];
            switch (c)
            {
                case '{':
                {
                    pos++;
                    var obj = new haxe.lang.DynamicObject();
                    SkipSpace();
                    if (Peek() == '}') { pos++; return obj; }
                    while (true)
                    {
                        SkipSpace();
                        string key = ParseString();
                        SkipSpace();
                        Expect(':');
                        object value = parseRec();
                        obj.__hx_setField(key, haxe.lang.FieldLookup.hash(key), value, false);
                        SkipSpace();
                        if (Peek() == ',') { pos++; continue; }
                        Expect('}');
                        return obj;
                    }
                }
                case '[':
                {
                    pos++;
                    var arr = new haxe.root.Array();
                    SkipSpace();
                    if (Peek() == ']') { pos++; return arr; }
                    while (true)
                    {
                        arr.push(parseRec());
                        SkipSpace();
                        if (Peek() == ',') { pos++; continue; }
                        Expect(']');
                        return arr;
                    }
                }
                case '"':
                    return ParseString();
                case 't':
                    Word("true"); return true;
                case 'f':
                    Word("false"); return false;
                case 'n':
                    Word("null"); return null;
                default:
                    return ParseNumber();
            }
        }

        char Peek()
        {
            return pos < str.Length ? str[pos] : '\0';
        }

        void SkipSpace()
        {
            while (pos < str.Length && char.IsWhiteSpace(str[pos])) pos++;
        }

        void Expect(char c)
        {
            if (Peek() != c) throw new Exception("Invalid char " + Peek() + " at position " + pos);
            pos++;
        }

        void Word(string w)
        {
            if (string.CompareOrdinal(str, pos, w, 0, w.Length) != 0) throw new Exception("Invalid char " + Peek() + " at position " + pos);
            pos += w.Length;
        }

        string ParseString()
        {
            Expect('"');
            var sb = new StringBuilder();
            while (true)
            {
                if (pos >= str.Length) throw new Exception("Unclosed string");
                char c = str[pos++];
                if (c == '"') return sb.ToString();
                if (c != '\\') { sb.Append(c); continue; }
                char e = str[pos++];
                switch (e)
                {
                    case 'n': sb.Append('\n'); break;
                    case 'r': sb.Append('\r'); break;
                    case 't': sb.Append('\t'); break;
                    case 'b': sb.Append('\b'); break;
                    case 'f': sb.Append('\f'); break;
                    case 'u': sb.Append((char)Convert.ToInt32(str.Substring(pos, 4), 16)); pos += 4; break;
                    // Any other escaped character is taken as itself in this stub, whereas the
                    // Haxe parser accepts only the JSON escapes and throws an invalid escape
                    // sequence error on the rest.
                    default: sb.Append(e); break;
                }
            }
        }

        object ParseNumber()
        {
            int start = pos;
            while (pos < str.Length && "+-0123456789.eE".IndexOf(str[pos]) >= 0) pos++;
            if (pos == start) throw new Exception("Invalid char " + Peek() + " at position " + pos);
            string n = str.Substring(start, pos - start);
            double d = double.Parse(n, NumberStyles.Float, CultureInfo.InvariantCulture);
            if (n.IndexOfAny(new[] { '.', 'e', 'E' }) < 0 && d >= int.MinValue && d <= int.MaxValue) return (int)d;
            return d;
        }
    }

    public class JsonPrinter : haxe.lang.HxObject
    {
        /// <summary>
        /// The replacer and space arguments are ignored in this stub, so output is always compact
        /// and unfiltered; the Haxe JsonPrinter calls the replacer on each key and value and
        /// indents with space.
        /// </summary>
        public static string print(object o, haxe.lang.Function replacer, string space)
        {
            var sb = new StringBuilder();
            Write(sb, o);
            return sb.ToString();
        }

        static void Write(StringBuilder sb, object o)
        {
            switch (o)
            {
                case null: sb.Append("null"); break;
                case string s: Quote(sb, s); break;
                case bool b: sb.Append(b ? "true" : "false"); break;
                case int _:
                // A NaN or infinite double is written here through Runtime.toString as a bare
                // token that is not JSON, whereas the Haxe printer writes null for any number that
                // is not finite.
                case double _:
                case long _:
                case float _:
                    sb.Append(haxe.lang.Runtime.toString(o)); break;
                case haxe.root.Array a:
                    sb.Append('[');
                    for (int i = 0; i < a.length; i++)
                    {
                        if (i > 0) sb.Append(',');
                        Write(sb, a.__get(i));
                    }
                    sb.Append(']');
                    break;
                case haxe.lang.HxObject hx:
                {
                    var names = new haxe.root.Array();
                    hx.__hx_getFields(names);
                    sb.Append('{');
                    bool first = true;
                    for (int i = 0; i < names.length; i++)
                    {
                        string name = (string)names.__get(i);
                        object value = hx.__hx_getField(name, haxe.lang.FieldLookup.hash(name), false, false, false);
                        if (value is haxe.lang.Function) continue;
                        if (!first) sb.Append(',');
                        first = false;
                        Quote(sb, name);
                        sb.Append(':');
                        Write(sb, value);
                    }
                    sb.Append('}');
                    break;
                }
                default: Quote(sb, o.ToString()); break;
            }
        }

        static void Quote(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    default:
                        if (c < 0x20) sb.Append("\\u").Append(((int)c).ToString("x4"));
                        else sb.Append(c);
                        break;
                }
            }
            sb.Append('"');
        }
    }
}
