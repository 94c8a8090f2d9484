// Stand-in for the JSONObject Unity script: a JSON tree (children in list, names in keys), parsed by System.Text.Json.
using System.Collections.Generic;
using System.Text.Json;

public class JSONObject
{
    public enum Type
    {
        NULL,
        STRING,
        NUMBER,
        OBJECT,
        ARRAY,
        BOOL,
    }

    public Type type = Type.NULL;
    // Children are JSONObjects; object-typed so callers can cast them as they read them.
    public List<object> list = new List<object>();
    public List<string> keys = new List<string>();
    public string str;
    public float n;
    public bool b;

    public JSONObject()
    {
    }

    public JSONObject(string json)
    {
        using (JsonDocument doc = JsonDocument.Parse(json))
        {
            Fill(doc.RootElement);
        }
    }

    private JSONObject(JsonElement e)
    {
        Fill(e);
    }

    private void Fill(JsonElement e)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.Object:
                type = Type.OBJECT;
                foreach (JsonProperty p in e.EnumerateObject())
                {
                    keys.Add(p.Name);
                    list.Add(new JSONObject(p.Value));
                }
                break;
            case JsonValueKind.Array:
                type = Type.ARRAY;
                foreach (JsonElement item in e.EnumerateArray())
                {
                    list.Add(new JSONObject(item));
                }
                break;
            case JsonValueKind.String:
                type = Type.STRING;
                str = e.GetString();
                break;
            case JsonValueKind.Number:
                type = Type.NUMBER;
                n = e.GetSingle();
                break;
            case JsonValueKind.True:
            case JsonValueKind.False:
                type = Type.BOOL;
                b = e.ValueKind == JsonValueKind.True;
                break;
        }
    }

    // The plain values of an object: strings, numbers and booleans by key.
    public Dictionary<string, object> ToDictionary()
    {
        Dictionary<string, object> result = new Dictionary<string, object>();
        for (int i = 0; i < list.Count && i < keys.Count; ++i)
        {
            JSONObject child = (JSONObject)list[i];
            if (child.type == Type.STRING)
            {
                result[keys[i]] = child.str;
            }
            else if (child.type == Type.NUMBER)
            {
                result[keys[i]] = child.n;
            }
            else if (child.type == Type.BOOL)
            {
                result[keys[i]] = child.b;
            }
        }
        return result;
    }
}
