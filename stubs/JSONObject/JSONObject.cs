// Stand-in for the JSONObject library: parses a JSON object with System.Text.Json; ToDictionary gives each member's
// value as text.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

public class JSONObject
{
    readonly JsonElement root;

    public JSONObject(string json) { root = JsonDocument.Parse(json).RootElement; }

    public Dictionary<string, string> ToDictionary()
    {
        return root.EnumerateObject().ToDictionary(p => p.Name, p => p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.GetRawText());
    }

    public override string ToString() { return root.GetRawText(); }
}
