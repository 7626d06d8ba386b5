// Stand-in for SimpleJSON (JSON.Parse, JSONNode), handing on to System.Text.Json; written from its callers in src/.
using System.Text.Json;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string text)
		{
			using (JsonDocument document = JsonDocument.Parse(text)) return new JSONNode(document.RootElement.Clone());
		}
	}

	public class JSONNode
	{
		private readonly JsonElement m_Element;

		internal JSONNode(JsonElement element) { m_Element = element; }

		public JSONNode this[string key]
		{
			get
			{
				JsonElement value;
				// Missing keys give null here, where SimpleJSON returns a placeholder node equal
				// to null.
				return m_Element.ValueKind == JsonValueKind.Object && m_Element.TryGetProperty(key, out value) ? new JSONNode(value) : null;
			}
		}

		public static implicit operator string(JSONNode node)
		{
			if ((object)node == null) return null;
			return node.m_Element.ValueKind == JsonValueKind.String ? node.m_Element.GetString() : node.m_Element.ToString();
		}
	}
}
