/*
 * Receives interstitial ad callbacks from the AnyThink SDK, passes load results and shown prices
 * to AdController's interstitial loader, and sends analytics logs. Click, close and show each log
 * one general event, then a new-user or old-user variant. Close also emits the --ad-close-- event
 * on EventBus so the game can react to the ad ending. The video and failure callbacks only write
 * to the debug log.
 */
using AnyThinkAds.Api;
using UnityEngine;

class InterstitialCallback : ATInterstitialAdListener
{
    public void onInterstitialAdClick(string placementId, ATCallbackInfo callbackInfo)
    {
        Debug.Log("Developer callback onInterstitialAdClick :" + placementId);
        // The sub-platform name comes from mapping the callback's network_firm_id through
        // AdController.
        MySentManager.GetInstance().reportAppLog("report_interstitial_click", AdController.GetInstance().GetAdvPlatform(callbackInfo.network_firm_id).ToString(), "inter", ADManager.GetInstance().adSlot.inter_slot_id, "InsterAd");
        // An is_new_user value of 1 picks the new-user event; any other value, including 0, counts
        // as an old user.
        if (GameMain.GetInstance().GetGameData().playerInfo.is_new_user == 1)
        {
            MySentManager.GetInstance().reportAppLog("report_interstitial_click_new_user", AdController.GetInstance().GetAdvPlatform(callbackInfo.network_firm_id).ToString(), "inter", ADManager.GetInstance().adSlot.inter_slot_id, "InsterAd");
        }
        else
        {
            MySentManager.GetInstance().reportAppLog("report_interstitial_click_old_user", AdController.GetInstance().GetAdvPlatform(callbackInfo.network_firm_id).ToString(), "inter", ADManager.GetInstance().adSlot.inter_slot_id, "InsterAd");
        }
    }

    public void onInterstitialAdClose(string placementId, ATCallbackInfo callbackInfo)
    {
        Debug.Log("Developer callback onInterstitialAdClose :" + placementId);
        // The payload marks the ad as the instl type and complete, letting --ad-close-- listeners
        // tell it apart from reward ads, which use the same event name.
        JSONObject jsonObject = new JSONObject();
        jsonObject.AddField("adType", EnumClass.AdType.instl.ToString());
        jsonObject.AddField("is_complete", true);
        EventBus.GetInstance().Emit("--ad-close--", jsonObject);
        MySentManager.GetInstance().reportAppLog("report_interstitial_dismiss", AdController.GetInstance().GetAdvPlatform(callbackInfo.network_firm_id).ToString(), "inter", ADManager.GetInstance().adSlot.inter_slot_id, "InsterAd");
        if (GameMain.GetInstance().GetGameData().playerInfo.is_new_user == 1)
        {
            MySentManager.GetInstance().reportAppLog("report_interstitial_dismiss_new_user", AdController.GetInstance().GetAdvPlatform(callbackInfo.network_firm_id).ToString(), "inter", ADManager.GetInstance().adSlot.inter_slot_id, "InsterAd");
        }
        else
        {
            MySentManager.GetInstance().reportAppLog("report_interstitial_dismiss_old_user", AdController.GetInstance().GetAdvPlatform(callbackInfo.network_firm_id).ToString(), "inter", ADManager.GetInstance().adSlot.inter_slot_id, "InsterAd");
        }
    }

    public void onInterstitialAdEndPlayingVideo(string placementId, ATCallbackInfo callbackInfo)
    {
        Debug.Log("Developer callback onInterstitialAdEndPlayingVideo :" + placementId);
    }

    /// <summary>
    /// Play and show failures only log; they do not clear the load flag or emit any event.
    /// </summary>
    public void onInterstitialAdFailedToPlayVideo(string placementId, string code, string message)
    {
        Debug.Log("Developer callback onInterstitialAdFailedToPlayVideo :" + placementId + "--code:" + code + "--msg:" + message);
    }

    public void onInterstitialAdLoad(string placementId)
    {
        Debug.Log("Developer callback onInterstitialAdLoad :" + placementId);
        // Marks the interstitial loader ready; the fail callback below clears the same flag.
        AdController.GetInstance().interAd.setLoadSuccess(true);
        // The load callback carries no callbackInfo, so the platform is the fixed string topon
        // rather than a mapped network.
        MySentManager.GetInstance().reportAppLog("report_interstitial_loaded", "topon", "inter", ADManager.GetInstance().adSlot.inter_slot_id, "InsterAd");
    }

    public void onInterstitialAdLoadFail(string placementId, string code, string message)
    {
        Debug.Log("Developer callback onInterstitialAdLoadFail :" + placementId + "--code:" + code + "--msg:" + message);
        AdController.GetInstance().interAd.setLoadSuccess(false);
    }

    public void onInterstitialAdShow(string placementId, ATCallbackInfo callbackInfo)
    {
        Debug.Log("Developer callback onInterstitialAdShow :" + placementId);

        // Records the price of the ad actually shown as the last real ecpm, converted from the
        // SDK's value to float.
        AdController.GetInstance().interAd.setLastRealEcpm((float)callbackInfo.adsource_price);

        MySentManager.GetInstance().reportAppLog("report_interstitial_show", AdController.GetInstance().GetAdvPlatform(callbackInfo.network_firm_id).ToString(), "inter", ADManager.GetInstance().adSlot.inter_slot_id, "InsterAd");

        if (GameMain.GetInstance().GetGameData().playerInfo.is_new_user == 1)
        {
            MySentManager.GetInstance().reportAppLog("report_interstitial_show_new_user", AdController.GetInstance().GetAdvPlatform(callbackInfo.network_firm_id).ToString(), "inter", ADManager.GetInstance().adSlot.inter_slot_id, "InsterAd");
        }
        else
        {
            MySentManager.GetInstance().reportAppLog("report_interstitial_show_old_user", AdController.GetInstance().GetAdvPlatform(callbackInfo.network_firm_id).ToString(), "inter", ADManager.GetInstance().adSlot.inter_slot_id, "InsterAd");
        }

        Debug.Log("广告展示成功：当前广告平台：" + callbackInfo.sub_channel + "当前ecpm：" + callbackInfo.adsource_price);
    }

    public void onInterstitialAdStartPlayingVideo(string placementId, ATCallbackInfo callbackInfo)
    {
        Debug.Log("Developer callback onInterstitialAdStartPlayingVideo :" + placementId);
    }

    public void onInterstitialAdFailedToShow(string placementId)
    {
        Debug.Log("Developer callback onInterstitialAdFailedToShow :" + placementId);
    }
}
