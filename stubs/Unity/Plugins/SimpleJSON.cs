// Small replacement for the SimpleJSON parser, written from the game's calls: JSONNode.Parse,
// AsObject, the string indexer, Count and conversion to string, int and float. Parsing is handed
// to LitJson; bare words (the game writes keys and labels unquoted, e.g. {1:abc,2:-1}) are quoted
// first, so every value reads as text and converts on use. A missing key gives null, read as
// null / 0.
using System.Globalization;
using System.Text.RegularExpressions;
using LitJson;

namespace SimpleJSON
{
    public class JSONNode
    {
        readonly JsonData data;
        JSONNode(JsonData data) { this.data = data; }

        public static JSONNode Parse(string json) =>
            new JSONNode(JsonMapper.ToObject(Regex.Replace(json, "\"(?:\\\\.|[^\"\\\\])*\"|[^\\s{}\\[\\],:\"]+",
                m => m.Value[0] == '"' || m.Value == "true" || m.Value == "false" || m.Value == "null" ? m.Value : "\"" + m.Value + "\"")));

        public JSONNode AsObject => data != null && data.IsObject ? this : null;
        public int Count => data != null && (data.IsObject || data.IsArray) ? data.Count : 0;
        public JSONNode this[string key] => data != null && data.IsObject && data.ContainsKey(key) ? new JSONNode(data[key]) : null;

        public string Value => data == null ? "" : data.IsString ? (string)data : data.IsBoolean ? ((bool)data ? "true" : "false") : data.ToJson();
        public override string ToString() => data == null ? "" : data.ToJson();

        public static implicit operator string(JSONNode n) => n?.Value;
        public static implicit operator float(JSONNode n) => float.TryParse(n?.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : 0;
        public static implicit operator int(JSONNode n) => int.TryParse(n?.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var v) ? v : (int)(float)n;
    }
}
