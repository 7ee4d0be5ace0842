// Stand-in for the JSONParse plug-in: JSON text to Boo.Lang.Hash (objects) and UnityScript.Lang.Array (arrays),
// through System.Text.Json. The plug-in, written in UnityScript, names its function like its class, which C#
// only allows for an inherited member: hence the base class.
using System.Text.Json;

public class JSONParseFunction
{
	public static object JSONParse(string json)
	{
		using (JsonDocument document = JsonDocument.Parse(json))
		{
			return value(document.RootElement);
		}
	}

	private static object value(JsonElement e)
	{
		switch (e.ValueKind)
		{
			case JsonValueKind.Object:
				Boo.Lang.Hash hash = new Boo.Lang.Hash();
				foreach (JsonProperty p in e.EnumerateObject()) hash[p.Name] = value(p.Value);
				return hash;
			case JsonValueKind.Array:
				UnityScript.Lang.Array array = new UnityScript.Lang.Array();
				foreach (JsonElement item in e.EnumerateArray()) array.Add(value(item));
				return array;
			case JsonValueKind.String: return e.GetString();
			case JsonValueKind.Number: return e.GetDouble();
			case JsonValueKind.True: return true;
			case JsonValueKind.False: return false;
			default: return null;
		}
	}
}

public class JSONParse : JSONParseFunction
{
}
