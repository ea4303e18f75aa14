/*
 * Tests of the ecpm tier rules of RewardAdEcpmGroupMgr, each built from a JSON config given here.
 * They also cover rewarded ad error paths, clock-in time formatting, audio edge cases and
 * resetting the button. Manager puts the config on EcpmDataMgr.instance before it creates a new
 * manager, so each test works from its own JSON. A null config tests the defaults. Tier queries
 * return a tier's ecpm value, or -1 when no tier applies.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests : SceneTest
{
    // Level 1: tiers 500..100, start at the 2nd, up 1 tier for up to 1 request today and 2 for up to
    // 3, down 1, up 1 every 60 s. Level 2: tiers 800..400, start index 9, down 2.
    const string RulesConfig = "{\"levels\":[{\"level\":[500,300,200,100]},{\"level\":[800,600,400]}],\"start_ecpm\":[2,9],"
        + "\"up_layers\":[{\"up_layer\":[{\"layer\":[1,1]},{\"layer\":[3,2]}]}],\"down_layer\":[1,2],\"step_times\":[{\"step_time\":[60,1]}]}";

    /// <summary>
    /// The config is set first, and only then is a new manager created, so it works from this JSON
    /// and not from Program.TierConfig, which SceneTest installed.
    /// </summary>
    static RewardAdEcpmGroupMgr Manager(string config)
    {
        EcpmDataMgr.instance.rewardJson = config;
        return new RewardAdEcpmGroupMgr();
    }

    [Fact]
    public void StartTierByLevelAndStartIndexCappedAtTheConfig()
    {
        RewardAdEcpmGroupMgr manager = Manager(RulesConfig);

        // Level 1 starts at index 2, the second tier, which is 300. Level 2's start index 9 is
        // capped to its last tier, 400. Level 7 has no entry and gives the same 400 as level 2.
        Assert.Equal(300, manager.getStartEcpmGroupName(0));
        Assert.Equal(400, manager.getStartEcpmGroupName(2));
        Assert.Equal(400, manager.getStartEcpmGroupName(7));
    }

    [Fact]
    public void UpJumpGrowsWithTodaysRequestCount()
    {
        RewardAdEcpmGroupMgr manager = Manager(RulesConfig);

        // After one request the jump is one tier, from 200 to 300. After two requests (at most 3)
        // it is two tiers, from 200 to 500. After four requests the jump stays 2, the last rule.
        manager.updateRequestNum();
        Assert.Equal(300, manager.nextUpEcpmGroupName(1, 200));
        manager.updateRequestNum();
        Assert.Equal(500, manager.nextUpEcpmGroupName(1, 200));
        manager.updateRequestNum();
        manager.updateRequestNum();
        Assert.Equal(2, manager.upLayerNum(1));
    }

    [Fact]
    public void DownJumpByLevelAndItsDefaultWithoutConfig()
    {
        RewardAdEcpmGroupMgr manager = Manager(RulesConfig);

        // Level 1 goes down one tier, from 300 to 200. Level 2 goes down two, from 800 to 400;
        // from 600, two tiers down would pass the end, so it stops at the lowest tier, 400.
        Assert.Equal(200, manager.nextDownEcpmGroupName(1, 300));
        Assert.Equal(400, manager.nextDownEcpmGroupName(2, 800));
        Assert.Equal(400, manager.nextDownEcpmGroupName(2, 600));
        // With no config the down jump falls back to 1.
        Assert.Equal(1, Manager(null).downLayerNum(1));
    }

    [Fact]
    public void TimeStepOnlyAfterItsInterval()
    {
        RewardAdEcpmGroupMgr manager = Manager(RulesConfig);
        long now = Constant.GetTimeStamp(true);

        // Level 1 steps up once per 60 s. Thirty seconds gives no step (-1). Sixty-one seconds
        // moves 200 up to 300, and 500, the top tier, stays 500.
        Assert.Equal(-1, manager.nextEcpmGroupNameForTime(1, now - 30, 200));
        Assert.Equal(300, manager.nextEcpmGroupNameForTime(1, now - 61, 200));
        Assert.Equal(500, manager.nextEcpmGroupNameForTime(1, now - 61, 500));
    }

    [Fact]
    public void RealEcpmIndexEqualBetweenAboveAndBelowTheTiers()
    {
        RewardAdEcpmGroupMgr manager = Manager(RulesConfig);
        manager.getData();

        // An exact match gives its own index. A value of 250 lies between 300 and 200 and gets the
        // index of the tier above it. A value above the top tier gives -1, and one below the
        // bottom gives the last index, 3.
        Assert.Equal(1, manager.getRealEcpmIndexForLevel(1, 300));
        Assert.Equal(1, manager.getRealEcpmIndexForLevel(1, 250));
        Assert.Equal(-1, manager.getRealEcpmIndexForLevel(1, 900));
        Assert.Equal(3, manager.getRealEcpmIndexForLevel(1, 10));
    }

    [Fact]
    public void ANewDayResetsEveryTypesCounters()
    {
        RewardAdEcpmGroupMgr manager = Manager(RulesConfig);
        // Setting both day keys to one day earlier makes checkDiffDate see a new day.
        string yesterday = (Constant.GetTimeStamp(true) - 86400) + "";
        PlayerPrefs.SetString("diff_day_key", yesterday);
        PlayerPrefs.SetString("diff_day_key_reward", yesterday);
        manager.updateRequestNum();
        InterAdEcpmGroupMgr.getInstance().updateRequestNum();

        manager.checkDiffDate();

        // The rewarded reset also clears the interstitial counter. isFirstForDay answers true only
        // once.
        Assert.Equal(0, manager.getRequestNum());
        Assert.Equal(0, InterAdEcpmGroupMgr.getInstance().getRequestNum());
        Assert.True(manager.isFirstForDay());
        Assert.False(manager.isFirstForDay());
    }

    [Fact]
    public void NoConfigGivesNoTier()
    {
        RewardAdEcpmGroupMgr manager = Manager(null);

        Assert.Equal(-1, manager.getStartEcpmGroupName(1));
        Assert.Equal(-1, manager.nextUpEcpmGroupName(1, 300));
        Assert.Equal(-1, manager.nextEcpmGroupNameForTime(1, 0, 300));
    }

    [Fact]
    public void LocalParamsTakeTheStartDownTimeAndUpTiersInTurn()
    {
        // Up two tiers after up to 100 requests; a time step of one tier with a 0 s interval.
        // Traced: the first request gives the start tier, 300. A failed load goes down one to 200.
        // A successful load steps up on time to 300. A last real ecpm of 200 jumps two tiers to
        // 500. Each call counts as one request, so the total is four.
        RewardAdEcpmGroupMgr manager = Manager("{\"levels\":[{\"level\":[500,300,200,100]}],\"start_ecpm\":[2],"
            + "\"up_layers\":[{\"up_layer\":[{\"layer\":[100,2]}]}],\"down_layer\":[1],\"step_times\":[{\"step_time\":[0,1]}]}");
        RewardAd rewardAd = new RewardAd();

        Assert.Equal("300", rewardAd.getLocalParams(manager)["ecpm_group"]);
        rewardAd.setLoadSuccess(false);
        Assert.Equal("200", rewardAd.getLocalParams(manager)["ecpm_group"]);
        rewardAd.setLoadSuccess(true);
        Assert.Equal("300", rewardAd.getLocalParams(manager)["ecpm_group"]);
        rewardAd.setLastRealEcpm(200);
        Assert.Equal("500", rewardAd.getLocalParams(manager)["ecpm_group"]);
        Assert.Equal(4, manager.getRequestNum());
    }

    [Fact]
    public void RewardedWithNoneReadyToastsLoadsAndFails()
    {
        bool failed = false;
        RewardAd rewardAd = AdController.GetInstance().rewardAd;

        // No frame has run, so nothing is loaded. The show calls the failure callback, shows the
        // loading toast and starts a load, which leaves an ad ready.
        rewardAd.showRewardAd(null, message => failed = true);

        Assert.True(failed);
        Assert.Equal("加载视频中", GameCtrl.GetInstance().toastText.text);
        Assert.True(rewardAd.AdvPlatformIsReady());
    }

    [Fact]
    public void RewardedLoadFailOnAnEmptyPlacementIsReportedAndGoesDownATier()
    {
        // An empty placement makes the startup load fail, which is reported as uncomplete.
        ADManager.GetInstance().adSlot.reward_slot_id = "";
        Engine.RunFrame(0f);
        Assert.Contains("report_rewardad_uncomplete_old_user", Output);

        ADManager.GetInstance().adSlot.reward_slot_id = "reward_slot";
        RewardAd rewardAd = AdController.GetInstance().rewardAd;
        rewardAd.loadRewardAd();

        // That failure moved the next request down from the starting 300 to 200.
        Assert.Equal(200, rewardAd.checkAdStatus().adsource_price);
    }

    [Fact]
    public void ClockInTimeByHourOfDay()
    {
        ClockInManager manager = ClockInManager.GetInstance();

        // Hours 3 and 5 both give exactly 05:00. Later hours give a random time, so the test
        // repeats 20 times: hour 7 gives hour 5 or 6 with minutes up to 15, and hour 14 gives
        // hours 5 to 10 with minutes up to 5.
        Assert.Equal("05:00", manager.GetCurDayTime(3, 20));
        Assert.Equal("05:00", manager.GetCurDayTime(5, 40));
        for (int i = 0; i < 20; i++)
        {
            string[] inWindow = manager.GetCurDayTime(7, 15).Split(':');
            Assert.InRange(int.Parse(inWindow[0]), 5, 6);
            Assert.InRange(int.Parse(inWindow[1]), 0, 15);
            string[] afterWindow = manager.GetCurDayTime(14, 5).Split(':');
            Assert.InRange(int.Parse(afterWindow[0]), 5, 10);
            Assert.InRange(int.Parse(afterWindow[1]), 0, 5);
        }
    }

    [Fact]
    public void ClockInLastDayAndStageDate()
    {
        ClockInManager manager = ClockInManager.GetInstance();
        DateTime today = DateTime.Now;

        // The date has the form start~end in MM/dd. It is the last day only when the end equals
        // today.
        manager.clockInData = new ClockInData { date = "01/01~" + today.ToString("MM/dd") };
        Assert.True(manager.IsLastDay());
        manager.clockInData.date = "01/01~" + today.AddDays(-1).ToString("MM/dd");
        Assert.False(manager.IsLastDay());
        // Both month and day are written with two digits, so month 3 gives 03/ followed by the
        // day.
        Assert.Equal("03/" + today.Day.ToString("D2"), manager.GetCurStageTime(3, today.Day));
        Assert.Equal("11/" + today.Day.ToString("D2"), manager.GetCurStageTime(11, today.Day));
    }

    [Fact]
    public void AudioSkipsAMissingClipAndLeavesPlayingMusic()
    {
        Engine.RunFrame(0f);
        AudioCtrl audioCtrl = AudioCtrl.GetInstance();
        AudioClip playing = audioCtrl.bgmAS.clip;
        int children = audioCtrl.transform.childCount;

        // The win sound adds no copy. Swapping in a music list without the current clip leaves the
        // music that is already playing untouched.
        audioCtrl.PlayWinAudio();
        audioCtrl.bgmArray = new[] { AudioClip.Create("other", 44100, 1, 44100, false) };
        audioCtrl.PlayBGMAudio();

        Assert.Equal(children, audioCtrl.transform.childCount);
        Assert.Same(playing, audioCtrl.bgmAS.clip);
    }

    [Fact]
    public void DisablingTheButtonMidIntervalResetsIt()
    {
        Engine.RunFrame(0f);
        button.OnPointerClick();

        // Deactivating the button in the middle of its interval makes it interactable at once.
        // After it is activated again, the next click plays, so two clicks are counted.
        button.gameObject.SetActive(false);
        Assert.True(button.interactable);
        button.gameObject.SetActive(true);
        Engine.RunFrame(0.1f);

        Assert.True(button.interactable);
        button.OnPointerClick();
        Assert.Equal(2, Output.Split("AudioSource plays click").Length - 1);
    }
}
