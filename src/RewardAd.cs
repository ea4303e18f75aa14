/*
 * Loads and shows rewarded video ads through the AnyThink SDK for the reward slot, and turns its
 * callbacks into game events and analytics logs. loadRewardAd registers a private listener once,
 * then sets custom data, channel and user info before each request. showRewardAd shows a ready ad,
 * or starts a load and reports failure to the caller. The reward reaches the game only through the
 * --ad-close-- event that the listener emits from onReward, not through showRewardAd's callbacks.
 * Load results and the shown price are written back to AdController's reward loader.
 */
using AnyThinkAds.Api;
using System.Collections.Generic;
using UnityEngine;

public class RewardAd : AdLoaderBase, IPlatformFeed
{
    /// <summary>
    /// Created and registered with the SDK on the first load only; later loads reuse it.
    /// </summary>
    ATCallbackListener callbackListener;

    // 广告加载状态
    public ATCallbackInfo checkAdStatus()
    {
        ATCallbackInfo callbackInfo = null;

        // Asks the SDK for the reward slot's status as a JSON string.
        string statusResult = ATRewardedVideo.Instance.checkAdStatus(AdUtils.GetAdSlotId(EnumClass.AdType.reward));
        JSONObject Result = new JSONObject(statusResult);

        if (Result.HasField("adInfo"))
        {
            // adInfo holds an object written as an escaped string. Removing the quote before the
            // opening brace, the quote after the closing brace and every backslash turns it back
            // into plain object text for ATCallbackInfo to parse.
            string replacedResultStatus = Result["adInfo"].ToString().Replace("\"{", "{").Replace("}\"", "}").Replace("\\","");
            callbackInfo = new ATCallbackInfo(replacedResultStatus);
        }

        // Null when the status has no adInfo field.
        return callbackInfo;
    }

    public bool IsLoading()
    {
        bool isLoading = false;

        string statusResult = ATRewardedVideo.Instance.checkAdStatus(AdUtils.GetAdSlotId(EnumClass.AdType.reward));
        JSONObject Result = new JSONObject(statusResult);
        Debug.Log(Result);
        if (Result.HasField("isLoading"))
        {
            // Only the exact text true sets the result; a missing field or any other value leaves
            // false.
            string isLoadingText = Result["isLoading"].ToString();
            if (isLoadingText == "true")
            {
                isLoading = true;
            }
        }

        return isLoading;
    }

    //广告是否准备好
    public bool AdvPlatformIsReady()
    {
        if (ATRewardedVideo.Instance.hasAdReady(AdUtils.GetAdSlotId(EnumClass.AdType.reward)))
        {
            return true;
        }
        return false;
    }


    /// <summary>
    /// Always Topon here; the network of a shown ad is read from callback info instead.
    /// </summary>
    public EnumClass.AdvPlatform GetAdvPlatform()
    {
        return EnumClass.AdvPlatform.Topon;
    }

    protected override string getAdType()
    {
        return EnumClass.AdType.reward.ToString();
    }

    public void loadRewardAd()
    {
        if (callbackListener == null)
        {
            callbackListener = new ATCallbackListener();
            Debug.Log("Developer init video....placementId:" + AdUtils.GetAdSlotId(EnumClass.AdType.reward));
            ATRewardedVideo.Instance.setListener(callbackListener);
        }

        // Custom data for the placement comes from the base class's getLocalParams applied to the
        // reward ecpm group manager.
        ATSDKAPI.setCustomDataForPlacementID(getLocalParams(RewardAdEcpmGroupMgr.getInstance()), AdUtils.GetAdSlotId(EnumClass.AdType.reward));
        // The SDK channel is derived from the player's group through Constant.GetGroup.
        ATSDKAPI.setChannel(Constant.GetGroup(GameMain.GetInstance().GetGameData().playerInfo.group));
        Dictionary<string, string> mapInfo = new Dictionary<string, string>();
        // 用户ID
        mapInfo.Add("UserId", GameMain.GetInstance().GetGameData().playerInfo.token);
        // A new transaction id is stored on ADManager before the next line reads it, so each load
        // request sends a fresh id as UserExtraData.
        ADManager.GetInstance().SetTransUUID(Constant.GetTransId());
        // 附带信息
        mapInfo.Add("UserExtraData", ADManager.GetInstance().trans_uuid);
        // Loading is asynchronous; the result arrives in onRewardedVideoAdLoaded or
        // onRewardedVideoAdLoadFail.
        ATRewardedVideo.Instance.loadVideoAd(AdUtils.GetAdSlotId(EnumClass.AdType.reward), mapInfo);
        MySentManager.GetInstance().reportAppLog("report_rewardad_start_request", "topon", "rewardecpm", ADManager.GetInstance().adSlot.reward_slot_id, "RewardAd");

    }



