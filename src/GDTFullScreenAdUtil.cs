/*
 * Caches loaded GDT full-screen video ads in per-slot FIFO queues keyed by codeGroup followed by
 * codeId, and plays them back on request. LoadCacheFullScreeVideoAd creates an ad whose load-time
 * listener stores it under that key once loaded. PlayCacheFullScreeVideoAd takes the oldest ad for
 * the same key, swaps in a play-time listener that forwards SDK events to the caller's
 * ZXADFullScreenVideoListener, and shows it unmuted. Which constructor built a listener decides
 * its role: only the load-time one holds the ad and this util, and only the play-time one holds a
 * caller listener.
 */
using Tencent.GDT;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

public class GDTFullScreenAdUtil
{
    private static readonly GDTFullScreenAdUtil singleInstance = new GDTFullScreenAdUtil();
    /// <summary>
    /// Keys join codeGroup and codeId, for example "g" and "42" give "g42"; load and play must
    /// build that same key.
    /// </summary>
    private Dictionary<string, Queue<UnifiedInterstitialAd>> mFSVideoCacheMap = new Dictionary<string, Queue<UnifiedInterstitialAd>>();
    private GDTFullScreenAdUtil() { }
    public static GDTFullScreenAdUtil Instance
    {
        get
        {
            return singleInstance;
        }
    }

    public void LoadCacheFullScreeVideoAd(AdEntity entity, Action<bool> callback)
    {
        UnifiedInterstitialAd iad = new UnifiedInterstitialAd(entity.codeId);
        iad.SetListener(new UnifiedInterstitialAdListener(entity, this, iad, callback));
        iad.LoadFullScreenAd();
    }

    public void PlayCacheFullScreeVideoAd(AdEntity entity, ZXADFullScreenVideoListener listener, Action<bool> callback)
    {
        // Null when nothing is cached for the key, which leads to callback(false) and no SDK call.
        UnifiedInterstitialAd iad = GetFSVideoAd(entity.codeGroup+entity.codeId);
        if (iad != null)
        {
            iad.SetListener(new UnifiedInterstitialAdListener(entity, listener, callback));
            iad.SetVideoMuted(false);
            iad.ShowFullScreenAd();
        }
        else
        {
            callback(false);
            Debug.Log("GDT 全屏视频 缓存不存在");
        }
    }


    /// <summary>
    /// Adds the ad to the tail of the key's queue, creating the queue on first use; an empty key
    /// stores nothing, though OnAdLoaded still reports true.
    /// </summary>
    private void SetFSVideoAd(string codeId, UnifiedInterstitialAd video)
    {
        if (codeId == null || codeId == "")
        {
            return;
        }
        Queue<UnifiedInterstitialAd> videoList;
        if (mFSVideoCacheMap.ContainsKey(codeId))
        {
            videoList = mFSVideoCacheMap[codeId];
        }
        else
        {
            videoList = new Queue<UnifiedInterstitialAd>();
        }
        videoList.Enqueue(video);
        // Writing back matters only for a new queue; for an existing key it stores the same queue
        // again.
        mFSVideoCacheMap[codeId] = videoList;
    }



    /// <summary>
    /// Removes and returns the oldest ad for the key, so each cached ad plays at most once; null if
    /// the key is unknown or its queue is empty.
    /// </summary>
    private UnifiedInterstitialAd GetFSVideoAd(string codeId)
    {
        if (mFSVideoCacheMap.ContainsKey(codeId))
        {
            Queue<UnifiedInterstitialAd> cache = mFSVideoCacheMap[codeId];
            if (cache != null && cache.Count > 0)
            {
                return cache.Dequeue();
            }
        }
        return null;
    }


