/*
 * Wraps the Topon (AnyThink SDK) native feed slot for the flow ad type. LoadFlowAd registers one
 * shared listener on first use and requests an ad sized to the screen width. When an ad is cached,
 * ShowFlowAd lays it out as a full-width block at the bottom of the screen, renders it and
 * immediately requests the next one; otherwise it only requests. ATNativeCallbackListener logs SDK
 * events and reports load, impression and click through MySentManager. On impression it also emits
 * "--ad-close--" with adType flow on the EventBus.
 */
using AnyThinkAds.Api;
using System.Collections.Generic;
using UnityEngine;
public class FlowAd : IPlatformFeed
{
    private ATNativeCallbackListener callbackListener;
    /// <summary>
    /// Kept so DestroyFlowAd cleans the same view ShowFlowAd last rendered; it stays null until the
    /// first show.
    /// </summary>
    private ATNativeAdView anyThinkNativeAdView;

    public bool AdvPlatformIsReady()
    {
        return ATNativeAd.Instance.hasAdReady(AdUtils.GetAdSlotId(EnumClass.AdType.flow));
    }

    public void DestroyFlowAd()
    {
        Debug.Log("Developer cleanView native....");
        ATNativeAd.Instance.cleanAdView(AdUtils.GetAdSlotId(EnumClass.AdType.flow), anyThinkNativeAdView);
    }

    public EnumClass.AdvPlatform GetAdvPlatform()
    {
        return EnumClass.AdvPlatform.Topon;
    }

    public void LoadFlowAd()
    {
        // Skips the request while an ad is already cached, so repeated calls don't stack loads.
        if (AdvPlatformIsReady())
        {
            return;
        }
        // The listener is created and registered once per FlowAd instance, and later loads reuse
        // it.
        if (callbackListener == null)
        {
            callbackListener = new ATNativeCallbackListener();
            ATNativeAd.Instance.setListener(callbackListener);
        }
        Dictionary<string, object> serverExtra = new Dictionary<string, object>();
        // The requested size is full screen width by 140, with AdaptiveHeight set.
        var size = new ATSize(Screen.width, 140);
        serverExtra.Add("AdaptiveHeight", "1");
        serverExtra.Add(ATNativeAdLoadingExtra.kATNativeAdLoadingExtraNativeAdSizeStruct, size);
        ATNativeAd.Instance.loadNativeAd(AdUtils.GetAdSlotId(EnumClass.AdType.flow), serverExtra);
        MySentManager.GetInstance().reportAppLog("report_flowad_request", "topon", "flow", ADManager.GetInstance().adSlot.flow_slot_id, "FlowAd");
    }

