// Stand-in for SimpleJSON: parses with System.Text.Json; a node reads by index or key and converts to
// its string value.
using System.Linq;
using System.Text.Json;

namespace SimpleJSON
{
	public class JSONNode
	{
		readonly JsonElement element;
		JSONNode(JsonElement element) { this.element = element; }

		public static JSONNode Parse(string json) => new JSONNode(JsonDocument.Parse(json).RootElement);

		public int Count => element.ValueKind == JsonValueKind.Array ? element.GetArrayLength()
			: element.ValueKind == JsonValueKind.Object ? element.EnumerateObject().Count() : 0;

		public JSONNode this[int index] => new JSONNode(element[index]);
		public JSONNode this[string key] => element.TryGetProperty(key, out JsonElement v) ? new JSONNode(v) : null;

		public static implicit operator string(JSONNode node) =>
			node == null ? null : node.element.ValueKind == JsonValueKind.String ? node.element.GetString() : node.element.GetRawText();

		public override string ToString() => this;
	}
}