    private sealed class UnifiedInterstitialAdListener : IUnifiedInterstitialAdListener
    {
        AdEntity entity;
        private GDTFullScreenAdUtil example;
        private UnifiedInterstitialAd ad;
        private ZXADFullScreenVideoListener listener;
        private Action<bool> callback;
        /// <summary>
        /// True only for play-time listeners and stays true until OnVideoCompleted, so a close
        /// before the video ends is reported as a skip.
        /// </summary>
        private bool isSkipAd;
        /// <summary>
        /// Load-time constructor: keeps the ad and this util so OnAdLoaded can cache it; listener
        /// stays null, so playback events reach no caller listener.
        /// </summary>
        public UnifiedInterstitialAdListener(AdEntity entity, GDTFullScreenAdUtil example, UnifiedInterstitialAd ad, Action<bool> callback)
        {
            this.entity = entity;
            this.example = example;
            this.ad = ad;
            this.callback = callback;
        }
        /// <summary>
        /// Play-time constructor: with no ad reference, OnAdLoaded does nothing if the SDK fires it
        /// during play.
        /// </summary>
        public UnifiedInterstitialAdListener(AdEntity entity,ZXADFullScreenVideoListener listener, Action<bool> callback)
        {
            this.isSkipAd = true;
            this.entity = entity;
            this.listener = listener;
            this.callback = callback;
        }



        /* Pull more event */
        public void OnAdLoaded()
        {
            EventUtils.onEventPullSuccess(entity);
            if (ad != null)
            {
                // Stored before the callback so a caller that plays at once on true finds the ad.
                example.SetFSVideoAd(entity.codeGroup + entity.codeId, ad);
                callback(true);
            }
        }


        /* Load failure events */
        public void OnError(AdError error)
        {
            EventUtils.onEventPullFail(entity, error.GetErrorCode().ToString(), error.GetErrorMsg());
            callback(false);
            Debug.unityLogger.Log("AdManager", "GDT 全屏视频 Error " + error.GetErrorCode() + " meg " + error.GetErrorMsg());
        }

        /* Show ad successful events */
        public void OnAdShown()
        {
            
        }


        /* Advertising exposure events */
        public void OnAdExposured()
        {
            EventUtils.onEventShowSuccess(entity);
            if (listener != null)
            {
                listener.onAdShow();
            }
        }

        /* Advertising click events */
        public void OnAdClicked()
        {
            EventUtils.onEventAdClick(entity);
            if (listener != null)
            {
                listener.onAdVideoBarClick();
            }
        }

        /* Ad leaves automatically */
        public void OnAdLeaveApp()
        {
        }

        /* The ad closed. */
        public void OnAdClosed()
        {
            EventUtils.onEventAdComplete(entity);
            if (listener != null)
            {
                // Order on close: onAdSkip first when the video did not finish, then onAdClose in
                // every case.
                if (isSkipAd)
                {
                    listener.onAdSkip();
                }
                listener.onAdClose();
            }
        }

        /* Video cache is successful */
        public void OnVideoCached()
        {
         
        }

        /* Video initialization is complete */
        public void OnVideoInit()
        {
         
        }

        /* The video begins to load. */
        public void OnVideoLoading()
        {
           
        }

        /* Video starts */
        public void OnVideoStarted()
        {
            if (listener != null)
            {
                // The caller's success signal comes when the video starts, not when it completes.
                listener.onSuccess();
            }
        }

        /* Video paused */
        public void OnVideoPaused()
        {
            
        }

        /* Video normal end */
        public void OnVideoCompleted()
        {
            isSkipAd = false;
        }

        /* Error during the video playback. */
        public void OnVideoError()
        {
            EventUtils.onEventShowFail(entity);
            if (listener != null)
            {
                listener.onError("GDT 全屏视频播放失败");
            }
            // Playback errors also send false to the play callback, after the caller's listener
            // hears onError.
            callback(false);
        }

        /* Ad details page display */
        public void OnVideoDetailPageShown()
        {
         
        }

        /* Ad details page is closed */
        public void OnVideoDetailPageClosed()
        {
           
        }
    }

}
