using AnyThinkAds.Api;
using UnityEngine;

public class PlayerInfo
{
    public int is_new_user;
    public int group;
    public string token;
    public int level = 1;
}

public class GameData
{
    public PlayerInfo playerInfo = new PlayerInfo();
}

/// <summary>
/// The scene's start: initialises the ad SDK and loads the rewarded and interstitial ads. The
/// instance is set in Awake.
/// </summary>
public class GameMain : MonoBehaviour
{
    static GameMain instance;
    public bool noticeIsPlay;
    GameData gameData = new GameData();

    public static GameMain GetInstance()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        ATSDKAPI.initSDK(UnionAdConfigs.appId, UnionAdConfigs.appKey, new SDKResult());
        AdController.GetInstance().rewardAd.loadRewardAd();
        AdController.GetInstance().interAd.LoadInterAd();
    }

    public GameData GetGameData()
    {
        return gameData;
    }
}
