// Stand-in for SimpleJSON (Bunny83), kept under the namespace LitJson as the game has it: parsing is System.Text.Json's.
using System.Text.Json;

namespace LitJson
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            using (JsonDocument d = JsonDocument.Parse(aJSON, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
                return new JSONNode(d.RootElement.Clone());
        }
    }

    // A node of the parsed tree. A missing key gives an empty node (Value ""), as SimpleJSON's lazy nodes do.
    public class JSONNode
    {
        readonly JsonElement e;
        internal JSONNode(JsonElement e) { this.e = e; }

        public virtual JSONNode this[string aKey]
        {
            get { JsonElement c; return new JSONNode(e.ValueKind == JsonValueKind.Object && e.TryGetProperty(aKey, out c) ? c : default(JsonElement)); }
        }

        // Strings unquoted, numbers and booleans as written, null as "null"; objects, arrays and missing nodes "".
        public virtual string Value
        {
            get
            {
                switch (e.ValueKind)
                {
                    case JsonValueKind.String: return e.GetString();
                    case JsonValueKind.Number:
                    case JsonValueKind.True:
                    case JsonValueKind.False:
                    case JsonValueKind.Null: return e.GetRawText();
                    default: return "";
                }
            }
        }

        // The node as JSON text (the raw text it was parsed from).
        public override string ToString() { return e.ValueKind == JsonValueKind.Undefined ? "" : e.GetRawText(); }
    }
}
