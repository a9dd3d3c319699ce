using ByteDance.Union;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton loading Pangle interstitial ads into one shared static queue and showing the oldest on
/// request.
/// </summary>
public class CSJInterstitialUtil
{
    private static readonly CSJInterstitialUtil singleInstance = new CSJInterstitialUtil();
    /// <summary>
    /// Shared by all slots; the entity used for show may differ from the one used to load.
    /// </summary>
    private static Queue<ExpressAd> interstitialAdCacheList = new Queue<ExpressAd>();
    private CSJInterstitialUtil() { }
    public static CSJInterstitialUtil Instance
    {
        get
        {
            return singleInstance;
        }
    }


    public void LoadCacheInterstitialAd(AdEntity entity, Action<bool> callback)
    {
        // Fixed 300 by 450 template size for every slot.
        AdSlot adSlot = new AdSlot.Builder()
            .SetCodeId(entity.codeId)
            .SetExpressViewAcceptedSize(300, 450)
            .SetAdCount(1)
            .Build();
        // Loading does not show the ad; it waits in the queue until PlayCacheInterstitialAd.
        SDK.CreateAdNative().LoadExpressInterstitialAd(adSlot, new InterstitialAdListener(entity, callback));
    }

    public void PlayCacheInterstitialAd(AdEntity entity, Action<bool> callback)
    {
        if (interstitialAdCacheList.Count > 0)
        {
            ExpressAd iad = interstitialAdCacheList.Dequeue();
            // A fresh listener sends show events to this call's callback and entity.
            iad.SetExpressInteractionListener(new InterstitialAdListener(entity, callback));
            iad.ShowExpressAd(0, 0);
        }
        else
        {
            callback(false);
            Debug.Log("CSJ 插屏广告没有缓存数据了");
        }
    }

    private sealed class InterstitialAdListener : IExpressAdListener, IExpressAdInteractionListener
    {
        AdEntity entity;
        private Action<bool> callback;
        public InterstitialAdListener(AdEntity entity, Action<bool> callback)
        {
            this.entity = entity;
            this.callback = callback;
        }

        /* Pull more event */
        public void OnExpressAdLoad(List<ExpressAd> ads)
        {
            if (ads.Count == 0)
            {
                callback(false);
                return;
            }
            EventUtils.onEventPullSuccess(entity);
            // Queued before the callback so a show on true finds it.
            interstitialAdCacheList.Enqueue(ads[0]);
            callback(true);
        }

        /* Load failure events */
        public void OnError(int code, string message)
        {
            EventUtils.onEventPullFail(entity, code.ToString(), message);
            callback(false);
        }

        /* Show ad successful events */
        public void OnAdShow(ExpressAd ad)
        {
            // Pangle's show is also the exposure, so the caller may get true once for loading and
            // again here.
            EventUtils.onEventShowSuccess(entity);
            callback(true);
        }

        /* Advertising click events */
        public void OnAdClicked(ExpressAd ad)
        {
            EventUtils.onEventAdClick(entity);
        }

        /* The ad closed. */
        public void OnAdClose(ExpressAd ad)
        {
        }

        /* Template rendered */
        public void OnAdViewRenderSucc(ExpressAd ad, float width, float height)
        {
        }

        /* Rendering failed, so the ad cannot be shown */
        public void OnAdViewRenderError(ExpressAd ad, int code, string message)
        {
            EventUtils.onEventShowFail(entity);
        }
    }
}
