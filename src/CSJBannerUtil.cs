/*
 * Loads banner ads through the ad SDK into a static queue and shows them one at a time. Pull,
 * show, click and close events are reported for the AdEntity each call was given.
 * LoadCacheBannerAd queues at most one ad per successful load. ShowCacheBannerAd disposes the
 * banner shown last, takes the oldest queued ad and gives it a new listener bound to the show's
 * entity and callback. A show with an empty queue calls back false at once, so loads have to come
 * first.
 */
using ByteDance.Union;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton that loads Pangle banner ads into a shared queue and shows the oldest one on demand.
/// </summary>
public class CSJBannerUtil
{
    private static readonly CSJBannerUtil singleInstance = new CSJBannerUtil();
    /// <summary>
    /// Static and shared by every load; ads leave it only through ShowCacheBannerAd.
    /// </summary>
    private static Queue<ExpressAd> bannerCacheList = new Queue<ExpressAd>();

    private ExpressAd csjBannerAd;


    private CSJBannerUtil() { }
    public static CSJBannerUtil Instance
    {
        get
        {
            return singleInstance;
        }
    }

    public void CloseBannerAd()
    {
        if (csjBannerAd != null)
        {
            csjBannerAd.Dispose();
        }
    }

    //加载banner缓存
    public void LoadCacheBannerAd(AdEntity entity, Action<bool> callback)
    {
        // Asks for one ad at a 375 by 60 size.
        AdSlot adSlot = new AdSlot.Builder()
            .SetCodeId(entity.codeId)
            .SetExpressViewAcceptedSize(375, 60)
            .SetAdCount(1)
            .Build();
        // Load events only; errors here count as pull failures.
        SDK.CreateAdNative().LoadExpressBannerAd(adSlot, new BannerListener(entity, callback));
    }

    //展示banner缓存
    public void ShowCacheBannerAd(AdEntity entity, Action<bool> callback)
    {
        // The previous banner is disposed even when the queue turns out to be empty.
        CloseBannerAd();
        if (bannerCacheList.Count > 0)
        {
            csjBannerAd = bannerCacheList.Dequeue();
            // Show events go to this call's callback; render errors count as show failures.
            csjBannerAd.SetExpressInteractionListener(new BannerListener(entity, callback));
            csjBannerAd.ShowExpressAd(0, 0);
        }
        else
        {
            callback(false);
            Debug.Log("CSJ Banner广告没有缓存数据了");
        }
    }


    /// <summary>
    /// One class serves both roles: a load's listener carries the load call's entity and callback,
    /// and a show's listener carries the show call's.
    /// </summary>
    private sealed class BannerListener : IExpressAdListener, IExpressAdInteractionListener
    {
        AdEntity entity;
        private Action<bool> callback;
        public BannerListener(AdEntity entity, Action<bool> callback)
        {
            this.entity = entity;
            this.callback = callback;
        }

        public void OnExpressAdLoad(List<ExpressAd> ads)
        {
            // An empty result calls back false without reporting a pull event.
            if (ads.Count == 0)
            {
                callback(false);
                return;
            }
            EventUtils.onEventPullSuccess(entity);
            // Only the first ad is queued.
            bannerCacheList.Enqueue(ads[0]);
            callback(true);
        }

        public void OnError(int code, string message)
        {
            EventUtils.onEventPullFail(entity, code.ToString(), message);
            Debug.unityLogger.Log("AdManager", "CSJ Banner OnError " + code + " " + message);
            callback(false);
        }

        public void OnAdViewRenderError(ExpressAd ad, int code, string message)
        {
            EventUtils.onEventShowFail(entity);
            Debug.unityLogger.Log("AdManager", "CSJ Banner OnAdViewRenderError " + code + " " + message);
            callback(false);
        }

        public void OnAdViewRenderSucc(ExpressAd ad, float width, float height)
        {
        }

        public void OnAdShow(ExpressAd ad)
        {
            EventUtils.onEventShowSuccess(entity);
            // The callback can run twice per banner: once on load and once on show.
            callback(true);
        }

        public void OnAdClicked(ExpressAd ad)
        {
            EventUtils.onEventAdClick(entity);
        }

        /// <summary>
        /// Closing the banner is reported as the ad's completion.
        /// </summary>
        public void OnAdClose(ExpressAd ad)
        {
            EventUtils.onEventAdComplete(entity);
        }
    }


}
