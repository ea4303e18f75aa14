/*
 * Xunit tests that drive the ad, audio, clock-in and button features through the scene SceneTest
 * builds for each test. They check singleton state, the payloads sent on the EventBus
 * "--ad-close--" event, and the captured console Output. Most tests first run one frame with a
 * zero time step, so startup work such as the first ad loads has happened before the feature is
 * called. Frames with a positive time step move time forward for button cooldowns and for removing
 * temporary audio copies.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One test a job of shared/JOBS.md, through the scene that the example builds.</summary>
public class JobTests : SceneTest
{
    [Fact]
    public void StartInitialisesTheSdkLoadsAdsAndPlaysMusic()
    {
        // A zero-length frame runs the scene's startup without moving time forward, and the three
        // readiness checks below depend on it.
        Engine.RunFrame(0f);

        Assert.Contains("初始化成功！", Output);
        Assert.True(AdController.GetInstance().rewardAd.AdvPlatformIsReady());
        Assert.True(AdController.GetInstance().interAd.AdvPlatformIsReady());
        Assert.True(AudioCtrl.GetInstance().bgmAS.isPlaying);
    }

    [Fact]
    public void RewardedAdShowsWithItsDebugToastAndEmitsAdClose()
    {
        // With the debug flag on, the rewarded show writes the network and ecpm into the toast
        // checked below; SceneTest sets it back to false for every test.
        UnityEngine.Debug.isDebugBuild = true;
        var closes = Listen("--ad-close--");
        Engine.RunFrame(0f);
        // The transaction id is saved before the show so the test can later prove that the reload
        // replaced it.
        string firstTransId = ADManager.GetInstance().trans_uuid;

        AdController.GetInstance().rewardAd.showRewardAd();

        Assert.Equal("CSJ:ecpm=300,level=300", GameCtrl.GetInstance().toastText.text);
        // Assert.Single also proves that one show sends exactly one close event.
        Assert.Equal("{\"ad_platform\":\"topon\",\"sub_ad_platform\":\"CSJ\",\"ecpm\":300.0,\"is_complete\":true,\"adType\":\"reward\"}", Assert.Single(closes));
        Assert.Contains("report_rewardad_show_old_user", Output);
        Assert.Equal("net_YOUR_TOPON_REWARD_SLOT_ID", ADManager.GetInstance().slot_id);
        AdController.GetInstance().rewardAd.loadRewardAd();
        Assert.NotEqual(firstTransId, ADManager.GetInstance().trans_uuid);
    }

    [Fact]
    public void InterstitialShowsWhenReadyElseLoads()
    {
        // A new user switches the report key ending from old_user, as in the rewarded test, to
        // new_user.
        GameMain.GetInstance().GetGameData().playerInfo.is_new_user = 1;
        var closes = Listen("--ad-close--");
        Engine.RunFrame(0f);
        InterAd interAd = AdController.GetInstance().interAd;

        // The first call shows because startup loaded an interstitial, which leaves none ready;
        // the second call, with none ready, loads one instead of showing.
        interAd.ShowInterAd();
        Assert.Equal("{\"adType\":\"instl\",\"is_complete\":true}", Assert.Single(closes));
        Assert.Contains("report_interstitial_dismiss_new_user", Output);
        Assert.False(interAd.AdvPlatformIsReady());

        interAd.ShowInterAd();
        Assert.True(interAd.AdvPlatformIsReady());
    }

    [Fact]
    public void FeedAdShowsAtTheBottomLoadsTheNextAndIsDestroyed()
    {
        var closes = Listen("--ad-close--");
        FlowAd flowAd = AdController.GetInstance().flowAd;
        // The slot id comes from AdUtils, so the expected log lines match the placement that feed
        // ads actually use.
        string slotId = AdUtils.GetAdSlotId(EnumClass.AdType.flow);

        // No frame has run, so nothing is loaded yet: the first call loads, and the call with
        // offset 100 shows.
        flowAd.ShowFlowAd();
        Assert.True(flowAd.AdvPlatformIsReady());
        flowAd.ShowFlowAd(100);

        // The ad is 38% of the screen height. For a 1000 px tall screen, h = 380 and y = 1000 -
        // 380 - 100 + 20 = 540.
        int height = (int)(Screen.height * 0.38f);
        Assert.Contains("ATNativeAd shows " + slotId + " at x=0,y=" + (Screen.height - height - 100 + 20) + ",w=" + Screen.width + ",h=" + height, Output);
        Assert.Equal("{\"adType\":\"flow\"}", Assert.Single(closes));
        Assert.Contains("report_flowad_show", Output);
        // Ready again right after the show means the next feed ad was loaded.
        Assert.True(flowAd.AdvPlatformIsReady());
        flowAd.DestroyFlowAd();
        Assert.Contains("ATNativeAd removes " + slotId, Output);
    }

    [Fact]
    public void FullScreenAdLoadsThenShows()
    {
        var closes = Listen("--ad-close--");
        FullScreenAd fullScreenAd = AdController.GetInstance().fullScreenAd;

        // Nothing is loaded yet, so this first call loads and the second call shows.
        fullScreenAd.ShowFullScreenAd();
        Assert.True(fullScreenAd.AdvPlatformIsReady());
        fullScreenAd.ShowFullScreenAd();

        Assert.Equal("{\"adType\":\"fullvideo\",\"is_complete\":true}", Assert.Single(closes));
        Assert.Contains("full_report_rewardad_show_old_user", Output);
        Assert.False(fullScreenAd.AdvPlatformIsReady());
    }

    [Fact]
    public void TheNextRewardedRequestGoesUpFromTheShownAdsEcpm()
    {
        var closes = Listen("--ad-close--");
        Engine.RunFrame(0f);
        RewardAd rewardAd = AdController.GetInstance().rewardAd;

        // The first show uses the starting tier of Program.TierConfig (ecpm 300). The load after
        // it asks one tier higher, so the second show reports 500.
        rewardAd.showRewardAd();
        rewardAd.loadRewardAd();
        rewardAd.showRewardAd();

        Assert.Contains("\"ecpm\":300.0", closes[0]);
        Assert.Contains("\"ecpm\":500.0", closes[1]);
        // Two rewarded requests (the startup load and the explicit load) and one interstitial
        // request (startup) have been counted.
        Assert.Equal(2, RewardAdEcpmGroupMgr.getInstance().getRequestNum());
        Assert.Equal(1, InterAdEcpmGroupMgr.getInstance().getRequestNum());
    }

    [Fact]
    public void ClockInListsTwentyDistinctNamesFromTheShippedFile()
    {
        ClockInManager manager = ClockInManager.GetInstance();

        manager.InitData();

        // All 20 entries read by InitData are distinct, and each time has the form HH:mm.
        Assert.Equal(20, manager.nameList.Select(n => n.clockInname).Distinct().Count());
        Assert.All(manager.nameList, n => Assert.Matches("^\\d\\d:\\d\\d$", n.clockInTime));
        Assert.DoesNotContain(manager.nameList, n => string.IsNullOrWhiteSpace(n.clockInname));
        manager.AddClockInName(new ClockInName { clockInname = "new" });
        // The count rises from 20 to 21, so the list held exactly the 20 distinct names and the
        // append adds without merging.
        Assert.Equal(21, manager.nameList.Count);
    }

    [Fact]
    public void AudioPlaysMusicClicksAndEffectsOnCopies()
    {
        Engine.RunFrame(0f);
        AudioCtrl audioCtrl = AudioCtrl.GetInstance();
        // The baseline child count matters because the merge and reward effects play on copies
        // added as children of AudioCtrl.
        int children = audioCtrl.transform.childCount;

        audioCtrl.PlayClickAudio();
        audioCtrl.PlayMergeAudio();
        audioCtrl.PlayRewardAudio();

        Assert.Contains(audioCtrl.bgmAS.clip, audioCtrl.bgmArray);
        Assert.True(audioCtrl.onClickAS.isPlaying);
        // Two copies were added, one per effect. The click plays on onClickAS itself, and
        // effectsAS never gets a clip.
        Assert.Equal(children + 2, audioCtrl.transform.childCount);
        AudioSource mergeCopy = audioCtrl.transform.GetChild(children).GetComponent<AudioSource>();
        Assert.Same(audioCtrl.merge, mergeCopy.clip);
        Assert.True(mergeCopy.isPlaying);
        Assert.Null(audioCtrl.effectsAS.clip);

        // After 2 s the copies have been removed, so the child count is back to the baseline.
        Engine.RunFrame(2f);
        Assert.Equal(children, audioCtrl.transform.childCount);
    }

    [Fact]
    public void ButtonCoolsDownForItsIntervalAndNoticesOnce()
    {
        Engine.RunFrame(0f);
        var notices = Listen("--notice-is-play--");

        // The first click disables the button. The second click comes while it is disabled and is
        // ignored, so only one click sound and one notice appear.
        button.OnPointerClick();
        Assert.False(button.interactable);
        Engine.RunFrame(0.5f);
        Assert.True(GameMain.GetInstance().noticeIsPlay);
        button.OnPointerClick();
        Engine.RunFrame(0.4f);
        // The button is still disabled at 0.9 s in total and enabled again at 1.1 s, so the
        // interval lies between the two.
        Assert.False(button.interactable);
        Engine.RunFrame(0.2f);

        Assert.True(button.interactable);
        Assert.Single(notices);
        // Splitting on the log text and subtracting one counts how many times the click sound
        // played.
        Assert.Equal(1, Output.Split("AudioSource plays click").Length - 1);
    }
}
