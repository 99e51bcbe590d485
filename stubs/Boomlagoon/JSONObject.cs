// Stand-in for Boomlagoon JSON's JSONObject, JSONArray and JSONValue: parsing is handed on to System.Text.Json,
// the getters answer as Boomlagoon's do (null / NaN for a missing key or another kind of value).
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;

namespace Boomlagoon.JSON
{
	public class JSONValue
	{
		public JSONValueType Type { get; private set; }
		public string Str { get; private set; }
		public double Number { get; private set; }
		public JSONObject Obj { get; private set; }
		public JSONArray Array { get; private set; }

		internal static JSONValue From(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.String:
					return new JSONValue { Type = JSONValueType.String, Str = e.GetString() };
				case JsonValueKind.Number:
					return new JSONValue { Type = JSONValueType.Number, Number = e.GetDouble() };
				case JsonValueKind.Object:
					return new JSONValue { Type = JSONValueType.Object, Obj = JSONObject.From(e) };
				case JsonValueKind.Array:
					return new JSONValue { Type = JSONValueType.Array, Array = JSONArray.From(e) };
				// True and false keep only their type in this stub, which stores no boolean value,
				// unlike Boomlagoon's JSONValue, which carries it in a Boolean property.
				case JsonValueKind.True:
				case JsonValueKind.False:
					return new JSONValue { Type = JSONValueType.Boolean };
				default:
					return new JSONValue { Type = JSONValueType.Null };
			}
		}
	}

	public class JSONArray : IEnumerable<JSONValue>
	{
		readonly List<JSONValue> values = new List<JSONValue>();

		internal static JSONArray From(JsonElement e)
		{
			JSONArray a = new JSONArray();
			foreach (JsonElement item in e.EnumerateArray())
			{
				a.values.Add(JSONValue.From(item));
			}

			return a;
		}

		public IEnumerator<JSONValue> GetEnumerator()
		{
			return values.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return values.GetEnumerator();
		}
	}

	public class JSONObject
	{
		readonly Dictionary<string, JSONValue> values = new Dictionary<string, JSONValue>();

		// Null when the text is not JSON or its root is not an object.
		public static JSONObject Parse(string jsonString)
		{
			if (string.IsNullOrEmpty(jsonString))
			{
				return null;
			}

			try
			{
				using (JsonDocument doc = JsonDocument.Parse(jsonString))
				{
					return doc.RootElement.ValueKind == JsonValueKind.Object ? From(doc.RootElement) : null;
				}
			}
			catch (JsonException)
			{
				return null;
			}
		}

		internal static JSONObject From(JsonElement e)
		{
			JSONObject o = new JSONObject();
			foreach (JsonProperty p in e.EnumerateObject())
			{
				o.values[p.Name] = JSONValue.From(p.Value);
			}

			return o;
		}

		public JSONValue GetValue(string key)
		{
			JSONValue v;
			return values.TryGetValue(key, out v) ? v : null;
		}

		public string GetString(string key)
		{
			JSONValue v = GetValue(key);
			return v != null && v.Type == JSONValueType.String ? v.Str : null;
		}

		public double GetNumber(string key)
		{
			JSONValue v = GetValue(key);
			return v != null && v.Type == JSONValueType.Number ? v.Number : double.NaN;
		}

		public JSONArray GetArray(string key)
		{
			JSONValue v = GetValue(key);
			return v != null ? v.Array : null;
		}
	}
}
