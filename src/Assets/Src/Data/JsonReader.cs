/*
 * Loads a JSON TextAsset from Resources and recursively copies the parsed tree into plain
 * dictionaries, lists, strings, numbers and booleans, so the result outlives the disposed
 * JsonDocument.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.Json;

// Resources のJSONを Dictionary<string, object> に読み込む
public class JsonReader
{
    // ﾌｧｲﾙが無ければnull
    public static Dictionary<string, object> Read(string path)
    {
        TextAsset asset = Resources.Load<TextAsset>(path);
        if (asset == null) return null;

        using (JsonDocument doc = JsonDocument.Parse(asset.text))
        {
            // A root that is not a JSON object, such as an array, makes this cast throw.
            return (Dictionary<string, object>)Convert(doc.RootElement);
        }
    }

    // 整数はlong、小数はdouble、配列はList<object>
    static object Convert(JsonElement e)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.Object:
                Dictionary<string, object> dic = new Dictionary<string, object>();
                // A repeated key keeps its last value.
                foreach (JsonProperty p in e.EnumerateObject()) dic[p.Name] = Convert(p.Value);
                return dic;
            case JsonValueKind.Array:
                List<object> list = new List<object>();
                foreach (JsonElement v in e.EnumerateArray()) list.Add(Convert(v));
                return list;
            case JsonValueKind.String:
                return e.GetString();
            case JsonValueKind.Number:
                long l;
                // 3 becomes long 3, while 3.5 or a number beyond long range becomes double.
                if (e.TryGetInt64(out l)) return l;
                return e.GetDouble();
            case JsonValueKind.True:
                return true;
            case JsonValueKind.False:
                return false;
            // JSON null lands here and becomes null.
            default:
                return null;
        }
    }
}
