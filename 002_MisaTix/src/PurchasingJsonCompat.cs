using System.Collections.Generic;
using System.Text.Json;

/// <summary>
/// Reads the JSON of store receipts into dictionaries: objects become Dictionary&lt;string, object&gt;,
/// arrays List&lt;object&gt;, numbers long or double, and strings, booleans and null stay as they are.
/// </summary>
public static class PurchasingJsonCompat
{
    /// <summary>
    /// Null for null text or when the text is not a JSON object; malformed JSON throws JsonException.
    /// </summary>
    public static Dictionary<string, object> HashtableFromJson(string json)
    {
        if (json == null)
        {
            return null;
        }
        using (JsonDocument document = JsonDocument.Parse(json))
        {
            return ToValue(document.RootElement) as Dictionary<string, object>;
        }
    }

    private static object ToValue(JsonElement element)
    {
        switch (element.ValueKind)
        {
            case JsonValueKind.Object:
                var dictionary = new Dictionary<string, object>();
                foreach (JsonProperty property in element.EnumerateObject())
                {
                    dictionary[property.Name] = ToValue(property.Value);
                }
                return dictionary;
            case JsonValueKind.Array:
                var list = new List<object>();
                foreach (JsonElement item in element.EnumerateArray())
                {
                    list.Add(ToValue(item));
                }
                return list;
            case JsonValueKind.String:
                return element.GetString();
            case JsonValueKind.Number:
                long integer;
                if (element.TryGetInt64(out integer))
                {
                    return integer;
                }
                return element.GetDouble();
            case JsonValueKind.True:
                return true;
            case JsonValueKind.False:
                return false;
            default:
                return null;
        }
    }
}
