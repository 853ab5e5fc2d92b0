// Stand-in for MiniJSON (MiniJSON.Json): JSON text to and from Dictionary<string,object> / List<object> / long / double / bool / string, via Newtonsoft.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Numerics;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json)
        {
            if (string.IsNullOrWhiteSpace(json)) return null;
            try
            {
                using var reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None, FloatParseHandling = FloatParseHandling.Double };
                return Convert(JToken.ReadFrom(reader));
            }
            catch (JsonException) { return null; }
        }

        static object Convert(JToken t)
        {
            switch (t.Type)
            {
                case JTokenType.Object:
                    var d = new Dictionary<string, object>();
                    foreach (var p in (JObject)t) d[p.Key] = Convert(p.Value);
                    return d;
                case JTokenType.Array:
                    var l = new List<object>();
                    foreach (var e in (JArray)t) l.Add(Convert(e));
                    return l;
                case JTokenType.Integer:
                    var v = ((JValue)t).Value;
                    return v is BigInteger b ? (object)(double)b : System.Convert.ToInt64(v, CultureInfo.InvariantCulture);
                case JTokenType.Float: return System.Convert.ToDouble(((JValue)t).Value, CultureInfo.InvariantCulture);
                case JTokenType.Boolean: return (bool)t;
                case JTokenType.Null:
                case JTokenType.Undefined: return null;
                default: return ((JValue)t).Value?.ToString();
            }
        }

        public static string Serialize(object obj)
        {
            var sw = new StringWriter(CultureInfo.InvariantCulture);
            using (var w = new JsonTextWriter(sw)) Write(w, obj);
            return sw.ToString();
        }

        static void Write(JsonWriter w, object o)
        {
            switch (o)
            {
                case null: w.WriteNull(); break;
                case string s: w.WriteValue(s); break;
                case char c: w.WriteValue(c.ToString()); break;
                case bool b: w.WriteValue(b); break;
                // Enums are written as their number in this stub, while MiniJSON writes an enum's
                // name as a JSON string.
                case Enum e: w.WriteRawValue(System.Convert.ToInt64(e, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture)); break;
                case float f: WriteReal(w, f, f.ToString("R", CultureInfo.InvariantCulture)); break;
                case double db: WriteReal(w, db, db.ToString("R", CultureInfo.InvariantCulture)); break;
                case decimal m: w.WriteRawValue(m.ToString(CultureInfo.InvariantCulture)); break;
                case sbyte or byte or short or ushort or int or uint or long or ulong:
                    w.WriteRawValue(System.Convert.ToString(o, CultureInfo.InvariantCulture)); break;
                case IDictionary dict:
                    w.WriteStartObject();
                    foreach (DictionaryEntry kv in dict) { w.WritePropertyName(kv.Key.ToString()); Write(w, kv.Value); }
                    w.WriteEndObject(); break;
                // Any IEnumerable becomes a JSON array here, while MiniJSON treats only an IList
                // as an array and writes other values as their ToString text.
                case IEnumerable list:
                    w.WriteStartArray();
                    foreach (var item in list) Write(w, item);
                    w.WriteEndArray(); break;
                default: w.WriteValue(o.ToString()); break;
            }
        }

        static void WriteReal(JsonWriter w, double v, string text)
        {
            // NaN and infinities are written as 0 in this stub, while MiniJSON appends their
            // round-trip text unchanged.
            if (double.IsNaN(v) || double.IsInfinity(v)) w.WriteRawValue("0");
            else w.WriteRawValue(text);
        }
    }
}
