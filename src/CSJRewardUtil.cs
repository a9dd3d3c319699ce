using ByteDance.Union;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton caching Pangle rewarded video ads per key of codeGroup plus codeId, first in first out.
/// </summary>
public class CSJRewardUtil
{
    private static readonly CSJRewardUtil singleInstance = new CSJRewardUtil();

    private Dictionary<string, Queue<RewardVideoAd>> mRewardCacheMap = new Dictionary<string, Queue<RewardVideoAd>>();


    private CSJRewardUtil() { }
    public static CSJRewardUtil Instance
    {
        get
        {
            return singleInstance;
        }
    }

    public void LoadCacheRewardAd(AdEntity entity, Action<bool> callback)
    {
        AdSlot adSlot = new AdSlot.Builder()
            .SetCodeId(entity.codeId)
            .SetImageAcceptedSize(1080, 1920)
            .Build();
        SDK.CreateAdNative().LoadRewardVideoAd(adSlot, new RewardVideoAdListener(this, entity, callback));
    }

    public void playCacheRewardAd(AdEntity entity, ZXADRewardVideoListener listener, Action<bool> callback)
    {
        // Key must match the one in OnRewardVideoCached; e.g. group "g" and id "7" give "g7".
        RewardVideoAd rewardVideoAD = GetRewardVideoAd(entity.codeGroup + entity.codeId);
        if (rewardVideoAD != null)
        {
            // Play events go to the caller's listener and this call's callback.
            rewardVideoAD.SetRewardAdInteractionListener(new RewardAdInteractionListener(listener, entity, callback));
            rewardVideoAD.ShowRewardVideoAd();
        }
        else
        {
            callback(false);
            Debug.Log("CSJ 激励视频 缓存不存在");
        }
    }



    private void SetRewardVideoAd(string codeId, RewardVideoAd reward)
    {
        // Null or empty keys are ignored and the ad is dropped.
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
        mRewardCacheMap[codeId] = videoList;
    }



    /// <summary>
    /// Null when absent or empty; a returned ad leaves the cache.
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


    /// <summary>
    /// Load events: errors here are pull failures, and the ad is cached once its video is.
    /// </summary>
    private sealed class RewardVideoAdListener : IRewardVideoAdListener
    {
        private CSJRewardUtil csjAdUtils;
        AdEntity entity;
        private RewardVideoAd rewardVideo;
        private Action<bool> callback;
        public RewardVideoAdListener(CSJRewardUtil csjAdUtils, AdEntity entity, Action<bool> callback)
        {
            this.csjAdUtils = csjAdUtils;
            this.entity = entity;
            this.callback = callback;
        }

        public void OnError(int code, string message)
        {
            EventUtils.onEventPullFail(entity, code.ToString(), message);
            callback(false);
            Debug.unityLogger.Log("AdManager", entity.adPlatform + " 激励视频 Error Group" + entity.codeGroup + " Code " + code + " msg" + message);
        }

        /* The ad is loaded; its video may still be downloading */
        public void OnRewardVideoAdLoad(RewardVideoAd ad)
        {
            rewardVideo = ad;
        }

        /* Cached successful */
        public void OnRewardVideoCached()
        {
            EventUtils.onEventPullSuccess(entity);
            csjAdUtils.SetRewardVideoAd(entity.codeGroup + entity.codeId, rewardVideo);
            callback(true);
        }
    }


    /// <summary>
    /// Play events: errors here are show failures.
    /// </summary>
    private sealed class RewardAdInteractionListener : IRewardAdInteractionListener
    {
        AdEntity entity;
        private Action<bool> callback;
        private ZXADRewardVideoListener listener;
        public RewardAdInteractionListener(ZXADRewardVideoListener listener, AdEntity entity, Action<bool> callback)
        {
            this.listener = listener;
            this.entity = entity;
            this.callback = callback;
        }

        /* Ad shows; Pangle has no separate exposure event, so onSuccess follows onAdShow */
        public void OnAdShow()
        {
            EventUtils.onEventShowSuccess(entity);
            listener.onAdShow();
            listener.onSuccess();
            callback(true);
        }

        /* Advertising clicks */
        public void OnAdVideoBarClick()
        {
            EventUtils.onEventAdClick(entity);
            listener.onAdVideoBarClick();
        }

        /* The ad is closed */
        public void OnAdClose()
        {
            listener.onAdClose();
        }

        /* Video playback completes */
        public void OnVideoComplete()
        {

        }

        public void OnVideoError()
        {
            EventUtils.onEventShowFail(entity);
            listener.onError("CSJ RewardVideo 播放失败");
            callback(false);
            Debug.unityLogger.Log("AdManager", entity.adPlatform + " 激励视频 播放失败 Group" + entity.codeGroup);
        }

        /* Rewards can be issued events */
        public void OnRewardVerify(bool rewardVerify, int rewardAmount, string rewardName)
        {
            // Completion is counted on the reward event, not on close.
            if (rewardVerify)
            {
                EventUtils.onEventAdComplete(entity);
            }
        }
    }


}
