/*
 * Wraps the Topon interstitial slot for the instl ad type. Before each load it attaches custom
 * data that getLocalParams builds from InterAdEcpmGroupMgr. ShowInterAd plays a cached ad, or
 * starts a load when none is cached. In debug mode it first shows a toast with the ad's network,
 * price and segment.
 */
using AnyThinkAds.Api;
using System.Collections.Generic;
using UnityEngine;
public class InterAd : AdLoaderBase, IPlatformFeed
{
    private InterstitialCallback callback;

    public AnyThinkAds.Api.ATCallbackInfo checkAdStatus()
    {
        AnyThinkAds.Api.ATCallbackInfo callbackInfo = null;
        // adInfo comes back as an escaped JSON string. The replacements drop the quotes around the
        // inner object and every backslash, so ATCallbackInfo can parse it. The method returns
        // null when adInfo is absent.
        JSONObject result = new JSONObject(AnyThinkAds.Api.ATInterstitialAd.Instance.checkAdStatus(AdUtils.GetAdSlotId(EnumClass.AdType.instl)), -2, false, false);
        if (result.HasField("adInfo"))
        {
            string newJsonStr = result["adInfo"].ToString().Replace("\"{", "{").Replace("}\"", "}").Replace("\\", "");
            callbackInfo = new AnyThinkAds.Api.ATCallbackInfo(newJsonStr);
        }
        return callbackInfo;
    }

    public bool AdvPlatformIsReady()
    {
        return ATInterstitialAd.Instance.hasInterstitialAdReady(AdUtils.GetAdSlotId(EnumClass.AdType.instl));
    }

    public EnumClass.AdvPlatform GetAdvPlatform()
    {
        return EnumClass.AdvPlatform.Topon;
    }

    protected override string getAdType()
    {
        // Returns the enum name instl, the same text EcpmGroupBase.getData compares against for
        // its instl branch.
        return EnumClass.AdType.instl.ToString();
    }

    public void LoadInterAd()
    {
        if (AdvPlatformIsReady())
        {
            return;
        }
        if (callback == null)
        {
            callback = new InterstitialCallback();
            ATInterstitialAd.Instance.setListener(callback);
        }
        //新增层级
        Dictionary<string, object> serverExtra = new Dictionary<string, object>();
        // Custom data is set on the placement before loadInterstitialAd, so this request carries
        // the values built for it.
        ATSDKAPI.setCustomDataForPlacementID(this.getLocalParams(InterAdEcpmGroupMgr.getInstance()), AdUtils.GetAdSlotId(EnumClass.AdType.instl));
        serverExtra.Add("UseRewardedVideoAsInterstitial", "0");//设置广告主广告的选项
        ATInterstitialAd.Instance.loadInterstitialAd(AdUtils.GetAdSlotId(EnumClass.AdType.instl), serverExtra); //重新广告加载插屏
        MySentManager.GetInstance().reportAppLog("report_interstitial_request", "topon", "inter", ADManager.GetInstance().adSlot.inter_slot_id, "InsterAd");
    }

    public void ShowInterAd()
    {
        if (AdvPlatformIsReady())
        {
            Debug.Log("显示插屏");
            // The status lookup and toast run only in debug mode; otherwise the ad is shown
            // without them.
            if (MySentManager.GetInstance().IsDebug())
            {
                var callbackInfo = checkAdStatus();
                if (callbackInfo != null)
                {
                    string adInfo = AdController.GetInstance().GetAdvPlatform(callbackInfo.network_firm_id) + ":ecpm=" + callbackInfo.adsource_price + ",level=" + callbackInfo.segment_id;
                    GameCtrl.GetInstance().OpenToastUI(adInfo, "");
                    Debug.Log(adInfo);
                }
            }
            ATInterstitialAd.Instance.showInterstitialAd(AdUtils.GetAdSlotId(EnumClass.AdType.instl));
        }
        else
        {
            Debug.Log("没有插屏，加载插屏");
            LoadInterAd();
        }
    }
}
