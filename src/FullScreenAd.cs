/*
 * Wraps the Topon full-screen video slot for the fullvideo ad type. LoadFullScreenAd registers one
 * FullVideoCallBack on first use and requests an ad only when none is cached. ShowFullScreenAd
 * plays a cached ad or, failing that, just starts a load. FullVideoCallBack logs every SDK event
 * and reports load, show, click and close through MySentManager. Show and close reports are split
 * into new-user and old-user events, and a close also emits "--ad-close--" on the EventBus.
 */
using AnyThinkAds.Api;
using System.Collections.Generic;
using UnityEngine;
public class FullScreenAd : IPlatformFeed
{
    /// <summary>
    /// Created lazily on the first load and kept for the instance's life, so the listener is
    /// registered once.
    /// </summary>
    private FullVideoCallBack callback;

    public bool AdvPlatformIsReady()
    {
        return ATFullVideoAd.Instance.hasInterstitialAdReady(AdUtils.GetAdSlotId(EnumClass.AdType.fullvideo));
    }

    public EnumClass.AdvPlatform GetAdvPlatform()
    {
        return EnumClass.AdvPlatform.Topon;
    }

    public void LoadFullScreenAd()
    {
        // Returns early when an ad is cached, so a cached ad is not replaced by a new request.
        if (AdvPlatformIsReady())
        {
            return;
        }
        if (callback == null)
        {
            callback = new FullVideoCallBack();
            ATFullVideoAd.Instance.setListener(callback);
        }
        Dictionary<string, object> serverExtra = new Dictionary<string, object>();
        // UseRewardedVideoAsInterstitial is sent as "0" in the load extras.
        serverExtra.Add("UseRewardedVideoAsInterstitial", "0");//设置广告主广告的选项
        ATFullVideoAd.Instance.loadFullVideoAd(AdUtils.GetAdSlotId(EnumClass.AdType.fullvideo), serverExtra); //重新广告加载插屏
        MySentManager.GetInstance().reportAppLog("full_report_rewardad_start_request", "topon", "full_video", ADManager.GetInstance().adSlot.full_slot_id, "FullScreenAd");

    }

    public void ShowFullScreenAd()
    {
        if (AdvPlatformIsReady())
        {
            Debug.Log("显示插屏,预加载插屏");
            ATFullVideoAd.Instance.showFullVideoAd(AdUtils.GetAdSlotId(EnumClass.AdType.fullvideo));
        }
        else
        {
            Debug.Log("没有插屏，加载插屏");
            // No ad plays on this call; a later ShowFullScreenAd shows it once loading finishes.
            LoadFullScreenAd();
        }
    }
}

class FullVideoCallBack : ATInterstitialAdListener
{
    public void onInterstitialAdClick(string placementId, ATCallbackInfo callbackInfo)
    {
        Debug.Log("Developer callback onFullVideoAdClick :" + placementId);

        // network_firm_id is mapped to a platform name, so the report names the network that
        // served the ad.
        MySentManager.GetInstance().reportAppLog("full_report_rewardad_click", AdController.GetInstance().GetAdvPlatform(callbackInfo.network_firm_id).ToString(), "full_video", ADManager.GetInstance().adSlot.full_slot_id, "FullScreenAd");

    }
    public void onInterstitialAdClose(string placementId, ATCallbackInfo callbackInfo)
    {
        Debug.Log("Developer callback onFullVideoAdClose :" + placementId);
        JSONObject data = new JSONObject();
        data.AddField("adType", EnumClass.AdType.fullvideo.ToString());
        // is_complete is set to true on every close, whatever the playback state was.
        data.AddField("is_complete", true);
        EventBus.GetInstance().Emit("--ad-close--", data);
        MySentManager.GetInstance().reportAppLog("full_report_rewardad_complete", AdController.GetInstance().GetAdvPlatform(callbackInfo.network_firm_id).ToString(), "full_video", ADManager.GetInstance().adSlot.full_slot_id, "FullScreenAd");

        // is_new_user == 1 selects the new-user event; any other value, including 0, is reported
        // as an old user.
        if (GameMain.GetInstance().GetGameData().playerInfo.is_new_user == 1)
        {
            MySentManager.GetInstance().reportAppLog("full_report_rewardad_complete_new_user", AdController.GetInstance().GetAdvPlatform(callbackInfo.network_firm_id).ToString(), "full_video", ADManager.GetInstance().adSlot.full_slot_id, "FullScreenAd");
        }
        else
        {
            MySentManager.GetInstance().reportAppLog("full_report_rewardad_complete_old_user", AdController.GetInstance().GetAdvPlatform(callbackInfo.network_firm_id).ToString(), "full_video", ADManager.GetInstance().adSlot.full_slot_id, "FullScreenAd");
        }

    }
    public void onInterstitialAdEndPlayingVideo(string placementId, ATCallbackInfo callbackInfo)
    {
        Debug.Log("Developer callback onFullVideoAdEndPlayingVideo :" + placementId);

    }
    public void onInterstitialAdFailedToPlayVideo(string placementId, string code, string message)
    {
        Debug.Log("Developer callback onFullVideoAdFailedToPlayVideo :" + placementId + "--code:" + code + "--msg:" + message);

    }
    public void onInterstitialAdLoad(string placementId)
    {
        Debug.Log("Developer callback onFullVideoAdLoad :" + placementId);
        // The load callback has no callbackInfo, so the platform is reported as the literal
        // "topon".
        MySentManager.GetInstance().reportAppLog("full_report_rewardad_loaded", "topon", "full_video", ADManager.GetInstance().adSlot.full_slot_id, "FullScreenAd");

    }
    public void onInterstitialAdLoadFail(string placementId, string code, string message)
    {
        Debug.Log("Developer callback onFullVideoAdLoadFail :" + placementId + "--code:" + code + "--msg:" + message);

    }
    public void onInterstitialAdShow(string placementId, ATCallbackInfo callbackInfo)
    {
        Debug.Log("Developer callback onFullVideoAdShow :" + placementId);
        // adsource_price is only logged here and is not sent in the reports.
        Debug.Log("广告展示成功：当前广告平台：" + callbackInfo.sub_channel + "当前ecpm：" + callbackInfo.adsource_price);
        MySentManager.GetInstance().reportAppLog("full_report_rewardad_show", AdController.GetInstance().GetAdvPlatform(callbackInfo.network_firm_id).ToString(), "full_video", ADManager.GetInstance().adSlot.full_slot_id, "FullScreenAd");

        if (GameMain.GetInstance().GetGameData().playerInfo.is_new_user == 1)
        {
            MySentManager.GetInstance().reportAppLog("full_report_rewardad_show_new_user", AdController.GetInstance().GetAdvPlatform(callbackInfo.network_firm_id).ToString(), "full_video", ADManager.GetInstance().adSlot.full_slot_id, "FullScreenAd");
        }
        else
        {
            MySentManager.GetInstance().reportAppLog("full_report_rewardad_show_old_user", AdController.GetInstance().GetAdvPlatform(callbackInfo.network_firm_id).ToString(), "full_video", ADManager.GetInstance().adSlot.full_slot_id, "FullScreenAd");
        }

    }
    public void onInterstitialAdStartPlayingVideo(string placementId, ATCallbackInfo callbackInfo)
    {
        Debug.Log("Developer callback onFullVideoAdStartPlayingVideo :" + placementId);

    }
    public void onInterstitialAdFailedToShow(string placementId)
    {
        Debug.Log("Developer callback onFullVideoAdFailedToShow :" + placementId);
    }
}
