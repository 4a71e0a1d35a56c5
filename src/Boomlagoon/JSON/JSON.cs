/*
 * Reads JSON text and keeps it as a small tree of JSONValue, JSONObject and JSONArray nodes.
 * JSONObject.Parse hands the text to JsonDocument and copies the whole tree out before the
 * document is disposed, so no node depends on it afterwards. The getters on JSONObject never throw
 * on a missing key or a value of the wrong type. Instead they give an empty string, NaN, false or
 * null. ToString on any node writes compact JSON back out.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;

namespace Boomlagoon.JSON {
    // The parsing is System.Text.Json's; these classes keep the parsed values.
    public class JSONValue {
        public JSONValueType Type { get; private set; }
        public string Str { get; private set; }
        public double Number { get; private set; }
        public JSONObject Obj { get; private set; }
        public JSONArray Array { get; private set; }
        public bool Boolean { get; private set; }

        /// <summary>
        /// Builds the node eagerly and recursively, copying nested objects and arrays now, because
        /// the element is unusable once Parse disposes its document. Numbers become doubles, so an
        /// integer above 2^53 loses digits: 9007199254740993 reads as 9007199254740992.
        /// </summary>
        internal JSONValue(JsonElement e) {
            switch (e.ValueKind) {
                case JsonValueKind.String: Type = JSONValueType.String; Str = e.GetString(); break;
                case JsonValueKind.Number: Type = JSONValueType.Number; Number = e.GetDouble(); break;
                case JsonValueKind.Object: Type = JSONValueType.Object; Obj = new JSONObject(e); break;
                case JsonValueKind.Array: Type = JSONValueType.Array; Array = new JSONArray(e); break;
                case JsonValueKind.True:
                case JsonValueKind.False: Type = JSONValueType.Boolean; Boolean = e.GetBoolean(); break;
                default: Type = JSONValueType.Null; break;
            }
        }

        public override string ToString() {
            switch (Type) {
                case JSONValueType.String: return JsonSerializer.Serialize(Str);
                // "R" with the invariant culture round-trips the double and always uses a dot. For
                // example, 1.5 gives "1.5" even under a culture that writes "1,5".
                case JSONValueType.Number: return Number.ToString("R", CultureInfo.InvariantCulture);
                case JSONValueType.Object: return Obj.ToString();
                case JSONValueType.Array: return Array.ToString();
                case JSONValueType.Boolean: return Boolean ? "true" : "false";
                default: return "null";
            }
        }
    }

    public class JSONObject {
        readonly Dictionary<string, JSONValue> values = new Dictionary<string, JSONValue>();

        /// <summary>
        /// If a key appears twice, the later value replaces the earlier one.
        /// </summary>
        internal JSONObject(JsonElement e) {
            foreach (JsonProperty p in e.EnumerateObject())
                values[p.Name] = new JSONValue(p.Value);
        }

        // Null when the text is not JSON or not an object.
        public static JSONObject Parse(string text) {
            try {
                // The using block disposes the document only after the JSONObject has copied
                // everything out of it. Null text, empty text and malformed text all throw inside
                // the try, so each of them gives null.
                using (JsonDocument doc = JsonDocument.Parse(text)) {
                    return doc.RootElement.ValueKind == JsonValueKind.Object ? new JSONObject(doc.RootElement) : null;
                }
            } catch (Exception) {
                return null;
            }
        }

        public bool ContainsKey(string key) {
            return values.ContainsKey(key);
        }

        JSONValue Get(string key) {
            JSONValue v;
            values.TryGetValue(key, out v);
            return v;
        }

        // A number reads as its text: servers send ids either way.
        public string GetString(string key) {
            JSONValue v = Get(key);
            // A number goes through JSONValue.ToString, so 12345 gives "12345" and 1e21 gives
            // "1E+21". Booleans, objects, arrays, JSON null and missing keys all leave Str null,
            // so each of them gives the empty string.
            if (v != null && v.Type == JSONValueType.Number) return v.ToString();
            return v == null || v.Str == null ? string.Empty : v.Str;
        }

        // NaN when missing or not a number; a string holding a number reads as that number.
        public double GetNumber(string key) {
            JSONValue v = Get(key);
            double d;
            if (v == null) return double.NaN;
            if (v.Type == JSONValueType.Number) return v.Number;
            // NumberStyles.Float accepts a sign, an exponent and surrounding whitespace, but not
            // thousands separators. So " 3.5 " gives 3.5, while "1,000", "" and "abc" give NaN.
            if (v.Type == JSONValueType.String && double.TryParse(v.Str, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return d;
            return double.NaN;
        }

        public bool GetBoolean(string key) {
            JSONValue v = Get(key);
            // Only a JSON true gives true. The string "true" and the number 1 both give false.
            return v != null && v.Boolean;
        }

        public JSONObject GetObject(string key) {
            JSONValue v = Get(key);
            // Null both when the key is missing and when its value is not an object.
            return v == null ? null : v.Obj;
        }

        public JSONArray GetArray(string key) {
            JSONValue v = Get(key);
            return v == null ? null : v.Array;
        }

        public override string ToString() {
            List<string> parts = new List<string>();
            // Keys come out in whatever order the dictionary enumerates them, which may differ
            // from the input text.
            foreach (KeyValuePair<string, JSONValue> p in values)
                parts.Add(JsonSerializer.Serialize(p.Key) + ":" + p.Value);
            return "{" + string.Join(",", parts) + "}";
        }
    }

    public class JSONArray {
        readonly List<JSONValue> values = new List<JSONValue>();

        internal JSONArray(JsonElement e) {
            foreach (JsonElement v in e.EnumerateArray())
                values.Add(new JSONValue(v));
        }

        public int Length {
            get { return values.Count; }
        }

        public JSONValue this[int index] {
            // An index outside 0..Length-1 throws ArgumentOutOfRangeException from the list.
            get { return values[index]; }
        }

        public override string ToString() {
            // Join calls each value's ToString, giving for example [1,"a",null].
            return "[" + string.Join(",", values) + "]";
        }
    }
}
