/*
 * Drives the ad layer from UI buttons: each public OnClick method forwards one load, show, play or
 * close request to AdManager.Instance, naming the slot by one of the string keys held in the
 * private fields. Loading and showing are separate steps, so a slot must be loaded before its show
 * or play call has a cached ad to use. The nested listener classes receive playback events from
 * that layer and write a status line into the shared RewardAdResult text. The reward and
 * full-screen listeners also start the next load, so a new ad is cached for the following play.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


public class AdDemo : MonoBehaviour
{
    /// <summary>
    /// Slot keys passed to AdManager; the load and the show for a format must use the same key, as
    /// each pair of OnClick methods here does.
    /// </summary>
    private string Banner = "banner";
    private string Splash = "splash";
    private string Feed = "bigimage";
    private string FullVideo = "fullvideo";
    private string Reward = "video";
    private string Interstitial = "Interstitial";
    /// <summary>
    /// Status label written by every listener below; it must be assigned before any listener
    /// callback runs, since none of them checks it for null.
    /// </summary>
    public Text RewardAdResult;

    public void OnClickLoadRewardAd()
    {
        AdManager.Instance.LoadCacheRewardVideoAd(Reward);
    }

    public void OnClickPlayRewardAd()
    {
        // A fresh listener per play, holding this component, routes that play's events into
        // RewardAdResult.
        AdManager.Instance.PlayCacheRewardVideoAd(Reward, "test", new RewardAdListener(this));

    }

    /// <summary>
    /// Reports reward playback events as text and, on close, starts loading the next reward ad.
    /// </summary>
    public sealed class RewardAdListener : ZXADRewardVideoListener
    {
        private AdDemo demo;
        public RewardAdListener(AdDemo demo)
        {
            this.demo = demo;
        }

        public void onAdClose()
        {
            demo.RewardAdResult.text = "Reward onAdClose";
            // Reloading on close keeps a reward ad queued for the next play; the literal matches
            // the Reward field's value, so changing that field means changing this key too.
            AdManager.Instance.LoadCacheRewardVideoAd("video");
        }

        public void onAdShow()
        {
            demo.RewardAdResult.text = "Reward onAdShow";
        }

        public void onAdVideoBarClick()
        {
            demo.RewardAdResult.text = "Reward onAdVideoBarClick";
        }

        public void onError(string errorMsg)
        {
            demo.RewardAdResult.text = "Reward onError" + errorMsg;
        }

        public void onSuccess()
        {
            demo.RewardAdResult.text = "Reward onSuccess";
        }
    }

    void LoadNextVideo()
    {
        Debug.unityLogger.Log("开启子线程");
        AdManager.Instance.LoadCacheRewardVideoAd("video");
    }

    public void OnClickInitAd()
    {
        AdManager.Instance.InitAd();
    }

    public void OnClickPlaySplshAd()
    {
        // Splash has no separate cache step: this one call both fetches and shows, with status
        // routed through SplshAdListener.
        AdManager.Instance.LoadSplashAd(new SplshAdListener(this));
    }


    public void OnClickLoadBannerAd()
    {
        AdManager.Instance.LoadCacheBannerAd(Banner);
    }

    public void OnClickShowBannerAd()
    {
        AdManager.Instance.ShowCacheBannerAd(Banner, "test");
    }

    public void OnClickCloseBanner()
    {
        AdManager.Instance.CloseBannerAd();
    }


    public void OnClickLoadFeed()
    {
        AdManager.Instance.LoadCacheFeedAd(Feed);
        Debug.unityLogger.Log("GetAd1");
    }
    /// <summary>
    /// Unity calls this and OnApplicationPause when focus or pause state changes; here they only
    /// log the new state.
    /// </summary>
    void OnApplicationFocus(bool focus)
    {
        Debug.unityLogger.Log("OnApplicationFocus" + focus);
    }
    void OnApplicationPause(bool pause)
    {
        Debug.unityLogger.Log("OnApplicationPause" + pause);
    }
    public void OnClickShowFeed()
    {

        // Shows the cached feed ad, then the following call requests another, so each show refills
        // the cache for the next one.
        AdManager.Instance.ShowCacheFeedAd(Feed, "test");
        OnClickLoadFeed();
    }

    public void OnClickCloseFeed()
    {
        AdManager.Instance.CloseFeedAd();
    }
    public void OnClickLoadInterAd()
    {
        AdManager.Instance.LoadCacheInterstitialAd(Interstitial);
    }

    public void OnClickPlayInterAd()
    {
        AdManager.Instance.PlayCacheInterstitialAd(Interstitial, "test");
    }

    public void OnClickLoadFullScreeVideoAd()
    {
        AdManager.Instance.LoadCacheFSVideoAd(FullVideo);
    }

    public void OnClickPlayFullScreeVideoAd()
    {
        AdManager.Instance.PlayCacheFSVideoAd(FullVideo, "test",new FullScreenAdListener(this));
    }

    /// <summary>
    /// Writes splash show, skip and error events into RewardAdResult.
    /// </summary>
    private sealed class SplshAdListener : ZXADSplashListener
    {
        private AdDemo demo;
        public SplshAdListener(AdDemo demo)
        {
            this.demo = demo;
        }

        public void onAdShow()
        {
            demo.RewardAdResult.text = "开屏展示";
        }

        public void onAdSkip()
        {
            demo.RewardAdResult.text = "开屏跳过";
        }

        public void onError(string errorMsg)
        {
            demo.RewardAdResult.text = "开屏错误" + errorMsg;
        }
    }

    /// <summary>
    /// Writes full-screen video events into RewardAdResult and loads the next full-screen ad once
    /// one is shown.
    /// </summary>
    private sealed class FullScreenAdListener : ZXADFullScreenVideoListener
    {
        private AdDemo demo;
        public FullScreenAdListener(AdDemo demo)
        {
            this.demo = demo;
        }

        public void onAdClose()
        {
            demo.RewardAdResult.text = "FullScreenVideoAD onAdClose";
        }

        public void onAdShow()
        {
            // Loading starts as soon as one video is shown, not at close, so the next full-screen
            // ad can be cached while this one plays.
            AdManager.Instance.LoadCacheFSVideoAd("fullvideo");
            demo.RewardAdResult.text = "FullScreenVideoAD onAdShow";
        }

        public void onAdSkip()
        {
            demo.RewardAdResult.text = "FullScreenVideoAD onAdSkip";
        }

        public void onAdVideoBarClick()
        {
            demo.RewardAdResult.text = "FullScreenVideoAD onAdVideoBarClick";
        }

        public void onError(string errorMsg)
        {
            demo.RewardAdResult.text = "FullScreenVideoAD onError";
        }

        public void onSuccess()
        {
            demo.RewardAdResult.text = "FullScreenVideoAD onSuccess";
        }
    }

}
