// Stand-in for the small JSON plug-in the game uses (JSON.MakeArray / ToJson / Load and JSONObject), on System.Text.Json.
using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;

public static class JSON
{
    static readonly JsonSerializerOptions options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    public static List<object> MakeArray()
    {
        return new List<object>();
    }

    /// <summary>Writes strings, numbers, bools, null, lists and dictionaries as JSON text.</summary>
    public static string ToJson(object value)
    {
        return JsonSerializer.Serialize(value, options);
    }

    /// <summary>Reads a JSON array. Throws on text that is not one.</summary>
    public static JSONObject Load(string text)
    {
        using (JsonDocument doc = JsonDocument.Parse(text))
        {
            return (JSONObject)Convert(doc.RootElement);
        }
    }

    /// <summary>strings, doubles, bools and null as they are; arrays as JSONObject; objects as dictionaries.</summary>
    static object Convert(JsonElement e)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.String:
                return e.GetString();
            case JsonValueKind.Number:
                return e.GetDouble();
            case JsonValueKind.True:
                return true;
            case JsonValueKind.False:
                return false;
            case JsonValueKind.Array:
                JSONObject list = new JSONObject();
                foreach (JsonElement item in e.EnumerateArray())
                {
                    list.items.Add(Convert(item));
                }
                return list;
            case JsonValueKind.Object:
                Dictionary<string, object> map = new Dictionary<string, object>();
                foreach (JsonProperty p in e.EnumerateObject())
                {
                    map[p.Name] = Convert(p.Value);
                }
                return map;
            default:
                return null;
        }
    }
}

/// <summary>A JSON array read by JSON.Load, its values read by position.</summary>
public class JSONObject
{
    internal readonly List<object> items = new List<object>();

    public int Count
    {
        get { return items.Count; }
    }

    public object this[int index]
    {
        get { return items[index]; }
    }

    /// <summary>The value at index as text, or "" when there is none.</summary>
    public string optString(int index)
    {
        if (index < 0 || index >= items.Count || items[index] == null)
        {
            return "";
        }
        return items[index] as string ?? System.Convert.ToString(items[index], System.Globalization.CultureInfo.InvariantCulture);
    }
}