    public void ShowFlowAd(int posVertical = 0)
    {
        if (AdvPlatformIsReady())
        {
            Debug.Log("信息流的 位置  是  :" + posVertical);
            Debug.Log("Developer show native....");
            ATNativeConfig nativeConfig = new ATNativeConfig();
            string bgColor = "#ffffff";
            string titleColor = "#000000";

            int x = Screen.width;
            int y = Screen.height;

            int w = Screen.width;
            int h = 0;
            int addRadio = 20;

            // w equals the screen width, so x becomes 0 and the ad spans the whole width.
            x = x - w;
            if (posVertical != 0)
            {
                // The ad takes 38% of screen height; e.g. on a 1920-high screen h is 729 and y is
                // 1191 when posVertical is 0.
                h = (int)(Screen.height * 0.38f);
                // A nonzero posVertical lifts the ad by that many pixels, less the 20 added back.
                y = y - h - posVertical + addRadio;
            }
            else
            {
                // With posVertical 0, the ad's bottom edge sits on the bottom of the screen.
                h = (int)(Screen.height * 0.38f);
                y = y - h;
            }
            nativeConfig.parentProperty = new ATNativeItemProperty(x, y, w, h, bgColor, titleColor, addRadio);

            // The remaining elements are sized from the ad's width and height; on a 1080x1920
            // screen the ad is 1080x729.
            int adWidth = w;
            int adHeight = h;

            // The logo is a tenth of each dimension at the top-left corner, 108x72 in the example.
            x = 0;
            y = 0;
            w = Screen.width / 10;
            h = adHeight / 10;
            addRadio = 20;
            nativeConfig.adLogoProperty = new ATNativeItemProperty(x, y, w, h, bgColor, titleColor, addRadio);

            x = 0;
            // The call-to-action fills the bottom quarter across the full width: y 546 and height
            // 182 in the example.
            y = (int)(adHeight / 1.3333334f);
            w = adWidth;
            h = (int)(adHeight / 4f);
            addRadio = 20;
            nativeConfig.ctaButtonProperty = new ATNativeItemProperty(x, y, w, h, "#ff21bcab", "#ffffff", addRadio);


            // The description starts one fifth in from the left at mid height: 216, 364, 840 wide
            // and 170 high in the example.
            x = (int)(adWidth / 5f);
            y = (int)(adHeight / 2f);
            w = (int)(adWidth / 1.2857143f);
            h = (int)(adHeight / 4.285714f);
            addRadio = 15;
            nativeConfig.descProperty = new ATNativeItemProperty(x, y, w, h, bgColor, "#777777", addRadio);

            // The main image shares the description's column and covers roughly the top half,
            // 840x352 in the example.
            x = (int)(adWidth / 5f);
            y = 0;
            w = (int)(adWidth / 1.2857143f);
            h = (int)(adHeight / 2.0689654f);
            addRadio = 20;
            nativeConfig.mainImageProperty = new ATNativeItemProperty(x, y, w, h, bgColor, titleColor, addRadio);

            // Icon and title stack in the left fifth column, at y 121 and 243, each 216x182 in the
            // example.
            x = 0;
            y = (int)(adHeight / 6f);
            w = (int)(adWidth / 5f);
            h = (int)(adHeight / 4f);
            addRadio = 20;
            nativeConfig.appIconProperty = new ATNativeItemProperty(x, y, w, h, bgColor, titleColor, addRadio);

            x = 0;
            y = (int)(adHeight / 3f);
            w = (int)(adWidth / 5f);
            h = (int)(adHeight / 4f);
            addRadio = 17;
            nativeConfig.titleProperty = new ATNativeItemProperty(x, y, w, h, bgColor, titleColor, addRadio);

            // A 75x75 transparent close control at the right edge, placed from the screen width
            // rather than the ad width, with the trailing flag set.
            x = Screen.width - 75;
            y = 0;
            w = 75;
            h = 75;
            nativeConfig.dislikeButtonProperty = new ATNativeItemProperty(x, y, w, h, "#00000000", titleColor, addRadio, true);



            anyThinkNativeAdView = new ATNativeAdView(nativeConfig);

            Dictionary<string, string> localParams = new Dictionary<string, string>();
            localParams.Add("AdaptiveHeight", "1");
            localParams.Add("Position", "Bottom");
            Debug.Log("Developer renderAdToScene--->");
            ATNativeAd.Instance.renderAdToScene(AdUtils.GetAdSlotId(EnumClass.AdType.flow), anyThinkNativeAdView);
            // Starts loading the next ad right after rendering, so a later show can find one
            // cached.
            LoadFlowAd();
        }
        else
        {
            // Nothing is shown on this call; the ad only appears on a later ShowFlowAd after
            // loading finishes.
            LoadFlowAd();
        }
    }
}
class ATNativeCallbackListener : ATNativeAdListener
{
    public void onAdLoaded(string placementId)
    {
        Debug.Log("Topon--------信息流加载成功------:" + placementId);
        MySentManager.GetInstance().reportAppLog("report_flowad_load", "topon", "flow", ADManager.GetInstance().adSlot.flow_slot_id, "FlowAd");

    }
    public void onAdLoadFail(string placementId, string code, string message)
    {
        Debug.Log("Topon--------信息流加载失败------:" + placementId + "--code:" + code + "--msg:" + message);
    }

    public void onAdImpressed(string placementId, ATCallbackInfo callbackInfo)
    {
        Debug.Log("Topon--------信息流展示成功------:" + placementId);
        MySentManager.GetInstance().reportAppLog("report_flowad_show", "topon", "flow", ADManager.GetInstance().adSlot.flow_slot_id, "FlowAd");
        // The impression, not a close, triggers the "--ad-close--" event for the flow type.
        JSONObject data = new JSONObject();
        data.AddField("adType", EnumClass.AdType.flow.ToString());
        EventBus.GetInstance().Emit("--ad-close--", data);
    }
    public void onAdClicked(string placementId, ATCallbackInfo callbackInfo)
    {
        Debug.Log("Topon--------信息流被点击------:" + placementId);
        MySentManager.GetInstance().reportAppLog("report_flowad_click", "topon", "flow", ADManager.GetInstance().adSlot.flow_slot_id, "FlowAd");

    }
    public void onAdVideoStart(string placementId)
    {
        Debug.Log("Topon--------信息流开始播放------:" + placementId);
    }
    public void onAdVideoEnd(string placementId)
    {
        Debug.Log("Topon--------信息流播放结束------:" + placementId);
    }
    public void onAdVideoProgress(string placementId, int progress)
    {
        Debug.Log("Developer onAdVideoProgress------:" + placementId);
    }
    public void onAdCloseButtonClicked(string placementId, ATCallbackInfo callbackInfo)
    {
        Debug.Log("Topon--------信息流关闭按钮被点击------:" + placementId);
    }
}
