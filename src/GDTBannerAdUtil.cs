/*
 * Keeps one FIFO queue of loaded GDT banner ads shared by every slot, plus the banner currently on
 * screen. LoadCacheBannerAd creates a banner with a load-time listener whose OnAdLoaded adds it to
 * the queue and reports true. ShowCacheBannerAd closes the visible banner, takes the oldest queued
 * one, gives it a show-time listener and attaches its Android view. The isLoad flag on each
 * listener decides whether an error is counted as a pull failure or a show failure, and every
 * outcome reaches the caller through its Action<bool> callback.
 */
using Tencent.GDT;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

public class GDTBannerAdUtil
{
    private static readonly GDTBannerAdUtil singleInstance = new GDTBannerAdUtil();
    /// <summary>
    /// Static and not keyed by slot: a show takes the oldest loaded banner, whatever entity loaded
    /// it.
    /// </summary>
    private static Queue<UnifiedBannerAd> bannerCacheList = new Queue<UnifiedBannerAd>();

    /// <summary>
    /// The banner currently shown; CloseBannerAd acts on it, and it is null until the first
    /// successful show.
    /// </summary>
    private UnifiedBannerAd gdtBannerAd;

    private GDTBannerAdUtil() { }
    public static GDTBannerAdUtil Instance
    {
        get
        {
            return singleInstance;
        }
    }
    public void CloseBannerAd()
    {
        if (gdtBannerAd != null)
        {
            gdtBannerAd.CloseAd();
        }
    }

    //加载banner缓存
    public void LoadCacheBannerAd(AdEntity entity, Action<bool> callback)
    {
        // 375 by 60 is the size requested from the SDK for each banner.
        UnifiedBannerAd bannerAD = new UnifiedBannerAd(entity.codeId, new Tencent.GDT.AdSize(375, 60));


        bannerAD.SetListener(new BannerListener(bannerAD, entity, callback,true));
        // The banner joins the queue only when OnAdLoaded fires; nothing is queued if the load
        // ends in OnError.
        bannerAD.LoadAndShowAd();

    }

    //展示banner缓存
    public void ShowCacheBannerAd(AdEntity entity, Action<bool> callback)
    {
        // Closing first keeps at most one banner from this util visible; with an empty queue the
        // old banner is still closed and the callback gets false.
        CloseBannerAd();
        if (bannerCacheList.Count > 0)
        {
            gdtBannerAd = bannerCacheList.Dequeue();
            // Replaces the load-time listener, so later errors count as show failures and exposure
            // reports reach this caller's callback.
            gdtBannerAd.SetListener(new BannerListener(gdtBannerAd, entity, callback,false));
            AndroidDemoUtils.ShowView(gdtBannerAd.GetAndroidNativeView(), true);
        }
        else
        {
            callback(false);
            Debug.Log("GDT Banner广告没有缓存数据了");
        }
    }


    private sealed class BannerListener : IUnifiedBannerAdListener
    {
        AdEntity entity;
        private Action<bool> callback;
        private UnifiedBannerAd bannerAD;
        /// <summary>
        /// True for a listener attached at load, false for one attached at show; only OnError reads
        /// it.
        /// </summary>
        private bool isLoad;
        public BannerListener(UnifiedBannerAd bannerAD, AdEntity entity, Action<bool> callback, bool isLoad)
        {
            this.entity= entity;
            this.bannerAD = bannerAD;
            this.callback = callback;
            this.isLoad = isLoad;
        }
        public void OnAdLoaded()
        {
            EventUtils.onEventPullSuccess(entity);
            string msg = "OnAdLoaded";
            Debug.unityLogger.Log(Constants.tagForLog, msg);
            bannerCacheList.Enqueue(bannerAD);
            callback(true);
        }

        public void OnError(AdError error)
        {
            if (isLoad)
            {
                EventUtils.onEventPullFail(entity, error.GetErrorCode().ToString(), error.GetErrorMsg());
            }
            else
            {
                EventUtils.onEventShowFail(entity);
            }
            string msg = "OnError" + error.GetErrorMsg();
            Debug.unityLogger.Log(Constants.tagForLog, msg);
            callback(false);
        }

        public void OnAdExposured()
        {
            EventUtils.onEventShowSuccess(entity);
            // Exposure also sends true, so one banner can yield true once at load and again at
            // exposure.
            callback(true);
            string msg = "OnAdExposured";
            Debug.unityLogger.Log(Constants.tagForLog, msg);
            
        }

        public void OnAdClicked()
        {
            EventUtils.onEventAdClick(entity);
            string msg = "OnAdClicked";
            Debug.unityLogger.Log(Constants.tagForLog, msg);
        }

        public void OnAdLeaveApp()
        {
            string msg = "OnAdLeaveApp";
            Debug.unityLogger.Log(Constants.tagForLog, msg);
        }

        public void OnAdClosed()
        {
            EventUtils.onEventAdComplete(entity);
            string msg = "OnAdClosed";
            Debug.unityLogger.Log(Constants.tagForLog, msg);
        }

        public void OnDetailPageShown()
        {
            string msg = "OnDetailPageShown";
            Debug.unityLogger.Log(Constants.tagForLog, msg);
        }

        public void OnDetailPageClosed()
        {
            string msg = "OnDetailPageClosed";
            Debug.unityLogger.Log(Constants.tagForLog, msg);
        }
    }


}
