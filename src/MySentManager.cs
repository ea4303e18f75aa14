/*
 * Builds a JSON record of an ad event's name, platform, ad type, slot id and source and writes it
 * to the debug log; IsDebug reports whether this is a debug build.
 */
using UnityEngine;

/// <summary>
/// Writes the game's app log events.
/// </summary>
public class MySentManager
{
    static MySentManager instance;

    public static MySentManager GetInstance()
    {
        if (instance == null)
        {
            instance = new MySentManager();
        }
        return instance;
    }

    public void reportAppLog(string eventName, string platform, string adType, string slotId, string source)
    {
        JSONObject record = new JSONObject();
        record.AddField("event", eventName);
        record.AddField("platform", platform);
        record.AddField("ad_type", adType);
        record.AddField("slot_id", slotId);
        record.AddField("source", source);
        // Nothing is sent anywhere: the record only goes to Debug.Log.
        Debug.Log("reportAppLog:" + record);
    }

    public bool IsDebug()
    {
        return Debug.isDebugBuild;
    }
}
