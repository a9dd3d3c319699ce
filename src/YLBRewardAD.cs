/*
 * Bridges one Java YLBManager object to C# listeners for loading and playing a rewarded video.
 * Each wrapper owns two fixed AndroidJavaProxy objects, and SetLoadListener and SetPlayListener
 * only swap the C# listener inside them. Java callbacks arrive on the proxies, which forward each
 * one to the current listener or drop it when none is set, so a listener set late misses any
 * earlier callbacks.
 */
using UnityEngine;

public class YLBRewardAD
{

    /// <summary>
    /// Each YLBRewardAD constructs its own separate Java YLBManager object.
    /// </summary>
    AndroidJavaObject rewardVideoAd = new AndroidJavaObject("com.ym.admodule.ylb.YLBManager");

    YLBRewardVideoAdListenerProxy listenerProxy = new YLBRewardVideoAdListenerProxy();
    YLBRewardVideoAdLoadListenerProxy listenerLoadProxy = new YLBRewardVideoAdLoadListenerProxy();

    public void SetLoadListener(IYLBRewardVideoAdLoadListener listener)
    {
        listenerLoadProxy.listener = listener;
    }

    public void SetPlayListener(IYLBRewardVideoAdListener listener)
    {
        listenerProxy.listener = listener;
    }

    public void LoadAd(string codeId, string codeGroup)
    {
        rewardVideoAd.Call("loadRewardAd", codeId,codeGroup, listenerLoadProxy);
    }
    public void ShowAD(string codeId, string codeGroup)
    {
        // Playing needs the current Android activity, which is fetched through the Tencent GDT
        // helper; loading does not need it.
        rewardVideoAd.Call("playRewardAd", Tencent.GDT.Utils.GetActivity(), codeId,codeGroup, listenerProxy);
    }
}
/// <summary>
/// AndroidJavaProxy matches incoming Java calls to these methods by name and parameter types, so
/// each signature must match the Java interface.
/// </summary>
internal class YLBRewardVideoAdListenerProxy : AndroidJavaProxy
{

    internal IYLBRewardVideoAdListener listener;
    public YLBRewardVideoAdListenerProxy() : base("com.ym.admodule.ylb.YLBRewardVideoAdListener")
    {
    }
    public void onAdShow()
    {
        if (listener == null)
        {
            return;
        }
        listener.onAdShow();
    }

    public void onAdClick()
    {
        if (listener == null)
        {
            return;
        }
        listener.onAdClick();
    }

    public void onAdClose()
    {
        if (listener == null)
        {
            return;
        }
        listener.onAdClose();
    }

    public void onVideoComplete()
    {
        if (listener == null)
        {
            return;
        }
        listener.onVideoComplete();
    }

    /// <summary>
    /// The verification flag is forwarded unchanged, including a false value.
    /// </summary>
    public void onRewardVerify(bool rewardVerify, int rewardAmount, string rewardName)
    {
        if (listener == null)
        {
            return;
        }
        listener.onRewardVerify(rewardVerify,rewardAmount,rewardName);
    }

    public void onError(string message)
    {
        if (listener == null)
        {
            return;
        }
        listener.onError(message);
    }
}

internal class YLBRewardVideoAdLoadListenerProxy : AndroidJavaProxy
{

    internal IYLBRewardVideoAdLoadListener listener;
    public YLBRewardVideoAdLoadListenerProxy() : base("com.ym.admodule.ylb.YLBRewardVideoAdLoadListener")
    {
    }
    public void onLoad()
    {
        if (listener == null)
        {
            return;
        }
        listener.onLoad();
    }

    /// <summary>
    /// Unlike the play listener's onError, this one carries an integer code along with the message.
    /// </summary>
    public void onError(int code, string message)
    {
        if (listener == null)
        {
            return;
        }
        listener.onError(code, message);
    }
}
