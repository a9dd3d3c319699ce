// Stands in for the Tencent GDT Unity SDK's listener interfaces (Tencent.GDT), with the events
// the game's GDT utils implement.
using System.Collections.Generic;

namespace Tencent.GDT
{
    public interface ISplashAdListener
    {
        void OnAdLoaded();
        void OnError(AdError error);
        void OnAdShown();
        void OnAdExposured();
        void OnAdClicked();
        void OnAdTick(long leftTime);
        void OnAdClosed();
    }

    public interface IUnifiedBannerAdListener
    {
        void OnAdLoaded();
        void OnError(AdError error);
        void OnAdExposured();
        void OnAdClicked();
        void OnAdLeaveApp();
        void OnAdClosed();
        void OnDetailPageShown();
        void OnDetailPageClosed();
    }

    public interface IUnifiedInterstitialAdListener
    {
        void OnAdLoaded();
        void OnError(AdError error);
        void OnAdShown();
        void OnAdExposured();
        void OnAdClicked();
        void OnAdLeaveApp();
        void OnAdClosed();
        void OnVideoCached();
        void OnVideoInit();
        void OnVideoLoading();
        void OnVideoStarted();
        void OnVideoPaused();
        void OnVideoCompleted();
        void OnVideoError();
        void OnVideoDetailPageShown();
        void OnVideoDetailPageClosed();
    }

    public interface INativeExpressAdListener
    {
        void OnAdLoaded(List<NativeExpressAdView> adList);
        void OnError(AdError error);
        void OnAdViewRenderSuccess(NativeExpressAdView adView);
        void OnAdViewRenderFailed(NativeExpressAdView adView);
        void OnAdExposured(NativeExpressAdView adView);
        void OnAdClicked(NativeExpressAdView adView);
        void OnAdLeaveApp(NativeExpressAdView adView);
        void OnAdClosed(NativeExpressAdView adView);
        void OnDetailPageShown(NativeExpressAdView adView);
        void OnDetailPageClosed(NativeExpressAdView adView);
        void OnVideoDetailPageShown(NativeExpressAdView adView);
        void OnVideoDetailPageClosed(NativeExpressAdView adView);
        void OnVideoCached(NativeExpressAdView adView);
        void OnVideoInit(NativeExpressAdView adView);
        void OnVideoLoading(NativeExpressAdView adView);
        void OnVideoStarted(NativeExpressAdView adView);
        void OnVideoPaused(NativeExpressAdView adView);
        void OnVideoCompleted(NativeExpressAdView adView);
        void OnVideoError(NativeExpressAdView adView, AdError error);
    }

    public interface IRewardVideoAdListener
    {
        void OnAdLoaded();
        void OnVideoCached();
        void OnError(AdError error);
        void OnAdShown();
        void OnAdExposured();
        void OnAdClicked();
        void OnVideoCompleted();
        void OnRewarded();
        void OnAdClosed();
    }
}
