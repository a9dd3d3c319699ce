// Stands in for the Tencent GDT Unity SDK's ad classes (Tencent.GDT: SplashAd, UnifiedBannerAd,
// UnifiedInterstitialAd, NativeExpressAd, NativeExpressAdView, RewardVideoAd). Loads answer on the
// next frame (loaded and cached events, or the no-fill OnError); shows play their events in order.
// Banner and feed views report exposure when AndroidDemoUtils.ShowView makes them visible.
using System.Collections.Generic;
using UnityEngine;

namespace Tencent.GDT
{
    public class SplashAd
    {
        private readonly GDTAd<ISplashAdListener> ad;

        public SplashAd(string codeId) { ad = new GDTAd<ISplashAdListener>("SplashAd", codeId); }

        public void SetListener(ISplashAdListener listener) { ad.listener = listener; }

        public void SetFetchDelay(int fetchDelay) { ad.Call("SetFetchDelay(" + fetchDelay + ")"); }

        /// <summary>
        /// The view is ignored here, while the real SDK uses it as the splash's skip button.
        /// </summary>
        public void SetSkipView(AndroidJavaObject skipView) { ad.Call("SetSkipView"); }

        public void LoadAd() { ad.Load("LoadAd", "OnAdLoaded"); }

        public void Show(AndroidJavaObject container)
        {
            ad.Call("Show(" + container.instance + ")");
            EngineHost.Schedule(() =>
            {
                ad.Fire("OnAdShown");
                ad.Fire("OnAdExposured");
                // A single tick with 0 remaining is fired, and all four events arrive on one
                // frame, whereas the real splash counts down on screen before it closes.
                ad.Fire("OnAdTick", 0L);
                ad.Fire("OnAdClosed");
            });
        }
    }

    public class UnifiedBannerAd
    {
        private readonly GDTAd<IUnifiedBannerAdListener> ad;
        private readonly AndroidJavaObject view;

        public UnifiedBannerAd(string codeId, AdSize adSize)
        {
            ad = new GDTAd<IUnifiedBannerAdListener>("UnifiedBannerAd", codeId);
            view = AndroidJavaObject.Wrap(new AdView(ad.name, () => ad.Fire("OnAdExposured")));
        }

        public void SetListener(IUnifiedBannerAdListener listener) { ad.listener = listener; }

        public void LoadAndShowAd() { ad.Load("LoadAndShowAd", "OnAdLoaded"); }

        public AndroidJavaObject GetAndroidNativeView() { return view; }

        public void CloseAd() { ad.Call("CloseAd"); }
    }

    /// <summary>Interstitial, and full-screen video through the FullScreen calls.</summary>
    public class UnifiedInterstitialAd
    {
        private readonly GDTAd<IUnifiedInterstitialAdListener> ad;

        public UnifiedInterstitialAd(string codeId) { ad = new GDTAd<IUnifiedInterstitialAdListener>("UnifiedInterstitialAd", codeId); }

        public void SetListener(IUnifiedInterstitialAdListener listener) { ad.listener = listener; }

        public void SetVideoMuted(bool muted) { ad.Call("SetVideoMuted(" + muted + ")"); }

        public void LoadAd() { ad.Load("LoadAd", "OnAdLoaded"); }

        public void Show() { ad.Show("Show", "OnAdShown", "OnAdExposured", "OnAdClosed"); }

        public void LoadFullScreenAd() { ad.Load("LoadFullScreenAd", "OnAdLoaded", "OnVideoCached"); }

        public void ShowFullScreenAd()
        {
            ad.Show("ShowFullScreenAd", "OnAdShown", "OnAdExposured", "OnVideoStarted", "OnVideoCompleted", "OnAdClosed");
        }
    }

    public class NativeExpressAd
    {
        private readonly GDTAd<INativeExpressAdListener> ad;

        public NativeExpressAd(string codeId, AdSize adSize) { ad = new GDTAd<INativeExpressAdListener>("NativeExpressAd", codeId); }

        public void SetListener(INativeExpressAdListener listener) { ad.listener = listener; }

        public void LoadAd(int count)
        {
            ad.Load("LoadAd(" + count + ")", () =>
            {
                List<NativeExpressAdView> views = new List<NativeExpressAdView>();
                for (int i = 0; i < count; i++) views.Add(new NativeExpressAdView(ad));
                ad.Fire("OnAdLoaded", views);
            });
        }
    }

    /// <summary>One loaded feed ad; its events go to the listener of the NativeExpressAd it came from.</summary>
    public class NativeExpressAdView
    {
        private readonly GDTAd<INativeExpressAdListener> ad;
        private readonly AndroidJavaObject view;

        internal NativeExpressAdView(GDTAd<INativeExpressAdListener> ad)
        {
            this.ad = ad;
            view = AndroidJavaObject.Wrap(new AdView(ad.name, () => ad.Fire("OnAdExposured", this)));
        }

        /// <summary>
        /// This always returns false here, so code that handles video feed ads never runs; the real
        /// view reports whether the loaded ad is a video.
        /// </summary>
        public bool IsVideoAd() { return false; }

        public void PreloadVideo() { ad.Call("PreloadVideo"); }

        public void Render()
        {
            ad.Call("Render");
            EngineHost.Schedule(() => ad.Fire("OnAdViewRenderSuccess", this));
        }

        public AndroidJavaObject GetAndroidNativeView() { return view; }

        public void CloseAd() { ad.Call("CloseAd"); }
    }

    public class RewardVideoAd
    {
        private readonly GDTAd<IRewardVideoAdListener> ad;

        public RewardVideoAd(string codeId) { ad = new GDTAd<IRewardVideoAdListener>("RewardVideoAd", codeId); }

        public void SetListener(IRewardVideoAdListener listener) { ad.listener = listener; }

        public void SetVideoMuted(bool muted) { ad.Call("SetVideoMuted(" + muted + ")"); }

        public void LoadAd() { ad.Load("LoadAd", "OnAdLoaded", "OnVideoCached"); }

        public void ShowAD() { ad.Show("ShowAD", "OnAdShown", "OnAdExposured", "OnVideoCompleted", "OnRewarded", "OnAdClosed"); }
    }

    /// <summary>
    /// The Android view an ad is drawn in (or the sample's ad container): showing it is when the ad
    /// is exposed.
    /// </summary>
    internal sealed class AdView
    {
        private readonly string name;
        private readonly System.Action shown;

        internal AdView(string name, System.Action shown)
        {
            this.name = name;
            this.shown = shown;
        }

        internal void Show()
        {
            if (shown != null) EngineHost.Schedule(shown);
        }

        public override string ToString() { return name + " view"; }
    }
}
