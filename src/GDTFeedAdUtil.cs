using Tencent.GDT;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

/// <summary>
/// Singleton that loads one native express feed ad per request into a shared queue and renders the
/// oldest on show.
/// </summary>
public class GDTFeedAdUtil
{
    private static readonly GDTFeedAdUtil singleInstance = new GDTFeedAdUtil();
    /// <summary>
    /// Static queue shared by every slot; ShowCacheFeedAd takes whichever loaded first whatever the
    /// entity.
    /// </summary>
    private static Queue<NativeExpressAdView> feedAdCacheList = new Queue<NativeExpressAdView>();
    private NativeExpressAdView feedAd;

    private GDTFeedAdUtil() { }
    public static GDTFeedAdUtil Instance
    {
        get
        {
            return singleInstance;
        }
    }

    //加载缓存
    public void LoadCacheFeedAd(AdEntity entity, Action<bool> callback)
    {
        // Each load makes a new NativeExpressAd with its own listener, so callbacks stay tied to
        // the entity that asked.
        NativeExpressAd nativeExpressAD = new NativeExpressAd(entity.codeId, GetAdSize());
        nativeExpressAD.SetListener(new FeedAdListener(entity, callback));
        //广告数加“1”
        nativeExpressAD.LoadAd(1);
    }

    //关闭缓存
    public void CloseFeedAd()
    {
        // A feed ad already shown is closed before another is shown, so at most one is on screen.
        if (feedAd != null)
        {
            feedAd.CloseAd();
        }
    }


    //显示缓存
    public void ShowCacheFeedAd(AdEntity entity, Action<bool> callback)
    {
        // Closing comes before the dequeue so the old view is gone even when the queue is empty.
        CloseFeedAd();
        if (feedAdCacheList.Count > 0)
        {
            feedAd = feedAdCacheList.Dequeue();
            // Rendering happens only at show time; render success or failure arrives through the
            // listener that did the load, which reports under that load's entity.
            feedAd.Render();
            AndroidDemoUtils.ShowView(feedAd.GetAndroidNativeView(), true);
            // true means only that a cached ad was handed to render; a later render failure does
            // not call back again.
            callback(true);
        }
        else
        {
            callback(false);
            Debug.Log("GDT Feed广告没有缓存数据了");
        }
    }

    /// <summary>
    /// 获取模板渲染广告位界面</br>
    /// Get template rendered ad interval UI
    /// </summary>
    private AdSize GetAdSize()
    {
        AdSize adSizeExpress = new AdSize(AdSize.FULL_WIDTH, AdSize.AUTO_HEIGHT);
        return adSizeExpress;
    }


    /// <summary>
    /// 信息流广告监听器
    /// </summary>
    private sealed class FeedAdListener : INativeExpressAdListener
    {
        AdEntity entity;
        Action<bool> callback;
        public FeedAdListener(AdEntity entity, Action<bool> callback)
        {
            this.entity = entity;
            this.callback = callback;
        }

        /// <summary>
        /// 广告加载成功, 可在此回调参与 布局 广告的显示</br>
        /// Ad loaded success, can participate in the advertising display of layout
        /// </summary>
        public void OnAdLoaded(List<NativeExpressAdView> adList)
        {
            // An empty result is no pull success, only callback false.
            if (adList.Count == 0)
            {
                callback(false);
                Debug.unityLogger.Log(Constants.tagForLog, "no ad");
                return;
            }
            EventUtils.onEventPullSuccess(entity);

            // Any extra ads after the first are dropped; with LoadAd(1) there should be none.
            NativeExpressAdView ad = adList[0];
            if (ad.IsVideoAd())
            {
                // Video ads are preloaded now so showing them later from the cache need not wait.
                ad.PreloadVideo();
            }
            // Enqueued before the callback so a caller that shows at once on true finds the ad.
            feedAdCacheList.Enqueue(ad);
            callback(true);
            string msg = "OnAdLoaded";
            Debug.unityLogger.Log(Constants.tagForLog, msg);

        }


        /// <summary>
        /// 获取广告数据失败回调</br>
        /// Pull advert failed to return
        /// </summary>
        public void OnError(AdError error)
        {
            EventUtils.onEventPullFail(entity, error.GetErrorCode().ToString(), error.GetErrorMsg());
            callback(false);
            string msg = "OnError" + error.GetErrorMsg();
            Debug.unityLogger.Log(Constants.tagForLog, msg);
        }


        public void OnAdViewRenderSuccess(NativeExpressAdView adView)
        {

            // Show success is counted on render, not on exposure, which only logs.
            EventUtils.onEventShowSuccess(entity);
            string msg = "OnAdViewRenderSuccess";
            Debug.unityLogger.Log(Constants.tagForLog, msg);
        }

