// Replacement for the JSONObject library: a small working one with only the members that the game's
// scripts call, handing on to Newtonsoft.Json.
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class JSONObject
{
    readonly JToken token;

    public JSONObject()
    {
        token = new JObject();
    }

    public JSONObject(string str, int maxDepth = -2, bool storeExcessLevels = false, bool strict = false)
    {
        using (JsonTextReader reader = new JsonTextReader(new StringReader(str)) { DateParseHandling = DateParseHandling.None })
        {
            token = JToken.ReadFrom(reader);
        }
    }

    JSONObject(JToken token)
    {
        this.token = token;
    }

    public bool HasField(string name)
    {
        return token is JObject json && json.ContainsKey(name);
    }

    public JSONObject this[string name]
    {
        get { return HasField(name) ? new JSONObject(token[name]) : null; }
    }

    public void AddField(string name, string val)
    {
        token[name] = val;
    }

    public void AddField(string name, bool val)
    {
        token[name] = val;
    }

    public void AddField(string name, float val)
    {
        token[name] = val;
    }

    /// <summary>JSON text; a string value prints quoted and escaped.</summary>
    public override string ToString()
    {
        return token.ToString(Formatting.None);
    }
}
