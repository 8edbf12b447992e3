// Stand-in for the DBSimpleJSON library (a SimpleJSON variant): JSON read through System.Text.Json.
using System.Text.Json;

namespace DBSimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string text)
        {
            using (JsonDocument doc = JsonDocument.Parse(text)) return JSONNode.Wrap(doc.RootElement.Clone());
        }
    }

    public class JSONNode
    {
        protected readonly JsonElement element;
        internal JSONNode(JsonElement element) { this.element = element; }
        internal static JSONNode Wrap(JsonElement e) => e.ValueKind == JsonValueKind.Array ? new JSONArray(e) : new JSONNode(e);

        /// <summary>
        /// An object node counts 0 here, where SimpleJSON counts its members.
        /// </summary>
        public int Count => element.ValueKind == JsonValueKind.Array ? element.GetArrayLength() : 0;
        public JSONNode this[int index] => Wrap(element[index]);
        public JSONArray AsArray => this as JSONArray;
        public string Value
        {
            get
            {
                switch (element.ValueKind)
                {
                    case JsonValueKind.String: return element.GetString();
                    case JsonValueKind.Number: case JsonValueKind.True: case JsonValueKind.False: return element.GetRawText();
                    default: return "";
                }
            }
        }
        public override string ToString() => element.GetRawText();
    }

    public class JSONArray : JSONNode
    {
        internal JSONArray(JsonElement element) : base(element) { }
    }
}
