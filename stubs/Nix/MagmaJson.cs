// Stand-in for the maker's MagmaJson reader (global, as callers name it unqualified) and its Nix.Text.Json namespace: System.Text.Json does the parsing.
using System.Collections.Generic;
using System.Text.Json;

public static class MagmaJson
{
	// Dictionary<string,object>, List<object>, string, long or double, bool or null; null for text that is not JSON.
	public static object Deserialize(string json)
	{
		if (json == null) return null;
		try {
			using (JsonDocument doc = JsonDocument.Parse(json)) return Nix.Text.Json.Plain.From(doc.RootElement);
		} catch (JsonException) {
			return null;
		}
	}
}

namespace Nix.Text.Json
{
	internal static class Plain
	{
		internal static object From(JsonElement e)
		{
			switch (e.ValueKind) {
			case JsonValueKind.Object:
				Dictionary<string, object> d = new Dictionary<string, object>();
				foreach (JsonProperty p in e.EnumerateObject()) d[p.Name] = From(p.Value);
				return d;
			case JsonValueKind.Array:
				List<object> l = new List<object>();
				foreach (JsonElement i in e.EnumerateArray()) l.Add(From(i));
				return l;
			case JsonValueKind.String: return e.GetString();
			case JsonValueKind.Number:
				long n;
				return e.TryGetInt64(out n) ? (object)n : e.GetDouble();
			case JsonValueKind.True: return true;
			case JsonValueKind.False: return false;
			default: return null;
			}
		}
	}
}
