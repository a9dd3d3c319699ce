/*
 * Loads GDT interstitial ads into one static FIFO queue shared by every slot and shows them on
 * request. LoadCacheInterstitialAd attaches a listener that, on OnAdLoaded, enqueues the ad and
 * reports true. PlayCacheInterstitialAd dequeues the oldest ad, attaches a new listener bound to
 * the play's callback and shows it. Both roles use the same listener class, so which callback an
 * event reaches depends on the listener attached last.
 */
using Tencent.GDT;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

public class GDTInterstitialAdUtil
{
    private static readonly GDTInterstitialAdUtil singleInstance = new GDTInterstitialAdUtil();
    /// <summary>
    /// Not keyed by slot: a play uses the oldest loaded ad regardless of the entity passed in.
    /// </summary>
    private static Queue<UnifiedInterstitialAd> interstitialAdCacheList = new Queue<UnifiedInterstitialAd>();
    private GDTInterstitialAdUtil() { }
    public static GDTInterstitialAdUtil Instance
    {
        get
        {
            return singleInstance;
        }
    }


    public void LoadCacheInterstitialAd(AdEntity entity, Action<bool> callback)
    {
        UnifiedInterstitialAd iad = new UnifiedInterstitialAd(entity.codeId);
        iad.SetListener(new UnifiedInterstitialAdListener(entity, iad, callback));
        // Nothing is queued until OnAdLoaded; a failed load reports false through OnError.
        iad.LoadAd();
    }

    public void PlayCacheInterstitialAd(AdEntity entity, Action<bool> callback)
    {
        // With an empty queue the callback gets false at once and no SDK call is made.
        if (interstitialAdCacheList.Count > 0)
        {
            UnifiedInterstitialAd iad = interstitialAdCacheList.Dequeue();
            // The new listener takes over, so exposure and error events go to this play's callback
            // rather than the load's.
            iad.SetListener(new UnifiedInterstitialAdListener(entity, iad, callback));
            iad.Show();
        }
        else
        {
            callback(false);
            Debug.Log("GDT 插屏广告没有缓存数据了");
        }
    }

    private sealed class UnifiedInterstitialAdListener : IUnifiedInterstitialAdListener
    {
        AdEntity entity;
        private UnifiedInterstitialAd ad;
        private Action<bool> callback;
        public UnifiedInterstitialAdListener(AdEntity entity, UnifiedInterstitialAd ad, Action<bool> callback)
        {
            this.entity = entity;
            this.ad = ad;
            this.callback = callback;
        }

        /* Pull more event */
        public void OnAdLoaded()
        {
            EventUtils.onEventPullSuccess(entity);
            // The ad comes from the listener's own field, which is why each listener is built with
            // the ad it serves.
            interstitialAdCacheList.Enqueue(ad);
            callback(true);
        }

        /* Load failure events */
        public void OnError(AdError error)
        {
            EventUtils.onEventPullFail(entity, error.GetErrorCode().ToString(), error.GetErrorMsg());
            callback(false);
        }

        /* Show ad successful events */
        public void OnAdShown()
        {
            EventUtils.onEventShowSuccess(entity);
        }


        /* Advertising exposure events */
        public void OnAdExposured()
        {
            // For a play-time listener this is where the play's callback receives true; close and
            // most video events are ignored.
            callback(true);
        }

        /* Advertising click events */
        public void OnAdClicked()
        {
            EventUtils.onEventAdClick(entity);
        }

        /* Ad leaves automatically */
        public void OnAdLeaveApp()
        {
        }

        /* The ad closed. */
        public void OnAdClosed()
        {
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
        }

        /* Video paused */
        public void OnVideoPaused()
        {
        }

        /* Video normal end */
        public void OnVideoCompleted()
        {
        }

        /* Error during the video playback. */
        public void OnVideoError()
        {
            // Playback errors are recorded as show failures but do not call the callback.
            EventUtils.onEventShowFail(entity);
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
