using ByteDance.Union;
using System;
using UnityEngine;

/// <summary>
/// Singleton that loads a Pangle splash ad and hands it to the Java splash manager to show as soon
/// as it loads.
/// </summary>
public class CSJSplshADUtils
{
    private static readonly CSJSplshADUtils singleInstance = new CSJSplshADUtils();


    private CSJSplshADUtils() { }
    public static CSJSplshADUtils Instance
    {
        get
        {
            return singleInstance;
        }
    }

    public void LoadSplshAd(AdEntity entity, AndroidJavaObject activity, AndroidJavaObject splashAdManager, ZXADSplashListener listener, Action<bool> callback)
    {
        AdSlot adSlot = new AdSlot.Builder()
            .SetCodeId(entity.codeId) //必须
            .SetImageAcceptedSize(1080, 1920)
            .Build();
        //拉取开屏广告，成功后交给splashAdManager展示；超时3000毫秒
        SDK.CreateAdNative().LoadSplashAd(adSlot, new SplashAdListener(entity, activity, splashAdManager, listener, callback), 3000);
    }



    private sealed class SplashAdListener : ISplashAdListener
    {
        AdEntity entity;
        private AndroidJavaObject activity;
        private AndroidJavaObject splashAdManager;
        private ZXADSplashListener listener;
        private Action<bool> callback;
        public SplashAdListener(AdEntity entity, AndroidJavaObject activity, AndroidJavaObject splashAdManager, ZXADSplashListener listener, Action<bool> callback)
        {
            this.entity = entity;
            this.activity = activity;
            this.splashAdManager = splashAdManager;
            this.listener = listener;
            this.callback = callback;
        }

        /* Failure.
 */
        public void OnError(int code, string message)
        {
            EventUtils.onEventPullFail(entity, code.ToString(), message);
            callback(false);
            // listener is used without a null check here and in the other events, so callers must
            // pass one.
            listener.onError("CSJ Splsh Error Code" + code + " Msg " + message);
        }

        /* Advertising readiness.
 */
        public void OnSplashAdLoad(SplashAd ad)
        {
            EventUtils.onEventPullSuccess(entity);
            // true is reported before the show.
            callback(true);
            ad.SetSplashInteractionListener(new SplashAdInteractionListener(entity, listener));
            // The Java splash manager puts the splash view over the activity.
            splashAdManager.Call("showSplashAd", activity, ad.getCurrentSplshAd());
        }
    }


    private sealed class SplashAdInteractionListener : ISplashAdInteractionListener
    {
        AdEntity entity;
        private ZXADSplashListener listener;
        public SplashAdInteractionListener(AdEntity entity, ZXADSplashListener listener)
        {
            this.entity = entity;
            this.listener = listener;
        }

        /* Advertising clicks.
 */
        public void OnAdClicked(int type)
        {
            EventUtils.onEventAdClick(entity);
        }

        /* Ad shows; Pangle's show is also the exposure.
 */
        public void OnAdShow(int type)
        {
            EventUtils.onEventShowSuccess(entity);
            listener.onAdShow();
        }

        /* Skipped by the user.
 */
        public void OnAdSkip()
        {
            EventUtils.onEventAdComplete(entity);
            listener.onAdSkip();
        }

        /* Count down over.
 */
        public void OnAdTimeOver()
        {
            EventUtils.onEventAdComplete(entity);
            // The end of the count down is reported to the listener as a skip too, as a close is.
            listener.onAdSkip();
        }
    }
}
