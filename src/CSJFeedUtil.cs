using ByteDance.Union;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton that loads one Pangle express feed ad per request into a shared queue and shows the
/// oldest on show.
/// </summary>
public class CSJFeedUtil
{
    private static readonly CSJFeedUtil singleInstance = new CSJFeedUtil();
    /// <summary>
    /// Static queue shared by every slot; ShowCacheFeedAd takes whichever loaded first whatever the
    /// entity.
    /// </summary>
    private static Queue<ExpressAd> feedAdCacheList = new Queue<ExpressAd>();
    private ExpressAd feedAd;

    private CSJFeedUtil() { }
    public static CSJFeedUtil Instance
    {
        get
        {
            return singleInstance;
        }
    }

    //加载缓存
    public void LoadCacheFeedAd(AdEntity entity, Action<bool> callback)
    {
        // Width 375, height 0 lets the template choose its height. Each load has its own listener,
        // so callbacks stay tied to the entity that asked.
        AdSlot adSlot = new AdSlot.Builder()
            .SetCodeId(entity.codeId)
            .SetExpressViewAcceptedSize(375, 0)
            //广告数加“1”
            .SetAdCount(1)
            .Build();
        SDK.CreateAdNative().LoadNativeExpressAd(adSlot, new FeedAdListener(entity, callback));
    }

    //关闭缓存
    public void CloseFeedAd()
    {
        // A feed ad already shown is closed before another is shown, so at most one is on screen.
        if (feedAd != null)
        {
            feedAd.Dispose();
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
            // Render and show events arrive through the listener that did the load, which reports
            // under that load's entity.
            feedAd.ShowExpressAd(0, 0);
            // true means only that a cached ad was handed to show; a later render failure does not
            // call back again.
            callback(true);
        }
        else
        {
            callback(false);
            Debug.Log("CSJ Feed广告没有缓存数据了");
        }
    }


    /// <summary>
    /// 信息流广告监听器: load events, then the loaded ad's render and show events.
    /// </summary>
    private sealed class FeedAdListener : IExpressAdListener, IExpressAdInteractionListener
    {
        AdEntity entity;
        Action<bool> callback;
        public FeedAdListener(AdEntity entity, Action<bool> callback)
        {
            this.entity = entity;
            this.callback = callback;
        }

        /// <summary>
        /// 广告加载成功
        /// </summary>
        public void OnExpressAdLoad(List<ExpressAd> ads)
        {
            // An empty result is no pull success, only callback false.
            if (ads.Count == 0)
            {
                callback(false);
                Debug.unityLogger.Log("AdManager", "CSJ Feed no ad");
                return;
            }
            EventUtils.onEventPullSuccess(entity);

            // Any extra ads after the first are dropped; with an ad count of 1 there should be none.
            ExpressAd ad = ads[0];
            ad.SetExpressInteractionListener(this);
            // Enqueued before the callback so a caller that shows at once on true finds the ad.
            feedAdCacheList.Enqueue(ad);
            callback(true);
        }

        /// <summary>
        /// 获取广告数据失败回调
        /// </summary>
        public void OnError(int code, string message)
        {
            EventUtils.onEventPullFail(entity, code.ToString(), message);
            callback(false);
            Debug.unityLogger.Log("AdManager", "CSJ Feed OnError " + code + " " + message);
        }

        public void OnAdViewRenderSucc(ExpressAd ad, float width, float height)
        {
            // Show success is counted on render, not on show, which only logs.
            EventUtils.onEventShowSuccess(entity);
        }

        public void OnAdViewRenderError(ExpressAd ad, int code, string message)
        {
            EventUtils.onEventShowFail(entity);
            Debug.unityLogger.Log("AdManager", "CSJ Feed OnAdViewRenderError " + code + " " + message);
        }

        /// <summary>
        /// 广告展示回调
        /// </summary>
        public void OnAdShow(ExpressAd ad)
        {
            Debug.unityLogger.Log("AdManager", "CSJ Feed OnAdShow");
        }

        /// <summary>
        /// 广告点击回调
        /// </summary>
        public void OnAdClicked(ExpressAd ad)
        {
            EventUtils.onEventAdClick(entity);
        }

        /// <summary>
        /// 广告关闭回调
        /// </summary>
        public void OnAdClose(ExpressAd ad)
        {
            // Closing counts as completion for analytics.
            EventUtils.onEventAdComplete(entity);
        }
    }


}
