// The engine's part and no more: builds the scene that Unity would load, puts in what the game's
// server would send, and runs its frames.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    // levels: tiers from highest; start_ecpm: start tier by level; up_layers: [request count, tiers up];
    // down_layer: tiers down by level; step_times: [seconds, tiers up].
    public const string TierConfig = "{\"levels\":[{\"level\":[500,300,200,100,50]}],\"start_ecpm\":[2],"
        + "\"up_layers\":[{\"up_layer\":[{\"layer\":[5,1]},{\"layer\":[100,2]}]}],\"down_layer\":[1],\"step_times\":[{\"step_time\":[60,1]}]}";

    /// <summary>The scene: GameMain with the toast, the audio and the rewarded ad's button.</summary>
    public static Button BuildScene()
    {
        GameObject root = new GameObject("GameMain");
        root.AddComponent<GameMain>();
        GameObject toast = new GameObject("Toast");
        toast.transform.SetParent(root.transform);
        root.AddComponent<GameCtrl>().toastText = toast.AddComponent<Text>();

        AudioCtrl audioCtrl = root.AddComponent<AudioCtrl>();
        audioCtrl.bgmArray = new[] { Clip("bgm_1", 60), Clip("bgm_2", 90) };
        audioCtrl.merge = Clip("merge", 1);
        audioCtrl.appleLevelup = Clip("levelup", 1);
        audioCtrl.reward = Clip("reward", 2);
        audioCtrl.bgmAS = root.AddComponent<AudioSource>();
        audioCtrl.effectsAS = root.AddComponent<AudioSource>();
        audioCtrl.onClickAS = root.AddComponent<AudioSource>();
        audioCtrl.onClickAS.clip = Clip("click", 0.2f);

        GameObject buttonObject = new GameObject("RewardButton");
        buttonObject.transform.SetParent(root.transform);
        Button button = buttonObject.AddComponent<Button>();
        button.onClick.AddListener(() => AdController.GetInstance().rewardAd.showRewardAd());
        buttonObject.AddComponent<ButtonClickInterval>();
        return button;
    }

    // A blank clip of that many seconds.
    static AudioClip Clip(string name, float seconds)
    {
        return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
    }

    static void Main()
    {
        Debug.isDebugBuild = true;
        EcpmDataMgr.instance.rewardJson = TierConfig;
        EcpmDataMgr.instance.instlJson = TierConfig;
        Button button = BuildScene();
        GameMain.GetInstance().GetGameData().playerInfo.token = "player-token-1";
        EventBus.GetInstance().On("--ad-close--", data => Console.WriteLine("--ad-close-- heard: " + data));
        EventBus.GetInstance().On("--notice-is-play--", data => Console.WriteLine("--notice-is-play-- heard"));

        Engine.RunFrame(0f);
        Console.WriteLine("== tap the rewarded ad's button");
        button.OnPointerClick();
        Engine.RunFrame(0.4f);
        Console.WriteLine("== tap again while it cools down (interactable=" + button.interactable + ")");
        button.OnPointerClick();
        for (int frame = 0; frame < 3; frame++)
        {
            Engine.RunFrame(0.4f);
        }
        Console.WriteLine("== after its interval the button is interactable=" + button.interactable);
    }
}
