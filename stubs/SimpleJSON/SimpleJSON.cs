// Stand-in for the SimpleJSON library: JSON.Parse and JSONNode, handing on to System.Text.Json.
using System.Linq;
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            return string.IsNullOrEmpty(aJSON) ? null : new JSONNode(JsonDocument.Parse(aJSON).RootElement);
        }
    }

    // A missing key or index gives a node that equals null, reads null as a string and 0 as an int.
    public class JSONNode
    {
        readonly JsonElement? element;
        internal JSONNode(JsonElement? element) { this.element = element; }

        public JSONNode this[string aKey]
        {
            get
            {
                return new JSONNode(element?.ValueKind == JsonValueKind.Object && element.Value.TryGetProperty(aKey, out JsonElement v) ? v : (JsonElement?)null);
            }
        }
        public JSONNode this[int aIndex]
        {
            get { return new JSONNode(aIndex >= 0 && aIndex < Count && element.Value.ValueKind == JsonValueKind.Array ? element.Value[aIndex] : (JsonElement?)null); }
        }
        public int Count
        {
            get
            {
                if (element?.ValueKind == JsonValueKind.Array) return element.Value.GetArrayLength();
                if (element?.ValueKind == JsonValueKind.Object) return element.Value.EnumerateObject().Count();
                return 0;
            }
        }
        public int AsInt
        {
            get
            {
                if (element?.ValueKind == JsonValueKind.Number) return (int)element.Value.GetDouble();
                // A numeric string such as "3.5" gives 0 here, while SimpleJSON reads AsInt
                // through AsDouble and gives 3.
                int.TryParse((string)this, out int i);
                return i;
            }
        }
        public static implicit operator string(JSONNode d)
        {
            if (d == null) return null;
            return d.element.Value.ValueKind == JsonValueKind.String ? d.element.Value.GetString() : d.element.Value.GetRawText();
        }
        public static bool operator ==(JSONNode a, object b)
        {
            bool missing = (object)a == null || a.element == null;
            return b == null ? missing : ReferenceEquals(a, b);
        }
        public static bool operator !=(JSONNode a, object b) { return !(a == b); }
        public override string ToString() { return element?.GetRawText() ?? ""; }
    }
}
