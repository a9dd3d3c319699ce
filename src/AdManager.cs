/*
 * Routes ad requests for a Unity app to per-network helper singletons, choosing the network for
 * each request from configuration the server returns. InitAd must succeed first: it fetches app
 * ids and initializes each named network, and only after that does LoadSplashAd proceed. Every
 * load path asks the server for a slot's entries, flattens the first entry and its backups into an
 * ordered list, and walks that list through a platform switch until one load reports success.
 * Banner, feed, interstitial, full-screen and reward loads store the winning entity in
 * ZXADConfig's cache. The matching show or play call takes that entity out again, and starts a
 * refill when it finds none.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// Only one instance ever exists, and the private constructor keeps other code from making more. So
/// the cached Java objects, callback fields and first-load flags below each exist once per process.
/// </summary>
public class AdManager
{
    /// <summary>
    /// Relative endpoint passed to HttpTool._GetAD by InitAd. Its response is read as a list of
    /// AdIdConfig, one per network to initialize.
    /// </summary>
    const string AdConfigUrl = "v1/fetch/adAppIds";
    /// <summary>
    /// Relative endpoint that every load method queries with a slotName form field. Only the first
    /// AdEntity of the response is used, together with its backups and, for video slots, its
    /// bgroup.
    /// </summary>
    const string AdLoadUrl = "v4/ads";

    /// <summary>
    /// Binds to a native function linked into the app binary under Unity's "__Internal" library
    /// name, which Unity uses for statically linked plugins.
    /// </summary>
    [DllImport("__Internal")] public static extern void InitCSJSDK(string appId);
    /// <summary>
    /// Filled on first use by GetActivity and kept for the life of the singleton.
    /// </summary>
    private AndroidJavaObject activity;
    /// <summary>
    /// Filled on first use by GetSplashAdManager and passed only to the chuanshanjia splash helper.
    /// </summary>
    private AndroidJavaObject mSplashAdManager;

    /// <summary>
    /// Created by the static initializer, so every read of Instance returns the same object without
    /// any locking.
    /// </summary>
    private static readonly AdManager singleInstance = new AdManager();
    private AdManager()
    {

    }
    public static AdManager Instance
    {
        get
        {
            return singleInstance;
        }
    }
    /// <summary>
    /// Returns the cached Java splash manager. On first use it fetches the object through a static
    /// factory call, so later calls skip the JNI lookup.
    /// </summary>
    public AndroidJavaObject GetSplashAdManager()
    {
        if (mSplashAdManager != null)
        {
            return mSplashAdManager;
        }
        AndroidJavaClass jc = new AndroidJavaClass("com.bytedance.android.SplashAdManager");
        mSplashAdManager = jc.CallStatic<AndroidJavaObject>("getSplashAdManager");
        return mSplashAdManager;
    }
    /// <summary>
    /// Reads UnityPlayer.currentActivity once and caches it. The cache check is on null, so if the
    /// read yields null the next call tries again.
    /// </summary>
    public AndroidJavaObject GetActivity()
    {
        if (activity == null)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        }
        return activity;
    }
    /// <summary>
    /// Set only by InitAd's success callback, after its loop finishes. LoadSplashAd refuses to run
    /// while this is false, so a failed or still-pending config request blocks splash loads.
    /// </summary>
    bool IsInitAd = false;
    /// <summary>
    /// Resets both first-load flags before sending the request, so the next A-group full-screen
    /// chain and the next A-group reward chain each run their list in reverse. The configuration
    /// arrives asynchronously, so IsInitAd is still unchanged when this method returns.
    /// </summary>
    public void InitAd()
    {
        IsFirstLoadRewardAd = true;
        IsFirstLoadFSAd = true;
        HttpTool.Instance._GetAD<List<AdIdConfig>>(AdConfigUrl, null, (List<AdIdConfig> AdConfigList) =>
        {
            // Each config entry initializes at most one network. A network listed twice is
            // initialized twice.
            foreach (AdIdConfig a in AdConfigList)
            {
                switch (a.adPlatform)
                {
                    case "chuanshanjia":
                        // Unlike the guangdiantong and youliangbao branches, this one passes
                        // codeAppId on without an empty check.
                        AndroidJavaClass ttManager = new AndroidJavaClass("com.unity.adcommon.unity.TTADManager");
                        ttManager.CallStatic("init", a.codeAppId);
                        // 检测运行时权限，读取手机状态权限对穿山甲获取个性化推荐广告非常重要
                        ByteDance.Union.SDK.RequestPermissionIfNecessary();
                        break;
                    case "guangdiantong":
                        // A null or empty app id skips initialization for this network, but the
                        // loop still goes on and IsInitAd is still set.
                        if (a.codeAppId != null && a.codeAppId != "")
                        {
                            Tencent.GDT.GDTSDKManager.Init(a.codeAppId);
                        }
                        break;
                    case "youliangbao":
                        if (a.codeAppId != null && a.codeAppId != "")
                        {
                            // Uses the same Java bridge class as the chuanshanjia case, but calls
                            // a different static method.
                            AndroidJavaClass unityManager = new AndroidJavaClass("com.unity.adcommon.unity.TTADManager");
                            unityManager.CallStatic("initYLB", a.codeAppId);
                        }
                        break;
                    default:
                        // An unknown platform string is logged and skipped, and the loop continues
                        // with the next config.
                        Debug.unityLogger.Log("AdManager", "不支持初始化" + a.adPlatform + "的广告");
                        break;
                }
            }

            // Reached only after every config has been handled. An exception thrown by one
            // network's init would stop the lambda before this line, leaving the flag false.
            IsInitAd = true;
        }, (string code, string errMsg) =>
        {
            // Failure is only logged. IsInitAd keeps its previous value, and nothing here retries
            // the request.
            Debug.unityLogger.Log("AdManager", code + "AdInit 请求失败" + errMsg);
        });
    }

    /// <summary>
    /// One field per ad kind holds the latest fallback chain. Each retry passes its own chain's
    /// callback back in, so a chain keeps going until one network succeeds or the list runs out,
    /// even while a load for another slot has started a chain of its own.
    /// </summary>
    Action<bool> SplashAdCallBack;
    Action<bool> BannerAdCallBack;
    Action<bool> FeedAdCallBack;
    Action<bool> InterstitialAdCallBack;
    /// <summary>
    /// <para>1、首先先获取广告列表</para>
    /// <para>2、取列表第一个广告及其backups依次加载，失败就继续加载下一个，全部失败则结束</para>
    /// <para>chuanshanjia 穿山甲</para>
    /// <para>guangdiantong 广点通</para>
    /// </summary>
    public void LoadSplashAd(ZXADSplashListener listener)
    {
        // Splash is the only load path gated on IsInitAd. When it is false the listener gets the
        // error at once and no request is sent.
        if (!IsInitAd)
        {
            listener.onError("没有初始化");
            return;
        }
        // The server picks entries by slotName. The splash path always asks for the fixed slot
        // "splash".
        Dictionary<string, object> formDic = new Dictionary<string, object>();
        formDic.Add("slotName", "splash");
        HttpTool.Instance._GetAD<List<AdEntity>>(AdLoadUrl, formDic, (List<AdEntity> AdConfigList) =>
        {
            Debug.unityLogger.Log("AdManager", "Splash 请求成功");
            if (AdConfigList != null && AdConfigList.Count > 0)
            {
                // Builds a fresh list so the fallback chain can remove from it without touching
                // the server response. Example: a first entry P with backups [B1, B2] gives [P,
                // B1, B2]; any further entries in the response are ignored.
                List<AdEntity> adEntityList = new List<AdEntity>();
                adEntityList.Add(AdConfigList[0]);
                if (AdConfigList[0].backups != null && AdConfigList[0].backups.Count > 0)
                {
                    adEntityList.AddRange(AdConfigList[0].backups);
                }
                mLoadSplashAd("splash", listener, adEntityList);
            }
            else
            {
                // On a null or empty response the listener is told once, and no network is tried.
                listener.onError("Splash数据null");
            }
        }, (string code, string errMsg) =>
        {
            // A request failure reaches the listener with the server's code and message joined
            // into one string.
            listener.onError("code" + code + "errMsg" + errMsg);
            Debug.unityLogger.Log("AdManager", "Splash 请求失败" + errMsg);
        });
    }

    /// <summary>
    /// Starts the splash chain by taking the head entry, tagging it with the splash action name,
    /// and handing it to mLoadSplashPlatform. The callback passed along pops the next entry after
    /// each failure and retries through itself. On success it only writes a log line, because the
    /// listener is driven by the platform helper. Once the list runs out after a failure, nothing
    /// further happens here.
    /// </summary>
    private void mLoadSplashAd(string sloatName, ZXADSplashListener listener, List<AdEntity> adList)
    {
        // An empty list returns with a log line only, and the listener is not notified.
        if (adList == null || adList.Count == 0)
        {
            Debug.unityLogger.Log("AdManager", "Splash没有广告数据");
            return;
        }

        // This aliases the caller's list rather than copying it, so every RemoveAt below shrinks
        // that same list.
        List<AdEntity> totalEntityList = adList;
        AdEntity entity = totalEntityList[0];
        entity.actionName = "开屏";
        totalEntityList.RemoveAt(0);
        // Declared before it is assigned so the lambda can refer to itself when it retries with
        // the next entry.
        Action<bool> callBack = null;
        SplashAdCallBack = callBack = (bool bl) =>
        {
            if (bl)
            {
                Debug.unityLogger.Log("AdManager", "Splash成功 " + entity.adPlatform + " CodeID " + entity.codeId);
            }
            else
            {
                Debug.unityLogger.Log("AdManager", "Splash失败 " + entity.adPlatform + " CodeID " + entity.codeId);
                if (totalEntityList.Count > 0)
                {
                    // Reassigns the captured entity so the next outcome logs the entry actually
                    // being tried. Example: with [P, B1, B2], P fails, so B1 is popped and tried.
                    // If B1 fails, B2 follows, and if B2 also fails the list is empty and the
                    // chain ends.
                    entity = totalEntityList[0];
                    entity.actionName = "开屏";
                    totalEntityList.RemoveAt(0);
                    mLoadSplashPlatform(entity, listener, callBack);
                }
            }
        };
        // At this moment the field and the local callBack hold the same delegate.
        mLoadSplashPlatform(entity, listener, SplashAdCallBack);

    }

    /// <summary>
    /// 开屏
    /// </summary>
    private void mLoadSplashPlatform(AdEntity entity, ZXADSplashListener listener, Action<bool> callback)
    {
        // Dispatches on the platform string. The chuanshanjia helper also needs the Unity activity
        // and the Java splash manager, both fetched on first use.
        switch (entity.adPlatform)
        {
            case "chuanshanjia":
                CSJSplshADUtils.Instance.LoadSplshAd(entity, GetActivity(), GetSplashAdManager(), listener, callback);
                break;
            case "guangdiantong":
                GDTSplshAdUtils.Instance.LoadSplshAd(entity, listener, callback);
                break;
            default:
                Debug.unityLogger.Log("AdManager", "不支持加载" + entity.adPlatform + "的Splash广告");
                // Reporting failure synchronously makes the chain skip an unsupported entry at
                // once. It recurses into the next entry before this call returns.
                callback(false);
                break;
        }
    }

    #region Banner广告
    /// <summary>
    /// 关闭横幅广告
    /// </summary>
    public void CloseBannerAd()
    {
        // Calls both networks' close methods, whichever one showed the banner.
        CSJBannerUtil.Instance.CloseBannerAd();
        GDTBannerAdUtil.Instance.CloseBannerAd();
    }
    /// <summary>
    /// Prefetches a banner for slotName into the cache. There is no listener, so failures and empty
    /// responses are only logged.
    /// </summary>
    public void LoadCacheBannerAd(string slotName)
    {
        Dictionary<string, object> formDic = new Dictionary<string, object>();
        formDic.Add("slotName", slotName);
        HttpTool.Instance._GetAD<List<AdEntity>>(AdLoadUrl, formDic, (List<AdEntity> AdConfigList) =>
        {
            Debug.unityLogger.Log("AdManager", "Banner 请求成功");
            if (AdConfigList != null && AdConfigList.Count > 0)
            {
                List<AdEntity> adEntityList = new List<AdEntity>();
                adEntityList.Add(AdConfigList[0]);
                if (AdConfigList[0].backups != null && AdConfigList[0].backups.Count > 0)
                {
                    adEntityList.AddRange(AdConfigList[0].backups);
                }
                // The flattened list holds the first entry and then its backups, in server order.
                mLoadBannerCacheAd(slotName, adEntityList);
            }

        }, (string code, string errMsg) =>
        {
            Debug.unityLogger.Log("AdManager", "Banner请求失败" + errMsg);
        });
    }

    /// <summary>
    /// Same pop-and-retry shape as the splash chain, but success stores the winning entity under
    /// sloatName in ZXADConfig's cache for ShowCacheBannerAd. No action name is set here; it is
    /// assigned when the banner is shown.
    /// </summary>
    private void mLoadBannerCacheAd(string sloatName, List<AdEntity> adList)
    {
        if (adList == null || adList.Count == 0)
        {
            Debug.unityLogger.Log("AdManager", "Banner没有广告数据");
            return;
        }

        List<AdEntity> totalEntityList = adList;
        AdEntity entity = totalEntityList[0];
        totalEntityList.RemoveAt(0);
        Action<bool> callBack = null;
        BannerAdCallBack = callBack = (bool bl) =>
        {
            if (bl)
            {
                Debug.unityLogger.Log("AdManager", "Banner缓存成功 " + entity.adPlatform + " CodeID " + entity.codeId);
                // Only the entity that loaded is cached. The backups still in the list are never
                // tried.
                ZXADConfig.Instance.SetAdCache(sloatName, entity);
            }
            else
            {
                Debug.unityLogger.Log("AdManager", "Banner缓存失败 " + entity.adPlatform + " CodeID " + entity.codeId);
                if (totalEntityList.Count > 0)
                {
                    entity = totalEntityList[0];
                    totalEntityList.RemoveAt(0);
                    // Retries through callBack, this chain's own delegate, rather than through the
                    // field.
                    mLoadCacheBannerAdPlatform(entity, callBack);
                }
            }
        };
        Debug.unityLogger.Log("AdManager", "开始缓存Banner");
        mLoadCacheBannerAdPlatform(entity, BannerAdCallBack);
    }



    /// <summary>
    /// 缓存横幅广告
    /// </summary>
    private void mLoadCacheBannerAdPlatform(AdEntity entity, Action<bool> callback)
    {
        switch (entity.adPlatform)
        {
            case "chuanshanjia":
                CSJBannerUtil.Instance.LoadCacheBannerAd(entity, callback);
                break;
            case "guangdiantong":
                GDTBannerAdUtil.Instance.LoadCacheBannerAd(entity, callback);
                break;
            default:
                Debug.unityLogger.Log("AdManager", "不支持加载" + entity.adPlatform + "的Banner广告");
                callback(false);
                break;
        }
    }


    /// <summary>
    /// 显示缓存的横幅广告
    /// </summary>
    public void ShowCacheBannerAd(string slotName, string actionName)
    {
        // Showing is one-shot: the cached entity is removed before the platform call. A second
        // show for the same slot finds nothing until a new load finishes.
        AdEntity entity = ZXADConfig.Instance.GetAdCache(slotName);
        if (entity != null)
        {
            entity.actionName = actionName;
            // Removed before showing, so a failed show still uses up the cached entry.
            ZXADConfig.Instance.RemoveAdCache(slotName);
            mShowCacheBannerAdPlatform(entity, (bool bl) =>
            {
                if (bl)
                {
                    Debug.unityLogger.Log("AdManager", "展示Banner成功 " + entity.adPlatform + " CodeId" + entity.codeId);
                }
                else
                {
                    Debug.unityLogger.Log("AdManager", "展示Banner失败 " + entity.adPlatform + " CodeId" + entity.codeId);
                }
            });
        }
        else
        {
            // A cache miss starts a fresh load but shows nothing now. The caller must call again
            // after the load completes.
            LoadCacheBannerAd(slotName);
            Debug.unityLogger.Log("AdManager", "展示Banner失败 缓存的信息为null");
        }

    }

    /// <summary>
    /// 显示缓存的横幅广告
    /// </summary>
    private void mShowCacheBannerAdPlatform(AdEntity entity, Action<bool> callback)
    {
        switch (entity.adPlatform)
        {
            case "chuanshanjia":
                CSJBannerUtil.Instance.ShowCacheBannerAd(entity, callback);
                break;
            case "guangdiantong":
                GDTBannerAdUtil.Instance.ShowCacheBannerAd(entity, callback);
                break;
            default:
                // An unsupported platform logs and reports false, which the callback in
                // ShowCacheBannerAd only logs.
                Debug.unityLogger.Log("AdManager", "不支持加载Show" + entity.adPlatform + "的Banner广告");
                callback(false);
                break;
        }
    }
    #endregion

    #region Feed广告
    /// <summary>
    /// 缓存大图广告
    /// </summary>
    public void LoadCacheFeedAd(string slotName)
    {
        // Feed prefetch follows the same request-and-flatten steps as LoadCacheBannerAd, for the
        // given slotName.
        Dictionary<string, object> formDic = new Dictionary<string, object>();
        formDic.Add("slotName", slotName);
        HttpTool.Instance._GetAD<List<AdEntity>>(AdLoadUrl, formDic, (List<AdEntity> AdConfigList) =>
        {
            Debug.unityLogger.Log("AdManager", "Feed 请求成功");
            if (AdConfigList != null && AdConfigList.Count > 0)
            {
                List<AdEntity> adEntityList = new List<AdEntity>();
                adEntityList.Add(AdConfigList[0]);
                if (AdConfigList[0].backups != null && AdConfigList[0].backups.Count > 0)
                {
                    adEntityList.AddRange(AdConfigList[0].backups);
                }
                mLoadFeedCacheAd(slotName, adEntityList);
            }

        }, (string code, string errMsg) =>
        {
            Debug.unityLogger.Log("AdManager", "Feed 请求失败" + errMsg);
        });
    }

    /// <summary>
    /// Feed counterpart of mLoadBannerCacheAd. It runs the same pop-and-retry chain and caches the
    /// first entity that loads under sloatName.
    /// </summary>
    private void mLoadFeedCacheAd(string sloatName, List<AdEntity> adList)
    {
        if (adList == null || adList.Count == 0)
        {
            Debug.unityLogger.Log("AdManager", "大图没有广告数据");
            return;
        }

        List<AdEntity> totalEntityList = adList;
        AdEntity entity = totalEntityList[0];
        totalEntityList.RemoveAt(0);
        Action<bool> callBack = null;
        FeedAdCallBack = callBack = (bool bl) =>
        {
            if (bl)
            {
                Debug.unityLogger.Log("AdManager", "大图缓存成功 " + entity.adPlatform + " CodeID " + entity.codeId);
                // Writes to the same ZXADConfig cache that banners use, keyed only by slot name,
                // so banner and feed slots need distinct names to keep separate entries.
                ZXADConfig.Instance.SetAdCache(sloatName, entity);
            }
            else
            {
                Debug.unityLogger.Log("AdManager", "大图缓存失败 " + entity.adPlatform + " CodeID " + entity.codeId);
                if (totalEntityList.Count > 0)
                {
                    entity = totalEntityList[0];
                    totalEntityList.RemoveAt(0);
                    mLoadCacheFeedAdPlatform(entity, callBack);
                }
            }
        };
        Debug.unityLogger.Log("AdManager", "开始缓存大图");
        mLoadCacheFeedAdPlatform(entity, FeedAdCallBack);
    }

    /// <summary>
    /// 缓存大图广告
    /// </summary>
    private void mLoadCacheFeedAdPlatform(AdEntity entity, Action<bool> callback)
    {
        switch (entity.adPlatform)
        {
            case "chuanshanjia":
                CSJFeedUtil.Instance.LoadCacheFeedAd(entity, callback);
                break;
            case "guangdiantong":
                GDTFeedAdUtil.Instance.LoadCacheFeedAd(entity, callback);
                break;
            default:
                Debug.unityLogger.Log("AdManager", "不支持加载" + entity.adPlatform + "的大图广告");
                callback(false);
                break;
        }
    }


    /// <summary>
    /// 显示缓存的大图广告
    /// </summary>
    public void ShowCacheFeedAd(string slotName, string actionName)
    {
        // Same one-shot take-and-show as ShowCacheBannerAd, with the caller's actionName written
        // onto the cached entity before it is shown.
        AdEntity entity = ZXADConfig.Instance.GetAdCache(slotName);
        if (entity != null)
        {
            entity.actionName = actionName;
            ZXADConfig.Instance.RemoveAdCache(slotName);
            mShowCacheFeedAdPlatform(entity, (bool bl) =>
            {
                if (bl)
                {
                    Debug.unityLogger.Log("AdManager", "展示大图成功 " + entity.adPlatform + " CodeId" + entity.codeId);
                }
                else
                {
                    Debug.unityLogger.Log("AdManager", "展示大图失败 " + entity.adPlatform + " CodeId" + entity.codeId);
                }
            });
        }
        else
        {
            // On a miss a reload is requested and nothing is shown during this call.
            LoadCacheFeedAd(slotName);
            Debug.unityLogger.Log("AdManager", "展示大图失败 缓存的信息为null");
        }

    }

    /// <summary>
    /// 显示缓存的大图广告
    /// </summary>
    private void mShowCacheFeedAdPlatform(AdEntity entity, Action<bool> callback)
    {
        switch (entity.adPlatform)
        {
            case "chuanshanjia":
                CSJFeedUtil.Instance.ShowCacheFeedAd(entity, callback);
                break;
            case "guangdiantong":
                GDTFeedAdUtil.Instance.ShowCacheFeedAd(entity, callback);
                break;
            default:
                Debug.unityLogger.Log("AdManager", "不支持Show" + entity.adPlatform + "的大图广告");
                callback(false);
                break;
        }
    }

    /// <summary>
    /// 关闭大图广告
    /// </summary>
    public void CloseFeedAd()
    {
        // Closes on both networks, whichever one is showing.
        CSJFeedUtil.Instance.CloseFeedAd();
        GDTFeedAdUtil.Instance.CloseFeedAd();
    }
    #endregion

    #region Interstitial插屏广告
    /// <summary>
    /// 缓存插屏广告
    /// </summary>
    /// <param name="slotName"></param>
    public void LoadCacheInterstitialAd(string slotName)
    {
        Dictionary<string, object> formDic = new Dictionary<string, object>();
        formDic.Add("slotName", slotName);
        // Interstitial prefetch uses the same single-group list as banner and feed, with no A/B
        // split.
        HttpTool.Instance._GetAD<List<AdEntity>>(AdLoadUrl, formDic, (List<AdEntity> AdConfigList) =>
        {
            Debug.unityLogger.Log("AdManager", "插屏广告请求成功");
            if (AdConfigList != null && AdConfigList.Count > 0)
            {
                List<AdEntity> adEntityList = new List<AdEntity>();
                adEntityList.Add(AdConfigList[0]);
                if (AdConfigList[0].backups != null && AdConfigList[0].backups.Count > 0)
                {
                    adEntityList.AddRange(AdConfigList[0].backups);
                }
                mLoadInterstitialCacheAd(slotName, adEntityList);
            }

        }, (string code, string errMsg) =>
        {
            Debug.unityLogger.Log("AdManager", "插屏请求失败" + errMsg);
        });
    }

    /// <summary>
    /// Interstitial counterpart of the banner and feed cache chains. The first entity to load is
    /// cached under sloatName.
    /// </summary>
    private void mLoadInterstitialCacheAd(string sloatName, List<AdEntity> adList)
    {
        if (adList == null || adList.Count == 0)
        {
            Debug.unityLogger.Log("AdManager", "插屏没有广告数据");
            return;
        }

        List<AdEntity> totalEntityList = adList;
        AdEntity entity = totalEntityList[0];
        totalEntityList.RemoveAt(0);
        Action<bool> callBack = null;
        InterstitialAdCallBack = callBack = (bool bl) =>
        {
            if (bl)
            {
                Debug.unityLogger.Log("AdManager", "插屏缓存成功 " + entity.adPlatform + " CodeID " + entity.codeId);
                ZXADConfig.Instance.SetAdCache(sloatName, entity);
            }
            else
            {
                Debug.unityLogger.Log("AdManager", "插屏缓存失败 " + entity.adPlatform + " CodeID " + entity.codeId);
                if (totalEntityList.Count > 0)
                {
                    entity = totalEntityList[0];
                    totalEntityList.RemoveAt(0);
                    mLoadInterstitialAdPlatform(entity, callBack);
                }
            }
        };
        Debug.unityLogger.Log("AdManager", "开始缓存插屏");
        mLoadInterstitialAdPlatform(entity, InterstitialAdCallBack);
    }

    /// <summary>
    /// 缓存插屏广告
    /// </summary>
    private void mLoadInterstitialAdPlatform(AdEntity entity, Action<bool> callback)
    {
        switch (entity.adPlatform)
        {
            case "chuanshanjia":
                CSJInterstitialUtil.Instance.LoadCacheInterstitialAd(entity, callback);
                break;
            case "guangdiantong":
                GDTInterstitialAdUtil.Instance.LoadCacheInterstitialAd(entity, callback);
                break;
            default:
                Debug.unityLogger.Log("AdManager", "不支持加载" + entity.adPlatform + "的插屏广告");
                callback(false);
                break;
        }
    }

    /// <summary>
    /// 播放缓存的插屏广告
    /// </summary>
    public void PlayCacheInterstitialAd(string slotName, string actionName)
    {
        // One-shot like the banner show: the entry is removed before playing, so a failed play
        // still empties the cache slot.
        AdEntity entity = ZXADConfig.Instance.GetAdCache(slotName);
        if (entity != null)
        {
            entity.actionName = actionName;
            ZXADConfig.Instance.RemoveAdCache(slotName);
            mPlayCacheInterstitialAdPlatform(entity, (bool bl) =>
            {
                if (bl)
                {
                    Debug.unityLogger.Log("AdManager", "播放插屏视频成功 " + entity.adPlatform + " CodeId" + entity.codeId);
                }
                else
                {
                    Debug.unityLogger.Log("AdManager", "播放插屏视频失败 " + entity.adPlatform + " CodeId" + entity.codeId);
                }
            });
        }
        else
        {
            // A miss triggers a reload and plays nothing now.
            LoadCacheInterstitialAd(slotName);
            Debug.unityLogger.Log("AdManager", "播放插屏视频失败 缓存的信息为null");
        }
    }

    /// <summary>
    /// 播放缓存的插屏广告
    /// </summary>
    private void mPlayCacheInterstitialAdPlatform(AdEntity entity, Action<bool> callback)
    {
        switch (entity.adPlatform)
        {
            case "chuanshanjia":
                CSJInterstitialUtil.Instance.PlayCacheInterstitialAd(entity, callback);
                break;
            case "guangdiantong":
                GDTInterstitialAdUtil.Instance.PlayCacheInterstitialAd(entity, callback);
                break;
            default:
                Debug.unityLogger.Log("AdManager", "不支持Show" + entity.adPlatform + "的插屏广告");
                callback(false);
                break;
        }
    }
    #endregion

    #region 全屏广告
    /// <summary>
    /// 缓存全屏视频广告
    /// </summary>
    /// <param name="slotName"></param>
    public void LoadCacheFSVideoAd(string slotName)
    {
        // Video slots keep two cache entries, A and B. A is built from the first entry and its
        // backups, and B from that entry's bgroup and the group's backups. Each group loads only
        // if its cache entry is empty, so a call made after one group played refills just that
        // group.
        Dictionary<string, object> formDic = new Dictionary<string, object>();
        formDic.Add("slotName", slotName);
        HttpTool.Instance._GetAD<List<AdEntity>>(AdLoadUrl, formDic, (List<AdEntity> AdConfigList) =>
        {
            Debug.unityLogger.Log("AdManager", "全屏视频请求成功");
            if (AdConfigList != null && AdConfigList.Count > 0)
            {
                List<AdEntity> adAList = new List<AdEntity>();
                adAList.Add(AdConfigList[0]);
                if (AdConfigList[0].backups != null && AdConfigList[0].backups.Count > 0)
                {
                    adAList.AddRange(AdConfigList[0].backups);
                }
                // Checked when the response arrives rather than when the request is sent, so a
                // load that finished in the meantime is not repeated.
                if (ZXADConfig.Instance.GetAdCache(slotName, "A") == null)
                {
                    mLoadFSVideoCacheAd_A(slotName, adAList);
                }
                // Without a bgroup only the A chain runs, and the B cache entry stays as it was.
                if (AdConfigList[0].bgroup != null)
                {
                    List<AdEntity> adBList = new List<AdEntity>();
                    adBList.Add(AdConfigList[0].bgroup);
                    if (AdConfigList[0].bgroup.backups != null && AdConfigList[0].bgroup.backups.Count > 0)
                    {
                        adBList.AddRange(AdConfigList[0].bgroup.backups);
                    }
                    if (ZXADConfig.Instance.GetAdCache(slotName, "B") == null)
                    {
                        mLoadFSVideoCacheAd_B(slotName, adBList);
                    }
                }
                else
                {
                    Debug.unityLogger.Log("B组数据为NULL");
                }
            }

        }, (string code, string errMsg) =>
        {
            Debug.unityLogger.Log("AdManager", "全屏视频请求失败" + errMsg);
        });
    }

    /// <summary>
    /// Set to true by InitAd and cleared by the first A-group full-screen chain that runs. Only
    /// that first chain reverses its list.
    /// </summary>
    bool IsFirstLoadFSAd;
    private void mLoadFSVideoCacheAd_A(string sloatName, List<AdEntity> adList)
    {
        if (adList == null || adList.Count == 0)
        {
            Debug.unityLogger.Log("AdManager", "全屏视频A组没有数据");
            return;
        }
        if (IsFirstLoadFSAd)
        {
            IsFirstLoadFSAd = false;
            // The list is reversed in place. Example: [P, B1, B2] becomes [B2, B1, P], so B2 is
            // tried first and P last. Later chains keep the server order.
            adList.Reverse();
        }
        List<AdEntity> totalEntityList = adList;
        AdEntity entity = totalEntityList[0];
        totalEntityList.RemoveAt(0);

        Action<bool> callBack = null;
        FSVideoAdCallBackA = callBack = (bool bl) =>
        {
            if (bl)
            {
                Debug.unityLogger.Log("AdManager", "全屏视频A组缓存成功 " + entity.adPlatform + " CodeID " + entity.codeId);
                ZXADConfig.Instance.SetAdCache(sloatName, entity, "A");
            }
            else
            {
                Debug.unityLogger.Log("AdManager", "全屏视频A组缓存失败 " + entity.adPlatform + " CodeID " + entity.codeId);
                if (totalEntityList.Count > 0)
                {
                    entity = totalEntityList[0];
                    totalEntityList.RemoveAt(0);
                    mLoadFSVideoAdPlatform(entity, callBack);
                }
            }
        };
        Debug.unityLogger.Log("AdManager", "A开始缓存全屏视频");
        mLoadFSVideoAdPlatform(entity, FSVideoAdCallBackA);
    }

    /// <summary>
    /// The B group has no first-load reversal, so its list is always tried in server order.
    /// </summary>
    private void mLoadFSVideoCacheAd_B(string sloatName, List<AdEntity> adList)
    {
        if (adList == null || adList.Count == 0)
        {
            Debug.unityLogger.Log("AdManager", "全屏视频B组没有数据");
            return;
        }

        List<AdEntity> totalEntityList = adList;
        AdEntity entity = totalEntityList[0];
        totalEntityList.RemoveAt(0);
        Action<bool> callBack = null;
        FSVideoAdCallBackB = callBack = (bool bl) =>
        {
            if (bl)
            {
                Debug.unityLogger.Log("AdManager", "全屏视频B组缓存成功 " + entity.adPlatform + " CodeID " + entity.codeId);
                // Cached under the "B" key so it sits next to the A entry for the same slot
                // instead of replacing it.
                ZXADConfig.Instance.SetAdCache(sloatName, entity, "B");
            }
            else
            {
                Debug.unityLogger.Log("AdManager", "全屏视频B组缓存失败 " + entity.adPlatform + " CodeID " + entity.codeId);
                if (totalEntityList.Count > 0)
                {
                    entity = totalEntityList[0];
                    totalEntityList.RemoveAt(0);
                    mLoadFSVideoAdPlatform(entity, callBack);
                }
            }
        };
        Debug.unityLogger.Log("AdManager", "B开始缓存全屏视频");
        mLoadFSVideoAdPlatform(entity, FSVideoAdCallBackB);
    }

    /// <summary>
    /// Hold the latest A and B chains separately, so both groups can be partway through fallback at
    /// the same time.
    /// </summary>
    Action<bool> FSVideoAdCallBackA;
    Action<bool> FSVideoAdCallBackB;

    /// <summary>
    /// 缓存全屏视频-按平台
    /// </summary>
    private void mLoadFSVideoAdPlatform(AdEntity entity, Action<bool> callback)
    {
        // Only chuanshanjia and guangdiantong are handled. Any other platform string, youliangbao
        // included, falls to the default branch and is skipped.
        switch (entity.adPlatform)
        {
            case "chuanshanjia":
                CSJFullScreenUtil.Instance.LoadCacheFullScreeVideoAd(entity, callback);
                break;
            case "guangdiantong":
                GDTFullScreenAdUtil.Instance.LoadCacheFullScreeVideoAd(entity, callback);
                break;
            default:
                Debug.unityLogger.Log("AdManager", "不支持加载" + entity.adPlatform + "的全屏广告");
                callback(false);
                break;
        }
    }

    /// <summary>
    /// 播放全屏视频广告
    /// </summary>
    public void PlayCacheFSVideoAd(string slotName, string actionName, ZXADFullScreenVideoListener listener)
    {
        // Takes at most one cached entity. When both groups are filled the higher codePrice wins
        // and ties go to A: A 12 vs B 10 plays A, A 10 vs B 10 plays A, and A 8 vs B 10 plays B.
        // The group not chosen stays cached for the next play.
        AdEntity entity = null;
        AdEntity entityA = ZXADConfig.Instance.GetAdCache(slotName, "A");
        AdEntity entityB = ZXADConfig.Instance.GetAdCache(slotName, "B");
        if (entityA != null && entityB != null)
        {
            Debug.unityLogger.Log("AdManager", "全屏视频 A组 B组 都有缓存数据");
            if (entityA.codePrice >= entityB.codePrice)
            {
                entity = entityA;
                ZXADConfig.Instance.RemoveAdCache(slotName, "A");
            }
            else
            {
                entity = entityB;
                ZXADConfig.Instance.RemoveAdCache(slotName, "B");
            }
        }
        else if (entityA != null)
        {
            Debug.unityLogger.Log("AdManager", "全屏视频 A组 有缓存数据");
            entity = entityA;
            ZXADConfig.Instance.RemoveAdCache(slotName, "A");
        }
        else if (entityB != null)
        {
            Debug.unityLogger.Log("AdManager", "全屏视频 B组 有缓存数据");
            entity = entityB;
            ZXADConfig.Instance.RemoveAdCache(slotName, "B");
        }
        // The chosen entry has already been removed from the cache, so it is used up whether or
        // not playback succeeds.
        if (entity != null)
        {
            entity.actionName = actionName;
            // The listener goes to the platform helper, which reports playback events. The local
            // callback only writes the success and failure log lines.
            mPlayCacheFSVodeoAdPlatform(entity, listener, (bool bl) =>
            {
                if (bl)
                {
                    Debug.unityLogger.Log("AdManager", "播放全屏视频成功 " + entity.adPlatform + " CodeId" + entity.codeId);
                }
                else
                {
                    Debug.unityLogger.Log("AdManager", "播放全屏视频失败 " + entity.adPlatform + " CodeId" + entity.codeId);
                }
            });
        }
        else
        {
            // With neither group cached, a reload starts and the listener gets an error at once.
            // This play attempt does not wait for the reload.
            LoadCacheFSVideoAd(slotName);
            listener.onError("播放全屏视频失败 缓存的信息为null");
            Debug.unityLogger.Log("AdManager", "播放全屏视频失败 缓存的信息为null");
        }
    }

    /// <summary>
    /// 播放全屏视频
    /// </summary>
    private void mPlayCacheFSVodeoAdPlatform(AdEntity entity, ZXADFullScreenVideoListener listener, Action<bool> callback)
    {
        switch (entity.adPlatform)
        {
            case "chuanshanjia":
                CSJFullScreenUtil.Instance.PlayCacheFullScreeVideoAd(entity, listener, callback);
                break;
            case "guangdiantong":
                GDTFullScreenAdUtil.Instance.PlayCacheFullScreeVideoAd(entity, listener, callback);
                break;
            // An unsupported platform reports false to the logging callback only; the listener is
            // not called from here.
            default:
                Debug.unityLogger.Log("AdManager", "不支持Show" + entity.adPlatform + "的全屏广告");
                callback(false);
                break;
        }
    }
    #endregion

    #region 激励视频广告
    /// <summary>
    /// 缓存视频广告
    /// </summary>
    /// <param name="slotName"></param>
    public void LoadCacheRewardVideoAd(string slotName)
    {
        // Same A/B split as LoadCacheFSVideoAd, here filling the reward cache entries for
        // slotName.
        Dictionary<string, object> formDic = new Dictionary<string, object>();
        formDic.Add("slotName", slotName);
        HttpTool.Instance._GetAD<List<AdEntity>>(AdLoadUrl, formDic, (List<AdEntity> AdConfigList) =>
        {
            Debug.unityLogger.Log("AdManager", "激励视频请求成功");
            if (AdConfigList != null && AdConfigList.Count > 0)
            {
                List<AdEntity> adAList = new List<AdEntity>();
                adAList.Add(AdConfigList[0]);
                if (AdConfigList[0].backups != null && AdConfigList[0].backups.Count > 0)
                {
                    adAList.AddRange(AdConfigList[0].backups);
                }
                // A is refilled only when empty, so a cached winner is never replaced by a newer
                // load.
                if (ZXADConfig.Instance.GetAdCache(slotName, "A") == null)
                {
                    mLoadRewardVideoCacheAd_A(slotName, adAList);
                }
                if (AdConfigList[0].bgroup != null)
                {
                    List<AdEntity> adBList = new List<AdEntity>();
                    adBList.Add(AdConfigList[0].bgroup);
                    if (AdConfigList[0].bgroup.backups != null && AdConfigList[0].bgroup.backups.Count > 0)
                    {
                        adBList.AddRange(AdConfigList[0].bgroup.backups);
                    }
                    if (ZXADConfig.Instance.GetAdCache(slotName, "B") == null)
                    {
                        mLoadRewardVideoCacheAd_B(slotName, adBList);
                    }
                }
                else
                {
                    Debug.unityLogger.Log("B组数据为NULL");
                }
            }
        }, (string code, string errMsg) =>
        {
            Debug.unityLogger.Log("AdManager", "激励视频请求失败" + errMsg);
        });
    }

    /// <summary>
    /// Set to true by InitAd and cleared by the first A-group reward chain that runs. It is
    /// separate from IsFirstLoadFSAd, so each video type reverses once.
    /// </summary>
    bool IsFirstLoadRewardAd;
    private void mLoadRewardVideoCacheAd_A(string sloatName, List<AdEntity> adList)
    {
        if (adList == null || adList.Count == 0)
        {
            Debug.unityLogger.Log("AdManager", "激励视频A组没有数据");
            return;
        }
        if (IsFirstLoadRewardAd)
        {
            IsFirstLoadRewardAd = false;
            // Example: [P, B1, B2] becomes [B2, B1, P] for the first reward chain after InitAd;
            // later chains try P first.
            adList.Reverse();
        }
        List<AdEntity> totalEntityList = adList;
        AdEntity entity = totalEntityList[0];
        totalEntityList.RemoveAt(0);

        Action<bool> callBack = null;
        rewardVideoAdCallBackA = callBack = (bool bl) =>
        {
            if (bl)
            {
                Debug.unityLogger.Log("AdManager", "激励视频A组缓存成功 " + entity.adPlatform + " CodeID " + entity.codeId);
                ZXADConfig.Instance.SetAdCache(sloatName, entity, "A");
            }
            else
            {
                Debug.unityLogger.Log("AdManager", "激励视频A组缓存失败 " + entity.adPlatform + " CodeID " + entity.codeId);
                if (totalEntityList.Count > 0)
                {
                    entity = totalEntityList[0];
                    totalEntityList.RemoveAt(0);
                    mLoadRewardVideoAdPlatform(entity, callBack);
                }
            }
        };
        Debug.unityLogger.Log("AdManager", "A开始缓存激励视频");
        mLoadRewardVideoAdPlatform(entity, rewardVideoAdCallBackA);
    }

    /// <summary>
    /// Reward B chain. It always runs in server order and caches its winner under the "B" key.
    /// </summary>
    private void mLoadRewardVideoCacheAd_B(string sloatName, List<AdEntity> adList)
    {
        if (adList == null || adList.Count == 0)
        {
            Debug.unityLogger.Log("AdManager", "激励视频B组没有数据");
            return;
        }

        List<AdEntity> totalEntityList = adList;
        AdEntity entity = totalEntityList[0];
        totalEntityList.RemoveAt(0);
        Action<bool> callBack = null;
        rewardVideoAdCallBackB = callBack = (bool bl) =>
        {
            if (bl)
            {
                Debug.unityLogger.Log("AdManager", "激励视频B组缓存成功 " + entity.adPlatform + " CodeID " + entity.codeId);
                ZXADConfig.Instance.SetAdCache(sloatName, entity, "B");
            }
            else
            {
                Debug.unityLogger.Log("AdManager", "激励视频B组缓存失败 " + entity.adPlatform + " CodeID " + entity.codeId);
                if (totalEntityList.Count > 0)
                {
                    entity = totalEntityList[0];
                    totalEntityList.RemoveAt(0);
                    mLoadRewardVideoAdPlatform(entity, callBack);
                }
            }
        };
        Debug.unityLogger.Log("AdManager", "B开始缓存激励视频");
        mLoadRewardVideoAdPlatform(entity, rewardVideoAdCallBackB);
    }

    Action<bool> rewardVideoAdCallBackA;
    Action<bool> rewardVideoAdCallBackB;

    /// <summary>
    /// 缓存视频广告
    /// </summary>
    private void mLoadRewardVideoAdPlatform(AdEntity entity, Action<bool> callback)
    {
        // Logs before dispatching, so every attempt in a chain appears in the log, including
        // entries the default branch skips.
        Debug.unityLogger.Log("AdManager", entity.codeGroup + "开始加载" + entity.adPlatform + " CodeID " + entity.codeId);
        switch (entity.adPlatform)
        {
            case "chuanshanjia":
                CSJRewardUtil.Instance.LoadCacheRewardAd(entity, callback);
                break;
            case "guangdiantong":
                GDTRewardAdUtil.Instance.LoadCacheRewardAd(entity, callback);
                break;
            // youliangbao loading is handled only on the reward path, the same platform InitAd
            // initializes through initYLB.
            case "youliangbao":
                YLBRewardAdUtil.Instance.LoadCacheRewardAd(entity, callback);
                break;
            default:
                Debug.unityLogger.Log("AdManager", "不支持加载" + entity.adPlatform + "的激励视频广告");
                callback(false);
                break;
        }
    }




    /// <summary>
    /// 播放已经缓存的视频广告
    /// </summary>
    public void PlayCacheRewardVideoAd(string slotName, string actionName, ZXADRewardVideoListener listener)
    {
        // Uses the same selection as PlayCacheFSVideoAd: higher codePrice wins, ties go to A, and
        // the entry chosen is removed. This version also logs both prices when both groups are
        // cached.
        AdEntity entity = null;
        AdEntity entityA = ZXADConfig.Instance.GetAdCache(slotName, "A");
        AdEntity entityB = ZXADConfig.Instance.GetAdCache(slotName, "B");
        if (entityA != null && entityB != null)
        {
            Debug.unityLogger.Log("AdManager", "激励视频 A组" + entityA.codePrice + " B组" + entityB.codePrice + " 都有缓存数据");
            if (entityA.codePrice >= entityB.codePrice)
            {
                entity = entityA;
                ZXADConfig.Instance.RemoveAdCache(slotName, "A");
            }
            else
            {
                entity = entityB;
                ZXADConfig.Instance.RemoveAdCache(slotName, "B");
            }
        }
        else if (entityA != null)
        {
            Debug.unityLogger.Log("AdManager", "激励视频 A组 有缓存数据");
            entity = entityA;
            ZXADConfig.Instance.RemoveAdCache(slotName, "A");
        }
        else if (entityB != null)
        {
            Debug.unityLogger.Log("AdManager", "激励视频 B组 有缓存数据");
            entity = entityB;
            ZXADConfig.Instance.RemoveAdCache(slotName, "B");
        }

        if (entity != null)
        {
            entity.actionName = actionName;
            mPlayCacheRewardVodeoAdPlatform(entity, listener, (bool bl) =>
            {
                if (bl)
                {
                    Debug.unityLogger.Log("AdManager", entity.codeGroup + "播放激励视频成功 " + entity.adPlatform + " CodeId" + entity.codeId);
                }
                else
                {
                    Debug.unityLogger.Log("AdManager", entity.codeGroup + "播放激励视频失败 " + entity.adPlatform + " CodeId" + entity.codeId);
                }
            });
        }
        else
        {
            // Unlike the full-screen path, the listener error is raised before the reload is
            // started.
            listener.onError("播放激励视频失败 缓存的信息为null");
            Debug.unityLogger.Log("AdManager", "播放激励视频失败 缓存的信息为null");
            LoadCacheRewardVideoAd(slotName);
        }
    }

    /// <summary>
    /// Passes the listener through so the platform helper reports playback to it. The callback only
    /// drives the log lines in PlayCacheRewardVideoAd.
    /// </summary>
    private void mPlayCacheRewardVodeoAdPlatform(AdEntity entity, ZXADRewardVideoListener listener, Action<bool> callback)
    {
        switch (entity.adPlatform)
        {
            case "chuanshanjia":
                CSJRewardUtil.Instance.playCacheRewardAd(entity, listener, callback);
                break;
            case "guangdiantong":
                GDTRewardAdUtil.Instance.playCacheRewardAd(entity, listener, callback);
                break;
            // youliangbao is playable here, matching the reward load switch that can cache a
            // youliangbao entity.
            case "youliangbao":
                YLBRewardAdUtil.Instance.playCacheRewardAd(entity, listener, callback);
                break;
            default:
                Debug.unityLogger.Log("AdManager", "不支持Show" + entity.adPlatform + "的激励视频广告");
                callback(false);
                break;
        }
    }
    #endregion

}