    public void showRewardAd(System.Action<JSONObject> cbComplete = null, System.Action<string> cbFail = null)
    {
        if (AdvPlatformIsReady())
        {
            Debug.Log("Developer show video....");
            // Ad info is read after the ready check and used both for the debug toast and for the
            // slot id recorded before showing.
            ATCallbackInfo adInfo = checkAdStatus();
            if (MySentManager.GetInstance().IsDebug())
            {
                if (adInfo != null)
                {
                    string msg = AdController.GetInstance().GetAdvPlatform(adInfo.network_firm_id) + ":ecpm=" + adInfo.adsource_price + ",level=" + adInfo.segment_id;
                    GameCtrl.GetInstance().OpenToastUI(msg, "");
                    Debug.Log(msg);
                }

            }
            // An ad that expired after the ready check has no ad info: the caller gets cbFail(null).
            if (adInfo == null)
            {
                cbFail?.Invoke(null);
                return;
            }
            // The network's own placement id is saved on ADManager before showAd is called, so it
            // is set before any callback from this show.
            ADManager.GetInstance().SetSlotId(adInfo.network_placement_id);
            ATRewardedVideo.Instance.showAd(AdUtils.GetAdSlotId(EnumClass.AdType.reward));
        }
        else
        {
            // When nothing is ready, cbFail always gets null; the toast says whether a load was
            // already running or has just been started.
            if (IsLoading())
            {
                GameCtrl.GetInstance().OpenToastUI("视频正在加载中", "");
                cbFail?.Invoke(null);
            }
            else
            {
                GameCtrl.GetInstance().OpenToastUI("加载视频中", "");
                loadRewardAd();
                cbFail?.Invoke(null);
            }
        }
    }

    private class ATCallbackListener : ATRewardedVideoListener
    {
        /* -- Developer callback Function List -- */

