/*
 * Singleton that preloads YLB rewarded videos and keeps the loaded ones in FIFO queues, keyed by
 * codeGroup followed by codeId. LoadCacheRewardAd starts a load whose listener, on success, queues
 * the ad and reports true. playCacheRewardAd dequeues the oldest ready ad for the same key,
 * attaches a play listener and shows it, or reports false at once when nothing is queued. Each
 * cached ad is therefore shown at most once, and both paths record analytics events through
 * EventUtils.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;


public class YLBRewardAdUtil
{
    private static readonly YLBRewardAdUtil singleInstance = new YLBRewardAdUtil();
    /// <summary>
    /// The key is codeGroup and codeId joined with no separator; for example, codeGroup "reward"
    /// and codeId "123" give "reward123".
    /// </summary>
    private Dictionary<string, Queue<YLBRewardAD>> mRewardCacheMap = new Dictionary<string, Queue<YLBRewardAD>>();

    private YLBRewardAdUtil()
    {
    }

    public static YLBRewardAdUtil Instance
    {
        get
        {
            return singleInstance;
        }
    }
    /// <summary>
    /// Keeps the entity, the wrapper being loaded and the caller's callback, so that a finished
    /// load caches exactly that wrapper.
    /// </summary>
    private class RewardVideoAdLoadListener : IYLBRewardVideoAdLoadListener {
        private YLBRewardAdUtil adUtil;
        
        private AdEntity entity;

        private YLBRewardAD rewardVideo;
        private Action<bool> callback;
        public RewardVideoAdLoadListener(YLBRewardAdUtil adUtil, AdEntity entity,YLBRewardAD rewardVideo,Action<bool> callback) {
            this.adUtil = adUtil;
            this.entity = entity;
            this.rewardVideo = rewardVideo;
            this.callback = callback;
        }
        /// <summary>
        /// A failed load caches nothing; it logs, records the pull failure and then reports false.
        /// </summary>
        public void onError(int code, string message) {
            Debug.unityLogger.Log(entity.codeGroup + " codeID " + entity.codeId + "YLB Error code" + code + "message" + message);
            EventUtils.onEventPullFail(entity,code.ToString(),message);
            callback(false);
        }

        public void onLoad() {
            EventUtils.onEventPullSuccess(entity);
            // Caching happens before the callback, so a caller that plays from inside
            // callback(true) finds the ad already queued.
            adUtil.SetRewardVideoAd(entity.codeGroup + entity.codeId, rewardVideo);
            callback(true);
        }
    }

    public void LoadYLBAd()
    {
        
    }


    /// <summary>
    /// Each call creates a fresh wrapper, so several successful loads for one entity queue several
    /// ads under the same key.
    /// </summary>
    public void LoadCacheRewardAd(AdEntity entity,Action<bool> callback)
    {
        YLBRewardAD rewardVideo = new YLBRewardAD();
        rewardVideo.SetLoadListener(new RewardVideoAdLoadListener(this,entity,rewardVideo,callback));
        rewardVideo.LoadAd(entity.codeId,entity.codeGroup);
    }

    private class RewardVideoAdListener : IYLBRewardVideoAdListener {
        private AdEntity entity;
        private Action<bool> callback;
        private ZXADRewardVideoListener listener;
        public RewardVideoAdListener(AdEntity entity, Action<bool> callback, ZXADRewardVideoListener listener) {
            this.entity = entity;
            this.callback = callback;
            this.listener = listener;
        }
        public void onAdClick() {
            EventUtils.onEventAdClick(entity);
            listener.onAdVideoBarClick();
        }

        public void onAdClose() {
            listener.onAdClose();
        }

        public void onAdShow() {
            // Here callback(true) means the ad appeared, and onError reports false, so the
            // callback reflects showing rather than reward.
            callback(true);
            EventUtils.onEventShowSuccess(entity);
            listener.onAdShow();
        }

        public void onError(string message) {
            callback(false);
            EventUtils.onEventShowFail(entity);
            listener.onError(message);
        }

        /// <summary>
        /// Reward verification is ignored; the caller learns of completion only through
        /// onVideoComplete calling listener.onSuccess.
        /// </summary>
        public void onRewardVerify(bool rewardVerify, int rewardAmount, string rewardName) {
        }

        public void onVideoComplete() {
            EventUtils.onEventAdComplete(entity);
            listener.onSuccess();
        }
    }
    public void playCacheRewardAd(AdEntity entity,ZXADRewardVideoListener listener,Action<bool> callback)
    {
        // Dequeuing removes the ad from the cache whether or not showing it succeeds later.
        YLBRewardAD reward = GetRewardVideoAd(entity.codeGroup + entity.codeId);
        if (reward != null)
        {
            Debug.unityLogger.Log("AdManager",(entity.codeGroup + "YLB Not NUll"));
            reward.SetPlayListener(new RewardVideoAdListener(entity,callback,listener));
            reward.ShowAD(entity.codeId,entity.codeGroup);
        }
        else
        {
            Debug.unityLogger.Log("AdManager",(entity.codeGroup + "YLB NUll"));
            // No cached ad exists for this key, so this reports false immediately and does not
            // start a load.
            callback(false);
        }
    }

    private void SetRewardVideoAd(string codeId, YLBRewardAD reward)
    {
        // A null or empty key drops the loaded ad. With codeGroup + codeId as the key, this
        // happens only when both parts join to an empty string.
        if (codeId == null || codeId == "")
        {
            return;
        }
        Queue<YLBRewardAD> list;
        if (mRewardCacheMap.ContainsKey(codeId))
        {
            list = mRewardCacheMap[codeId];
        }
        else
        {
            list = new Queue<YLBRewardAD>();
        }
        list.Enqueue(reward);
        // Storing the queue back matters only for a new queue; for an existing one it writes back
        // the same reference.
        mRewardCacheMap[codeId] = list;
    }
    private YLBRewardAD GetRewardVideoAd(string codeId)
    {
        if (mRewardCacheMap.ContainsKey(codeId))
        {
            Queue<YLBRewardAD> list = mRewardCacheMap[codeId];
            // A drained key stays in the map with an empty queue and yields null, just like an
            // unknown key.
            if (list != null && list.Count > 0)
            {
                return list.Dequeue();
            }
        }
        return null;
    }
}
