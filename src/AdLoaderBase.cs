using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the ad loaders that request by eCPM tier: keeps the last request's tier and time and
/// the outcome of the last load and show, and picks the tier of the next request from them.
/// </summary>
public class AdLoaderBase
{
    private static string ECPM_GROUP_KEY = "ecpm_group";
    private bool loadSuccess = true;
    private float lastRealEcpm;
    private int lastEcpmGroupName = -1;
    private long lastRequestTime;

    protected virtual string getAdType()
    {
        return "";
    }

    public void setLoadSuccess(bool success)
    {
        loadSuccess = success;
    }

    public void setLastRealEcpm(float ecpm)
    {
        lastRealEcpm = ecpm;
    }

    /// <summary>
    /// The custom data of this request: its eCPM tier, picked by the manager's rules.
    /// </summary>
    public Dictionary<string, string> getLocalParams(EcpmGroupBase ecpmGroupMgr)
    {
        int level = GameMain.GetInstance().GetGameData().playerInfo.level;
        ecpmGroupMgr.checkDiffDate();
        int ecpmGroupName;
        if (ecpmGroupMgr.isFirstForDay() || lastEcpmGroupName < 0)
        {
            ecpmGroupName = ecpmGroupMgr.getStartEcpmGroupName(level);
        }
        else if (!loadSuccess)
        {
            ecpmGroupName = ecpmGroupMgr.nextDownEcpmGroupName(level, lastEcpmGroupName);
        }
        else if (lastRealEcpm > 0)
        {
            ecpmGroupName = ecpmGroupMgr.nextUpEcpmGroupName(level, lastRealEcpm);
            lastRealEcpm = 0;
        }
        else
        {
            ecpmGroupName = ecpmGroupMgr.nextEcpmGroupNameForTime(level, lastRequestTime, lastEcpmGroupName);
            if (ecpmGroupName == -1)
            {
                ecpmGroupName = lastEcpmGroupName;
            }
        }
        lastEcpmGroupName = ecpmGroupName;
        lastRequestTime = Constant.GetTimeStamp(true);
        ecpmGroupMgr.updateRequestNum();
        Debug.Log("ecpm group:" + ecpmGroupName + "|" + getAdType());

        Dictionary<string, string> localParams = new Dictionary<string, string>();
        if (ecpmGroupName > 0)
        {
            localParams.Add(ECPM_GROUP_KEY, ecpmGroupName.ToString());
        }
        return localParams;
    }
}