        public void onRewardedVideoAdLoaded(string placementId)
        {
            Debug.Log("Developer onRewardedVideoAdLoaded------");
            // Sets the reward loader's ready flag; the failure callback below clears it.
            AdController.GetInstance().rewardAd.setLoadSuccess(true);
            MySentManager.GetInstance().reportAppLog("report_rewardad_loaded", "topon", "rewardecpm", ADManager.GetInstance().adSlot.reward_slot_id, "RewardAd");
        }
        /**
        * 视频加载失败回调
        * @param placementId 　广告位ID
        * @param code          错误码
        * @param message       错误信息
        */
        public void onRewardedVideoAdLoadFail(string placementId, string code, string message)
        {
            Debug.Log("Developer onRewardedVideoAdLoadFail------:code" + code + "--message:" + message);
            AdController.GetInstance().rewardAd.setLoadSuccess(false);
            // A load failure is reported as uncomplete, along with a new-user or old-user variant
            // chosen by whether is_new_user equals 1.
            MySentManager.GetInstance().reportAppLog("report_rewardad_uncomplete", "topon", "rewardecpm", ADManager.GetInstance().adSlot.reward_slot_id, "RewardAd");
            if (GameMain.GetInstance().GetGameData().playerInfo.is_new_user == 1)
            {
                MySentManager.GetInstance().reportAppLog("report_rewardad_uncomplete_new_user", "topon", "rewardecpm", ADManager.GetInstance().adSlot.reward_slot_id, "RewardAd");
            }
            else
            {
                MySentManager.GetInstance().reportAppLog("report_rewardad_uncomplete_old_user", "topon", "rewardecpm", ADManager.GetInstance().adSlot.reward_slot_id, "RewardAd");
            }

        }
        /**
        * 视频开始播放回调
        * @param placementId 　广告位ID
        * @param callbackInfo  回调信息
        */
        public void onRewardedVideoAdPlayStart(string placementId, ATCallbackInfo callbackInfo)
        {
            // Keeps the price of the ad that actually started playing as the last real ecpm.
            AdController.GetInstance().rewardAd.setLastRealEcpm((float)callbackInfo.adsource_price);
            Debug.Log("Developer onRewardedVideoAdPlayStart------");
            MySentManager.GetInstance().reportAppLog("report_rewardad_show", AdController.GetInstance().GetAdvPlatform(callbackInfo.network_firm_id).ToString(), "rewardecpm", ADManager.GetInstance().adSlot.reward_slot_id, "RewardAd");
            if (GameMain.GetInstance().GetGameData().playerInfo.is_new_user == 1)
            {
                MySentManager.GetInstance().reportAppLog("report_rewardad_show_new_user", AdController.GetInstance().GetAdvPlatform(callbackInfo.network_firm_id).ToString(), "rewardecpm", ADManager.GetInstance().adSlot.reward_slot_id, "RewardAd");
            }
            else
            {
                MySentManager.GetInstance().reportAppLog("report_rewardad_show_old_user", AdController.GetInstance().GetAdvPlatform(callbackInfo.network_firm_id).ToString(), "rewardecpm", ADManager.GetInstance().adSlot.reward_slot_id, "RewardAd");
            }
        }
        /**
        * 视频播放完成回调(未获取完成奖励信息)
        * @param placementId 　广告位ID
        * @param callbackInfo  回调信息
        */
        public void onRewardedVideoAdPlayEnd(string placementId, ATCallbackInfo callbackInfo)
        {
            Debug.Log("Developer onRewardedVideoAdPlayEnd------");
            // Completion is logged here but no reward is granted; that happens only in onReward.
            MySentManager.GetInstance().reportAppLog("report_rewardad_complete", "topon", "rewardecpm", ADManager.GetInstance().adSlot.reward_slot_id, "RewardAd");
            if (GameMain.GetInstance().GetGameData().playerInfo.is_new_user == 1)
            {
                MySentManager.GetInstance().reportAppLog("report_rewardad_complete_new_user", "topon", "rewardecpm", ADManager.GetInstance().adSlot.reward_slot_id, "RewardAd");
            }
            else
            {
                MySentManager.GetInstance().reportAppLog("report_rewardad_complete_old_user", "topon", "rewardecpm", ADManager.GetInstance().adSlot.reward_slot_id, "RewardAd");
            }
        }
        /**
        * 视频播放失败回调
        * @param placementId 　广告位ID
        * @param code          错误码
        * @param message       错误信息
        */
        public void onRewardedVideoAdPlayFail(string placementId, string code, string message)
        {
            Debug.Log("Developer onRewardedVideoAdPlayFail------code:" + code + "---message:" + message);
        }
        /**
         * 视频播放关闭回调
         * @param placementId 　广告位ID
         * @param isReward       是否发放激励
         * @param callbackInfo  回调信息
         */
        public void onRewardedVideoAdPlayClosed(string placementId, bool isReward, ATCallbackInfo callbackInfo)
        {
            // Closing only logs, so a close without onReward sends no --ad-close-- event from this
            // listener.
            Debug.Log("Developer onRewardedVideoAdPlayClosed------isReward:" + isReward);
        }

        /**
        * 视频播放点击回调
        * @param placementId 　广告位ID
        * @param callbackInfo  回调信息
        */
        public void onRewardedVideoAdPlayClicked(string placementId, ATCallbackInfo callbackInfo)
        {
            Debug.Log("Developer onRewardVideoAdPlayClicked------");
            MySentManager.GetInstance().reportAppLog("report_rewardad_click", AdController.GetInstance().GetAdvPlatform(callbackInfo.network_firm_id).ToString(), "rewardecpm", ADManager.GetInstance().adSlot.reward_slot_id, "RewardAd");
        }

        /**
         * 视频获取完成奖励信息回调
         * @param placementId 　广告位ID
         * @param callbackInfo  回调信息
         */
        public void onReward(string placementId, ATCallbackInfo callbackInfo)
        {
            Debug.Log("Developer onReward------");
            // The payload carries the platform, the mapped sub-platform, the price as a float,
            // is_complete true and the reward type, so --ad-close-- listeners can tell it from the
            // interstitial close, which sends no price.
            JSONObject jsonObject = new JSONObject();
            jsonObject.AddField("ad_platform", "topon");
            jsonObject.AddField("sub_ad_platform", AdController.GetInstance().GetAdvPlatform(callbackInfo.network_firm_id).ToString());
            jsonObject.AddField("ecpm", (float)callbackInfo.adsource_price);
            jsonObject.AddField("is_complete", true);
            jsonObject.AddField("adType", EnumClass.AdType.reward.ToString());
            Debug.Log(jsonObject);
            EventBus.GetInstance().Emit("--ad-close--", jsonObject);
        }

    }
}
