/*
 * Caches GDT reward video ads in per-slot FIFO queues keyed by codeGroup followed by codeId and
 * plays them through a caller-supplied ZXADRewardVideoListener. LoadCacheRewardAd creates an ad
 * with a load-time listener; the ad is cached, and the load callback gets true, only when its
 * video has been cached, not when the ad data arrives. playCacheRewardAd dequeues the oldest ad
 * for the key and swaps in a play-time listener that turns SDK show, exposure, click, close and
 * error events into calls on the caller's listener. The isLoad flag set at construction decides
 * which role a listener plays.
 */
using Tencent.GDT;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

public class GDTRewardAdUtil
{
    private static readonly GDTRewardAdUtil singleInstance = new GDTRewardAdUtil();

    /// <summary>
    /// Same key scheme as playback: codeGroup "g" plus codeId "7" gives key "g7".
    /// </summary>
    private Dictionary<string, Queue<RewardVideoAd>> mRewardCacheMap = new Dictionary<string, Queue<RewardVideoAd>>();

    private GDTRewardAdUtil() { }
    public static GDTRewardAdUtil Instance
    {
        get
        {
            return singleInstance;
        }
    }

    public void LoadCacheRewardAd(AdEntity entity, Action<bool> callback)
    {
        RewardVideoAd rewardVideoAD = new RewardVideoAd(entity.codeId);
        rewardVideoAD.SetListener(new RewardVideoAdListener(this, entity, rewardVideoAD, callback, true));
        rewardVideoAD.SetVideoMuted(false);
        rewardVideoAD.LoadAd();
    }

    public void playCacheRewardAd(AdEntity entity, ZXADRewardVideoListener listener, Action<bool> callback)
    {
        // Null when nothing is cached for the key; then only callback(false) runs.
        RewardVideoAd rewardVideoAD = GetRewardVideoAd(entity.codeGroup + entity.codeId);
        if (rewardVideoAD != null)
        {
            rewardVideoAD.SetListener(new RewardVideoAdListener(listener, entity, callback, false));
            rewardVideoAD.SetVideoMuted(false);
            rewardVideoAD.ShowAD();
        }
        else
        {
            callback(false);
            Debug.Log("GDT 激励视频 缓存不存在");
        }
    }



    private void SetRewardVideoAd(string codeId, RewardVideoAd reward)
    {
        // An empty key stores nothing, though OnVideoCached still reports true.
        if (codeId == null || codeId == "")
        {
            return;
        }
        Queue<RewardVideoAd> videoList;
        if (mRewardCacheMap.ContainsKey(codeId))
        {
            videoList = mRewardCacheMap[codeId];
        }
        else
        {
            videoList = new Queue<RewardVideoAd>();
        }
        videoList.Enqueue(reward);
        // Needed only for a new queue; an existing queue is changed in place.
        mRewardCacheMap[codeId] = videoList;
    }



    /// <summary>
    /// Dequeues, so an ad is handed out at most once.
    /// </summary>
    private RewardVideoAd GetRewardVideoAd(string codeId)
    {
        if (mRewardCacheMap.ContainsKey(codeId))
        {
            Queue<RewardVideoAd> cache = mRewardCacheMap[codeId];
            if (cache != null && cache.Count > 0)
            {
                return cache.Dequeue();
            }
        }
        return null;
    }


    private sealed class RewardVideoAdListener : IRewardVideoAdListener
    {
        bool isLoad;
        private GDTRewardAdUtil gdtAdUtils;
        AdEntity entity;
        private RewardVideoAd rewardVideo;
        private Action<bool> callback;
        private ZXADRewardVideoListener listener;
        /// <summary>
        /// Load-time constructor, used with isLoad true: holds the ad and this util so
        /// OnVideoCached can store it.
        /// </summary>
        public RewardVideoAdListener(GDTRewardAdUtil gdtAdUtils, AdEntity entity, RewardVideoAd reward, Action<bool> callback, bool isLoad)
        {
            this.isLoad = isLoad;
            this.entity = entity;
            this.gdtAdUtils = gdtAdUtils;
            this.rewardVideo = reward;
            this.callback = callback;
        }
        /// <summary>
        /// Play-time constructor: gdtAdUtils and rewardVideo stay null, which is why OnVideoCached
        /// checks isLoad before using them.
        /// </summary>
        public RewardVideoAdListener(ZXADRewardVideoListener listener, AdEntity entity, Action<bool> callback, bool isLoad)
        {
            this.isLoad = isLoad;
            this.entity = entity;
            this.listener = listener;
            this.callback = callback;
        }


        /* Advertising clicks */
        public void OnAdClicked()
        {
            EventUtils.onEventAdClick(entity);
            if (listener != null)
            {
                listener.onAdVideoBarClick();
            }
        }

        /* The ad is closed */
        public void OnAdClosed()
        {
            if (listener != null)
            {
                listener.onAdClose();
            }
        }

        /* Advertising exposure */
        public void OnAdExposured()
        {
          //  广告曝光回调
            if (listener != null)
            {
                // The caller's onSuccess is tied to exposure; the reward itself is only recorded
                // in OnRewarded.
                listener.onSuccess();
            }
        }

        /* Advertising readiness */
        public void OnAdLoaded()
        {
        }

        /* Ad shows */
        public void OnAdShown()
        {
            EventUtils.onEventShowSuccess(entity);
            if (listener != null)
            {
                listener.onAdShow();
                // Only play-time listeners hold a caller listener, so the callback gets true on
                // show only during play.
                callback(true);
            }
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
           
            if (listener != null)
            {
                listener.onError("GDT RewardVideo ErrorCode" + error.GetErrorCode() + " Msg:" + error.GetErrorMsg());
            }
            // Runs in both roles, after the failure is recorded and the caller's listener
            // notified.
            callback(false);
            Debug.unityLogger.Log("AdManager", entity.adPlatform + " 激励视频 Error Group" + entity.codeGroup + " Code " + error.GetErrorCode() + " msg" + error.GetErrorMsg());
        }

        /* Rewards can be issued events */
        public void OnRewarded()
        {
            EventUtils.onEventAdComplete(entity);
            //激励视频播放完成
        }

        /* Cached successful */
        public void OnVideoCached()
        {
            // Caching on OnVideoCached rather than OnAdLoaded means a queued ad already has its
            // video cached by the SDK.
            if (isLoad)
            {
                EventUtils.onEventPullSuccess(entity);
                gdtAdUtils.SetRewardVideoAd(entity.codeGroup + entity.codeId, rewardVideo);
                callback(true);
            }
        }

        /* Video playback completes */
        public void OnVideoCompleted()
        {

        }
    }


}
