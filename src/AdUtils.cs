/*
 * Wraps the ad manager for feed and rewarded-video ads, and reports watched videos to the server.
 * PlayRewardAd first asks the server whether the slot may play. Only on status 1 does it play the
 * cached reward video with a RewardAdListener. On close, that listener reloads the cache, calls
 * back true and reports the slot. On show, it logs analytics events chosen by the action name.
 * GetAdCd and ReportVideo share one static parameter dictionary, which each clears and refills
 * before its request.
 */
using System;
using System.Collections.Generic;

public class AdUtils
{
    private string Banner = "banner";
    private string Splash = "splash";
    private string Feed = "bigimage";
    private string FullVideo = "fullvideo";
    private string Reward = "video";
    private string Interstitial = "Interstitial";



    /// <summary>
    /// Reused by GetAdCd and ReportVideo. Each clears it and sets only the slot key, so no earlier
    /// request's keys are sent.
    /// </summary>
    private static Dictionary<string, object> parm = new Dictionary<string, object>();
    /// <summary>
    /// 展示缓存信息流
    /// </summary>
    public static void ShowFeedAd(string actionName)
    {
        AdManager.Instance.ShowCacheFeedAd("bigimage",actionName);
    }

    /// <summary>
    /// 关闭信息流
    /// </summary>
    public static void CloseFeedAd()
    {
        // The same bigimage feed slot is loaded again right after closing, so the next ShowFeedAd
        // has a cached ad to show.
        AdManager.Instance.CloseFeedAd();
        //重新加载信息流
        AdManager.Instance.LoadCacheFeedAd("bigimage");
    }

    /// <summary>
    /// One listener is made per play. actionName chooses the analytics event on show and is the
    /// slot reported on close. The callback gets true on close, false on error, and nothing on
    /// click or success.
    /// </summary>
    public sealed class RewardAdListener : ZXADRewardVideoListener
    {
        private Action<bool> callback;
        private string actionName;
        public RewardAdListener(string actionName, Action<bool> callback)
        {
            this.callback = callback;
            this.actionName = actionName;
        }
        public void onAdClose()
        {
            // The cache is refilled before the callback runs, so a later play has a video ready.
            // The server report goes out after the callback, whatever the callback did.
            AdManager.Instance.LoadCacheRewardVideoAd("video");
            callback(true);
            ReportVideo(actionName);
        }

        public void onAdShow()
        {
            EventUtils.OnEvent("video_show");
            // Every show logs video_show. Known action names also log a slot-specific event; an
            // unknown name logs only the generic one.
            if (actionName.Equals("unLock"))
                EventUtils.OnEvent("unlock_video_show", "解锁车辆视频曝光");
            else if (actionName.Equals("all_speed_up"))
                EventUtils.OnEvent("allspeedup_video_show", "全体加速视频曝光");
            else if (actionName.Equals("box_reward"))
                EventUtils.OnEvent("box_video_show", "宝箱视频曝光");
            else if (actionName.Equals("fkqcw_driver"))
                EventUtils.OnEvent("driver_video_show", "司机视频曝光");
            else if (actionName.Equals("video_bubble"))
                EventUtils.OnEvent("bubble_video_show", "金币气泡视频曝光");
            else if (actionName.Equals("welfare_task"))
                EventUtils.OnEvent("task_senior_video_show", "福利任务视频曝光");
            else if (actionName.Equals("doubling_reward"))
                EventUtils.OnEvent("double_video_show", "双倍收益视频曝光");
            else if (actionName.Equals("fkqcw_protection"))
                EventUtils.OnEvent("shield_video_show", "防护罩视频曝光");
            else if (actionName.Equals("accelerators_reward"))
                EventUtils.OnEvent("speedup_video_show", "获得加速器视频曝光");
            else if (actionName.Equals("stick"))
                EventUtils.OnEvent("fine_video_show", "贴条视频曝光");
            else if (actionName.Equals("cancleStick"))
                EventUtils.OnEvent("stop_video_show", "被贴条取车视频曝光");
        }

        public void onAdVideoBarClick()
        {
        }

        public void onError(string errorMsg)
        {
            // A failed play only reports false; it does not reload the cache or send a server
            // report.
            callback(false);
        }

        public void onSuccess()
        {
        }
    }

    /// <summary>
    /// 播放激励
    /// </summary>
    /// <param name="actionName">插槽位Id</param>
    /// <param name="callback">成功的回调</param>
    public static void PlayRewardAd(string actionName, Action<bool> callback)
    {
        // Playing always goes through the server cooldown check first, so the callback may never
        // fire if the server refuses.
        GetAdCd(actionName, callback);

    }

    private static void ReportVideo( string slot)
    {
        parm.Clear();
        parm["slot"] = slot;
        // The response body is ignored; a failure is only logged.
        HttpTool.Instance._Post<ParkingSpace>("app/v3/game/report", parm, (bean) =>
        {
            
        }, (code, errMsg) =>
        {
            UnityEngine.Debug.unityLogger.Log("看视频上报请求Error Code" + code + "msg" + errMsg);
        });
    }
    /// <summary>
    /// 获取能不能播放CD
    /// </summary>
    /// <param name="slot"></param>
    /// <param name="callback"></param>
    private static void GetAdCd(string slot, Action<bool> callback)
    {
        parm.Clear();
        parm["slot"] = slot;
        HttpTool.Instance._Get<VideoStatusBean>("app/v1/game/reward_video/status", parm, (bean) =>
        {
            // When status is not 1, msg is toasted and the callback is never invoked, not even
            // with false. A failed request calls it with false.
            if (bean.status == 1)
            {
                // The slot serves both as the analytics action name and as the slot reported when
                // the video closes.
                AdManager.Instance.PlayCacheRewardVideoAd("video", slot, new RewardAdListener(slot, callback));
            }
            else
            {
                ToastPlugin.ToastHelper.ShowToast(bean.msg, false);
            }
        }, (code, errMsg) =>
        {
            UnityEngine.Debug.unityLogger.Log("看视频CD 请求失败" + code + errMsg);
            callback(false);
        });
    }
}