        public void OnAdViewRenderFailed(NativeExpressAdView adView)
        {
            EventUtils.onEventShowFail(entity);
            string msg = "OnAdViewRenderFailed";
            Debug.unityLogger.Log(Constants.tagForLog, msg);
        }

        /// <summary>
        /// 广告展示回调</br>
        /// Ad display back
        /// </summary>
        public void OnAdExposured(NativeExpressAdView adView)
        {
            string msg = "OnAdExposured";
            Debug.unityLogger.Log(Constants.tagForLog, msg);
        }

        /// <summary>
        /// 广告点击回调</br>
        /// Ad clicked back
        /// </summary>
        public void OnAdClicked(NativeExpressAdView adView)
        {
            EventUtils.onEventAdClick(entity);
            string msg = "OnAdClicked";
            Debug.unityLogger.Log(Constants.tagForLog, msg);
        }

        /// <summary>
        /// 轻应用广告打开回调</br>
        /// Lite app show back
        /// </summary>
        public void OnAdLeaveApp(NativeExpressAdView adView)
        {
            string msg = "OnAdLeaveApp";
            Debug.unityLogger.Log(Constants.tagForLog, msg);
        }


        /// <summary>
        /// 广告关闭回调</br>
        /// Ad close back
        /// </summary>
        public void OnAdClosed(NativeExpressAdView adView)
        {
            // Closing counts as completion for analytics.
            EventUtils.onEventAdComplete(entity);
            string msg = "OnAdClosed";
            Debug.unityLogger.Log(Constants.tagForLog, msg);
        }

        /// <summary>
        /// 广告详情页展示回调</br>
        /// Ad detail page show
        /// </summary>
        public void OnDetailPageShown(NativeExpressAdView adView)
        {
            string msg = "OnDetailPageShown";
            Debug.unityLogger.Log(Constants.tagForLog, msg);
        }

        /// <summary>
        /// 广告详情页关闭回调</br>
        /// Ad detail page close back
        /// </summary>
        public void OnDetailPageClosed(NativeExpressAdView adView)
        {
            string msg = "OnDetailPageClosed";
            Debug.unityLogger.Log(Constants.tagForLog, msg);
        }

        /// <summary>
        /// 视频广告详情页展示回调</br>
        /// Video page show
        /// </summary>
        public void OnVideoDetailPageShown(NativeExpressAdView adView)
        {
            string msg = "OnVideoDetailPageShown";
            Debug.unityLogger.Log(Constants.tagForLog, msg);
        }

        /// <summary>
        /// 视频广告详情页关闭回调</br>
        /// Video page close back
        /// </summary>
        public void OnVideoDetailPageClosed(NativeExpressAdView adView)
        {
            string msg = "OnVideoDetailPageClosed";
            Debug.unityLogger.Log(Constants.tagForLog, msg);
        }

        /// <summary>
        /// 视频广告缓存成功回调</br>
        /// Success back of Video ad cache
        /// </summary>
        public void OnVideoCached(NativeExpressAdView adView)
        {
            string msg = "OnVideoCached";
            Debug.unityLogger.Log(Constants.tagForLog, msg);
        }

        /// <summary>
        /// 视频广告播放初始化事件回调</br>
        /// Video play init back
        /// </summary>
        public void OnVideoInit(NativeExpressAdView adView)
        {
            string msg = "OnVideoInit";
            Debug.unityLogger.Log(Constants.tagForLog, msg);
        }

        /// <summary>
        /// 视频广告加载事件回调</br>
        /// Video loading back
        /// </summary>
        public void OnVideoLoading(NativeExpressAdView adView)
        {
            string msg = "OnVideoLoading";
            Debug.unityLogger.Log(Constants.tagForLog, msg);
        }

        /// <summary>
        /// 视频广告开始播放事件回调</br>
        /// Video start play back
        /// </summary>
        public void OnVideoStarted(NativeExpressAdView adView)
        {

            string msg = "OnVideoStarted";
            Debug.unityLogger.Log(Constants.tagForLog, msg);
        }

        /// <summary>
        /// 视频广告暂停事件回调</br>
        /// Video pause back
        /// </summary>
        public void OnVideoPaused(NativeExpressAdView adView)
        {
            string msg = "OnVideoPaused";
            Debug.unityLogger.Log(Constants.tagForLog, msg);
        }

        /// <summary>
        /// 视频广告播放完毕事件回调</br>
        /// Video auto play over callback
        /// </summary>
        public void OnVideoCompleted(NativeExpressAdView adView)
        {
            string msg = "OnVideoCompleted";
            Debug.unityLogger.Log(Constants.tagForLog, msg);
        }

        /// <summary>
        /// 视频广告播放错误事件回调</br>
        /// Video auto play error callback
        /// </summary>
        public void OnVideoError(NativeExpressAdView adView, AdError error)
        {
            string msg = "OnVideoError" + error.GetErrorMsg();
            Debug.unityLogger.Log(Constants.tagForLog, msg);
        }
    }


}
