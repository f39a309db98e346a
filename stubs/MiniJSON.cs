// Stand-in for MiniJSON_Old (no registry serves it): Deserialize hands the parsing on to
// System.Text.Json and returns MiniJSON's shapes: Dictionary<string, object>, List<object>,
// string, long or double, bool, null. Text that is not JSON gives null, as MiniJSON does.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace MiniJSON_Old {
	public static class Json {
		public static object Deserialize(string json) {
			try {
				using (JsonDocument document = JsonDocument.Parse(json)) return Convert(document.RootElement);
			} catch (JsonException) {
				return null;
			}
		}

		static object Convert(JsonElement element) {
			long number;
			switch (element.ValueKind) {
			case JsonValueKind.Object: return element.EnumerateObject().ToDictionary(property => property.Name, property => Convert(property.Value));
			case JsonValueKind.Array: return element.EnumerateArray().Select(Convert).ToList();
			case JsonValueKind.String: return element.GetString();
			case JsonValueKind.Number: return element.TryGetInt64(out number) ? number : element.GetDouble();
			case JsonValueKind.True: return true;
			case JsonValueKind.False: return false;
			default: return null;
			}
		}
	}
}
