/*
 * Fetches and shows one GDT splash ad per call, with no cache in between. LoadSplshAd replaces the
 * stored SplashAd with a new one and starts the fetch. When it loads, the listener reports
 * success, builds a new Android container, attaches it and shows the ad in it. Show, close and
 * error events are forwarded to the caller's ZXADSplashListener, which must be non-null because no
 * handler checks it.
 */
using Tencent.GDT;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

public class GDTSplshAdUtils
{
    private static readonly GDTSplshAdUtils singleInstance = new GDTSplshAdUtils();

    /// <summary>
    /// Overwritten by every LoadSplshAd; the load listener shows whichever ad this field holds at
    /// that moment.
    /// </summary>
    private SplashAd gdtSplshad;

    /// <summary>
    /// Static: each OnAdLoaded replaces the reference with the container it just built.
    /// </summary>
    private static AndroidJavaObject container;
    private GDTSplshAdUtils() { }
    public static GDTSplshAdUtils Instance
    {
        get
        {
            return singleInstance;
        }
    }

    /// <summary>
    /// The fetch timeout is 3000 and no custom skip view is set; the callback gets true on load or
    /// false on error.
    /// </summary>
    public void LoadSplshAd(AdEntity entity, ZXADSplashListener listener, Action<bool> callback)
    {
          gdtSplshad = new SplashAd(entity.codeId); //必须
            //拉取开屏广告，成功后调用ShowAd进行展示。必须设置
        gdtSplshad.SetListener(new SplshAdListener(entity,this, listener, callback));

        //设置开屏拉取超时时间.可选
        gdtSplshad.SetFetchDelay(3000);
        //设置开屏跳过按钮.可选
        gdtSplshad.SetSkipView(null);
        //拉取开屏接口
        gdtSplshad.LoadAd();
    }




    private sealed class SplshAdListener : ISplashAdListener
    {
        AdEntity entity;
        private ZXADSplashListener listener;
        private GDTSplshAdUtils gdtAdUtils;
        private Action<bool> callback;
        public SplshAdListener(AdEntity entity, GDTSplshAdUtils gdtAdUtils, ZXADSplashListener listener, Action<bool> callback)
        {
            this.entity = entity;
            this.listener = listener;
            this.gdtAdUtils = gdtAdUtils;
            this.callback = callback;
        }


        /* Advertising clicks.
 */

        public void OnAdClicked()
        {
            EventUtils.onEventAdClick(entity);
        }

        /* The ad is closed.
 */
        public void OnAdClosed()
        {
            EventUtils.onEventAdComplete(entity);
            // A close is reported to the caller as a skip, whether or not skip was pressed.
            listener.onAdSkip();
        }

        /* Advertising exposure.
 */
        public void OnAdExposured()
        {
            EventUtils.onEventShowSuccess(entity);
        }

        /* Advertising readiness.
        */
        public void OnAdLoaded()
        {
            EventUtils.onEventPullSuccess(entity);
            // The callback gets true before the ad is shown; the container is created and attached
            // first, then Show draws the ad into it.
            callback(true);
            container = AndroidDemoUtils.NewAdContainer();
	        AndroidDemoUtils.ShowView(container, false);
            gdtAdUtils.gdtSplshad.Show(container);
        }

        /* Ad shows.
 */
        public void OnAdShown()
        {
            listener.onAdShow();
        }

        /* Count down.
 */
        public void OnAdTick(long leftTime)
        {
        }

        /* Failure.
 */
        public void OnError(AdError error)
        {
            EventUtils.onEventPullFail(entity, error.GetErrorCode().ToString(), error.GetErrorMsg());
            callback(false);
            // Errors report false first, then pass the code and message to the caller's listener.
            listener.onError("GDT Splsh Error Code" + error.GetErrorCode() + " Msg " + error.GetErrorMsg());
        }
    }





}
