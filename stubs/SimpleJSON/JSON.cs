// Stand-in for SimpleJSON: parses through System.Text.Json and reads nodes by key.
using System.Text.Json.Nodes;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON) { return new JSONNode(JsonNode.Parse(aJSON)); }
    }

    public class JSONNode
    {
        readonly JsonNode node;
        internal JSONNode(JsonNode node) { this.node = node; }

        // A missing key gives an empty node whose value is null, as the library's lazy nodes do.
        public JSONNode this[string aKey] { get { return new JSONNode(node is JsonObject o && o.TryGetPropertyValue(aKey, out JsonNode v) ? v : null); } }

        // Strings give their text; numbers and other values their JSON text.
        public static implicit operator string(JSONNode d) { return d?.node is JsonValue v && v.TryGetValue(out string s) ? s : d?.node?.ToJsonString(); }
    }
}
