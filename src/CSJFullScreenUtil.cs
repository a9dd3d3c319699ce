using ByteDance.Union;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton caching Pangle full-screen video ads per key of codeGroup plus codeId, each key with
/// its own first-in first-out queue.
/// </summary>
public class CSJFullScreenUtil
{
    private static readonly CSJFullScreenUtil singleInstance = new CSJFullScreenUtil();
    private Dictionary<string, Queue<FullScreenVideoAd>> mFSVideoCacheMap = new Dictionary<string, Queue<FullScreenVideoAd>>();
    private CSJFullScreenUtil() { }
    public static CSJFullScreenUtil Instance
    {
        get
        {
            return singleInstance;
        }
    }

    public void LoadCacheFullScreeVideoAd(AdEntity entity, Action<bool> callback)
    {
        // The loading listener holds this util, so OnFullScreenVideoAdLoad can file the ad into
        // the map.
        AdSlot adSlot = new AdSlot.Builder()
            .SetCodeId(entity.codeId)
            .SetImageAcceptedSize(1080, 1920)
            .Build();
        SDK.CreateAdNative().LoadFullScreenVideoAd(adSlot, new FullScreenVideoAdListener(entity, this, callback));
    }

    public void PlayCacheFullScreeVideoAd(AdEntity entity, ZXADFullScreenVideoListener listener, Action<bool> callback)
    {
        // The key must be built the same way as in OnFullScreenVideoAdLoad, or the ad is never
        // found; e.g. group "a" and id "1" give "a1".
        FullScreenVideoAd ad = GetFSVideoAd(entity.codeGroup + entity.codeId);
        if (ad != null)
        {
            // The play listener starts with isSkipAd true until playback completes.
            ad.SetFullScreenVideoAdInteractionListener(new FullScreenVideoAdInteractionListener(entity, listener, callback));
            ad.ShowFullScreenVideoAd();
        }
        else
        {
            callback(false);
            Debug.Log("CSJ 全屏视频 缓存不存在");
        }
    }


    private void SetFSVideoAd(string codeId, FullScreenVideoAd video)
    {
        // Null or empty keys are dropped, and the ad is lost.
        if (codeId == null || codeId == "")
        {
            return;
        }
        Queue<FullScreenVideoAd> videoList;
        if (mFSVideoCacheMap.ContainsKey(codeId))
        {
            videoList = mFSVideoCacheMap[codeId];
        }
        else
        {
            videoList = new Queue<FullScreenVideoAd>();
        }
        videoList.Enqueue(video);
        mFSVideoCacheMap[codeId] = videoList;
    }



    /// <summary>
    /// Returns null when the key is absent or its queue is empty; a returned ad is removed from the
    /// cache.
    /// </summary>
    private FullScreenVideoAd GetFSVideoAd(string codeId)
    {
        if (mFSVideoCacheMap.ContainsKey(codeId))
        {
            Queue<FullScreenVideoAd> cache = mFSVideoCacheMap[codeId];
            if (cache != null && cache.Count > 0)
            {
                return cache.Dequeue();
            }
        }
        return null;
    }


    /// <summary>
    /// Load events.
    /// </summary>
    private sealed class FullScreenVideoAdListener : IFullScreenVideoAdListener
    {
        AdEntity entity;
        private CSJFullScreenUtil example;
        private Action<bool> callback;
        public FullScreenVideoAdListener(AdEntity entity, CSJFullScreenUtil example, Action<bool> callback)
        {
            this.entity = entity;
            this.example = example;
            this.callback = callback;
        }

        /* Load failure events */
        public void OnError(int code, string message)
        {
            EventUtils.onEventPullFail(entity, code.ToString(), message);
            callback(false);
            Debug.unityLogger.Log("AdManager", "CSJ 全屏视频 Error " + code + " meg " + message);
        }

        /* Pull more event */
        public void OnFullScreenVideoAdLoad(FullScreenVideoAd ad)
        {
            EventUtils.onEventPullSuccess(entity);
            // Stored before the callback so a caller that plays at once on true finds the ad.
            example.SetFSVideoAd(entity.codeGroup + entity.codeId, ad);
            callback(true);
        }

        /* Video cache is successful */
        public void OnFullScreenVideoCached()
        {

        }
    }


    /// <summary>
    /// Play events, sent on to the caller's listener.
    /// </summary>
    private sealed class FullScreenVideoAdInteractionListener : IFullScreenVideoAdInteractionListener
    {
        AdEntity entity;
        private ZXADFullScreenVideoListener listener;
        private Action<bool> callback;
        private bool isSkipAd;
        public FullScreenVideoAdInteractionListener(AdEntity entity, ZXADFullScreenVideoListener listener, Action<bool> callback)
        {
            // A skip is assumed until OnVideoComplete clears it, so a close before the end
            // reports onAdSkip.
            this.isSkipAd = true;
            this.entity = entity;
            this.listener = listener;
            this.callback = callback;
        }

        /* Ad shows; the video starts with it, so onSuccess follows onAdShow */
        public void OnAdShow()
        {
            EventUtils.onEventShowSuccess(entity);
            listener.onAdShow();
            listener.onSuccess();
        }

        /* Advertising click events */
        public void OnAdVideoBarClick()
        {
            EventUtils.onEventAdClick(entity);
            listener.onAdVideoBarClick();
        }

        /* The ad closed. */
        public void OnAdClose()
        {
            EventUtils.onEventAdComplete(entity);
            if (isSkipAd)
            {
                listener.onAdSkip();
            }
            // onAdClose always follows, after onAdSkip when the video did not finish.
            listener.onAdClose();
        }

        /* Video normal end */
        public void OnVideoComplete()
        {
            isSkipAd = false;
        }

        /* Video skipped; isSkipAd is still true, so the close reports it */
        public void OnSkippedVideo()
        {

        }

        /* Error during the video playback. */
        public void OnVideoError()
        {
            EventUtils.onEventShowFail(entity);
            listener.onError("CSJ 全屏视频播放失败");
            callback(false);
        }
    }

}
