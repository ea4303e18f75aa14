// Stand-in for the TopOn ad SDK (AnyThinkAds.Api), an ad service that is not rebuilt here: only the
// members that the game's scripts call. A load of a non-empty placement makes one ad ready at once;
// the ad served carries as its price and segment the numeric custom data last set for its placement.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace AnyThinkAds.Api
{
    public interface ATSDKInitListener
    {
        void initSuccess();
        void initFail(string message);
    }

    public interface ATRewardedVideoListener
    {
        void onRewardedVideoAdLoaded(string placementId);
        void onRewardedVideoAdLoadFail(string placementId, string code, string message);
        void onRewardedVideoAdPlayStart(string placementId, ATCallbackInfo callbackInfo);
        void onRewardedVideoAdPlayEnd(string placementId, ATCallbackInfo callbackInfo);
        void onRewardedVideoAdPlayFail(string placementId, string code, string message);
        void onRewardedVideoAdPlayClosed(string placementId, bool isReward, ATCallbackInfo callbackInfo);
        void onRewardedVideoAdPlayClicked(string placementId, ATCallbackInfo callbackInfo);
        void onReward(string placementId, ATCallbackInfo callbackInfo);
    }

    public interface ATInterstitialAdListener
    {
        void onInterstitialAdLoad(string placementId);
        void onInterstitialAdLoadFail(string placementId, string code, string message);
        void onInterstitialAdShow(string placementId, ATCallbackInfo callbackInfo);
        void onInterstitialAdFailedToShow(string placementId);
        void onInterstitialAdClose(string placementId, ATCallbackInfo callbackInfo);
        void onInterstitialAdClick(string placementId, ATCallbackInfo callbackInfo);
        void onInterstitialAdStartPlayingVideo(string placementId, ATCallbackInfo callbackInfo);
        void onInterstitialAdEndPlayingVideo(string placementId, ATCallbackInfo callbackInfo);
        void onInterstitialAdFailedToPlayVideo(string placementId, string code, string message);
    }

    public interface ATNativeAdListener
    {
        void onAdLoaded(string placementId);
        void onAdLoadFail(string placementId, string code, string message);
        void onAdImpressed(string placementId, ATCallbackInfo callbackInfo);
        void onAdClicked(string placementId, ATCallbackInfo callbackInfo);
        void onAdVideoStart(string placementId);
        void onAdVideoEnd(string placementId);
        void onAdVideoProgress(string placementId, int progress);
        void onAdCloseButtonClicked(string placementId, ATCallbackInfo callbackInfo);
    }

    public class ATCallbackInfo
    {
        public int network_firm_id;
        public double adsource_price;
        public int segment_id;
        public string network_placement_id;
        public string sub_channel;

        public ATCallbackInfo(string callbackJson)
        {
            JObject json = JObject.Parse(callbackJson);
            network_firm_id = json.Value<int>("network_firm_id");
            adsource_price = json.Value<double>("adsource_price");
            segment_id = json.Value<int>("segment_id");
            network_placement_id = json.Value<string>("network_placement_id");
            sub_channel = json.Value<string>("sub_channel");
        }
    }

    public class ATSDKAPI
    {
        internal static readonly Dictionary<string, Dictionary<string, string>> customData = new Dictionary<string, Dictionary<string, string>>();
        internal static string channel;

        public static void initSDK(string appId, string appKey, ATSDKInitListener listener)
        {
            if (string.IsNullOrEmpty(appId) || string.IsNullOrEmpty(appKey))
            {
                listener.initFail("appId and appKey are required");
                return;
            }
            listener.initSuccess();
        }

        public static void setCustomDataForPlacementID(Dictionary<string, string> customData, string placementId)
        {
            ATSDKAPI.customData[placementId ?? ""] = customData;
        }

        public static void setChannel(string channel)
        {
            ATSDKAPI.channel = channel;
        }
    }

    /// <summary>The ads of one ad format: at most one ready per placement.</summary>
    internal class AdPool
    {
        // The network firm id of the one network that this stand-in serves (Pangle).
        const int NetworkFirmId = 15;
        internal const string NoPlacementCode = "2001";
        readonly Dictionary<string, string> readyAds = new Dictionary<string, string>();

        /// <summary>Makes an ad ready and calls loaded, or calls failed with a code and message.</summary>
        internal void Load(string placementId, System.Action loaded, System.Action<string, string> failed)
        {
            if (string.IsNullOrEmpty(placementId))
            {
                failed(NoPlacementCode, "placement id is empty");
                return;
            }
            ATSDKAPI.customData.TryGetValue(placementId, out Dictionary<string, string> custom);
            double price = 0;
            if (custom != null)
            {
                double.TryParse(custom.Values.FirstOrDefault(), NumberStyles.Float, CultureInfo.InvariantCulture, out price);
            }
            readyAds[placementId] = new JObject
            {
                ["network_firm_id"] = NetworkFirmId,
                ["adsource_price"] = price,
                ["segment_id"] = (int)price,
                ["network_placement_id"] = "net_" + placementId,
                ["sub_channel"] = ATSDKAPI.channel,
            }.ToString(Formatting.None);
            // No network is touched here: loaded runs before the load call returns, and the price
            // is the first custom data value set for the placement, not an auction result, unlike
            // TopOn, which fetches ads over the network and reports later.
            loaded();
        }

        internal bool HasReady(string placementId)
        {
            return readyAds.ContainsKey(placementId ?? "");
        }

        internal ATCallbackInfo Take(string placementId)
        {
            if (!readyAds.Remove(placementId ?? "", out string adInfo))
            {
                return null;
            }
            return new ATCallbackInfo(adInfo);
        }

        internal string Status(string placementId)
        {
            bool isReady = readyAds.TryGetValue(placementId ?? "", out string adInfo);
            // isLoading is always false here, since every load finishes at once.
            JObject status = new JObject { ["isLoading"] = false, ["isReady"] = isReady };
            if (isReady)
            {
                status["adInfo"] = adInfo;
            }
            return status.ToString(Formatting.None);
        }
    }

    public class ATRewardedVideo
    {
        static ATRewardedVideo instance;
        readonly AdPool pool = new AdPool();
        ATRewardedVideoListener listener;

        public static ATRewardedVideo Instance
        {
            get { return instance ?? (instance = new ATRewardedVideo()); }
        }

        public void setListener(ATRewardedVideoListener listener)
        {
            this.listener = listener;
        }

        public void loadVideoAd(string placementId, Dictionary<string, string> pairs)
        {
            // The pairs argument is ignored in this stub, whereas the SDK passes such extras with
            // the request.
            pool.Load(placementId, () => listener?.onRewardedVideoAdLoaded(placementId), (code, message) => listener?.onRewardedVideoAdLoadFail(placementId, code, message));
        }

        public bool hasAdReady(string placementId)
        {
            return pool.HasReady(placementId);
        }

        public string checkAdStatus(string placementId)
        {
            return pool.Status(placementId);
        }

        public void showAd(string placementId)
        {
            ATCallbackInfo info = pool.Take(placementId);
            if (info == null)
            {
                listener?.onRewardedVideoAdPlayFail(placementId, AdPool.NoPlacementCode, "no ad ready");
                return;
            }
            // All four callbacks fire in order before showAd returns, always with a reward, unlike
            // the SDK, where they follow the user watching and closing the video.
            listener?.onRewardedVideoAdPlayStart(placementId, info);
            listener?.onReward(placementId, info);
            listener?.onRewardedVideoAdPlayEnd(placementId, info);
            listener?.onRewardedVideoAdPlayClosed(placementId, true, info);
        }
    }

    public class ATInterstitialAd
    {
        static ATInterstitialAd instance;
        readonly AdPool pool = new AdPool();
        ATInterstitialAdListener listener;

        public static ATInterstitialAd Instance
        {
            get { return instance ?? (instance = new ATInterstitialAd()); }
        }

        public void setListener(ATInterstitialAdListener listener)
        {
            this.listener = listener;
        }

        public void loadInterstitialAd(string placementId, Dictionary<string, object> extra)
        {
            pool.Load(placementId, () => listener?.onInterstitialAdLoad(placementId), (code, message) => listener?.onInterstitialAdLoadFail(placementId, code, message));
        }

        public bool hasInterstitialAdReady(string placementId)
        {
            return pool.HasReady(placementId);
        }

        public string checkAdStatus(string placementId)
        {
            return pool.Status(placementId);
        }

        public void showInterstitialAd(string placementId)
        {
            ATCallbackInfo info = pool.Take(placementId);
            if (info == null)
            {
                listener?.onInterstitialAdFailedToShow(placementId);
                return;
            }
            // Show and close fire together before the call returns; in the SDK the close waits for
            // the user.
            listener?.onInterstitialAdShow(placementId, info);
            listener?.onInterstitialAdClose(placementId, info);
        }
    }

    /// <summary>Full-screen video, served as the interstitial format is, with its own ads and listener.</summary>
    public class ATFullVideoAd : ATInterstitialAd
    {
        static ATFullVideoAd instance;

        public static new ATFullVideoAd Instance
        {
            get { return instance ?? (instance = new ATFullVideoAd()); }
        }

        public void loadFullVideoAd(string placementId, Dictionary<string, object> extra)
        {
            loadInterstitialAd(placementId, extra);
        }

        public void showFullVideoAd(string placementId)
        {
            showInterstitialAd(placementId);
        }
    }

    public class ATNativeAd
    {
        static ATNativeAd instance;
        readonly AdPool pool = new AdPool();
        readonly Dictionary<string, ATNativeAdView> shownViews = new Dictionary<string, ATNativeAdView>();
        ATNativeAdListener listener;

        public static ATNativeAd Instance
        {
            get { return instance ?? (instance = new ATNativeAd()); }
        }

        public void setListener(ATNativeAdListener listener)
        {
            this.listener = listener;
        }

        public bool hasAdReady(string placementId)
        {
            return pool.HasReady(placementId);
        }

        public void loadNativeAd(string placementId, Dictionary<string, object> extra)
        {
            // The extra argument, such as the ad size, is ignored here.
            pool.Load(placementId, () => listener?.onAdLoaded(placementId), (code, message) => listener?.onAdLoadFail(placementId, code, message));
        }

        public void renderAdToScene(string placementId, ATNativeAdView anyThinkNativeAdView)
        {
            ATCallbackInfo info = pool.Take(placementId);
            if (info == null)
            {
                return;
            }
            shownViews[placementId] = anyThinkNativeAdView;
            ATNativeItemProperty parent = anyThinkNativeAdView.config.parentProperty;
            // Nothing is drawn: the stub only logs the ad's frame and reports an impression.
            UnityEngine.Debug.Log("ATNativeAd shows " + placementId + " at x=" + parent.x + ",y=" + parent.y + ",w=" + parent.width + ",h=" + parent.height);
            listener?.onAdImpressed(placementId, info);
        }

        public void cleanAdView(string placementId, ATNativeAdView anyThinkNativeAdView)
        {
            if (shownViews.TryGetValue(placementId, out ATNativeAdView shown) && shown == anyThinkNativeAdView)
            {
                shownViews.Remove(placementId);
                UnityEngine.Debug.Log("ATNativeAd removes " + placementId);
            }
        }
    }

    public class ATNativeConfig
    {
        public ATNativeItemProperty parentProperty;
        public ATNativeItemProperty adLogoProperty;
        public ATNativeItemProperty ctaButtonProperty;
        public ATNativeItemProperty descProperty;
        public ATNativeItemProperty mainImageProperty;
        public ATNativeItemProperty appIconProperty;
        public ATNativeItemProperty titleProperty;
        public ATNativeItemProperty dislikeButtonProperty;
    }

    public class ATNativeItemProperty
    {
        public int x;
        public int y;
        public int width;
        public int height;

        /// <summary>
        /// Only position and size are kept; the colours, text size and click flag are dropped in
        /// this stub.
        /// </summary>
        public ATNativeItemProperty(int x, int y, int width, int height, string backgroundColor, string textColor, int textSize, bool isCustomClick = false)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public class ATNativeAdView
    {
        public ATNativeConfig config;

        public ATNativeAdView(ATNativeConfig config)
        {
            this.config = config;
        }
    }

    public struct ATSize
    {
        public int width;
        public int height;

        public ATSize(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class ATNativeAdLoadingExtra
    {
        public const string kATNativeAdLoadingExtraNativeAdSizeStruct = "native_ad_size_struct";
    }
}
