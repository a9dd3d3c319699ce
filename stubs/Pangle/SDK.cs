// Stands in for the Pangle (ByteDance/CSJ) Unity SDK's entry points (ByteDance.Union.SDK, AdNative):
// loads answer on a later frame, with the no-fill error 20001 for code ids in STANDIN_NOFILL.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ByteDance.Union
{
    public static class SDK
    {
        public static AdNative CreateAdNative()
        {
            EngineHost.Print("[Pangle] SDK.CreateAdNative");
            return new AdNative();
        }

        /// <summary>
        /// Only logs here; the SDK itself asks the user for the Android permissions it needs.
        /// </summary>
        public static void RequestPermissionIfNecessary()
        {
            EngineHost.Print("[Pangle] SDK.RequestPermissionIfNecessary");
        }
    }

    public sealed class AdNative
    {
        /// <summary>Pangle's error code for a request that got no ad.</summary>
        public const int NoFillCode = 20001;
        const string NoFillMessage = "no fill";

        internal AdNative() { }

        /// <summary>
        /// The timeOut argument is ignored in this stub, so the answer comes from Load however
        /// short the time is, whereas the SDK reports an error once the timeout runs out.
        /// </summary>
        public void LoadSplashAd(AdSlot adSlot, ISplashAdListener listener, int timeOut)
        {
            Load("LoadSplashAd", adSlot, listener.OnError, () =>
            {
                EngineHost.Print("[Pangle] SplashAd(" + adSlot.CodeId + ") OnSplashAdLoad");
                listener.OnSplashAdLoad(new SplashAd(adSlot.CodeId));
            });
        }

        public void LoadRewardVideoAd(AdSlot adSlot, IRewardVideoAdListener listener)
        {
            Load("LoadRewardVideoAd", adSlot, listener.OnError, () =>
            {
                EngineHost.Print("[Pangle] RewardVideoAd(" + adSlot.CodeId + ") OnRewardVideoAdLoad");
                listener.OnRewardVideoAdLoad(new RewardVideoAd(adSlot.CodeId));
                EngineHost.Print("[Pangle] RewardVideoAd(" + adSlot.CodeId + ") OnRewardVideoCached");
                listener.OnRewardVideoCached();
            });
        }

        public void LoadFullScreenVideoAd(AdSlot adSlot, IFullScreenVideoAdListener listener)
        {
            Load("LoadFullScreenVideoAd", adSlot, listener.OnError, () =>
            {
                EngineHost.Print("[Pangle] FullScreenVideoAd(" + adSlot.CodeId + ") OnFullScreenVideoAdLoad");
                listener.OnFullScreenVideoAdLoad(new FullScreenVideoAd(adSlot.CodeId));
                EngineHost.Print("[Pangle] FullScreenVideoAd(" + adSlot.CodeId + ") OnFullScreenVideoCached");
                listener.OnFullScreenVideoCached();
            });
        }

        public void LoadExpressBannerAd(AdSlot adSlot, IExpressAdListener listener)
        {
            LoadExpress("LoadExpressBannerAd", adSlot, listener, false);
        }

        public void LoadNativeExpressAd(AdSlot adSlot, IExpressAdListener listener)
        {
            LoadExpress("LoadNativeExpressAd", adSlot, listener, false);
        }

        public void LoadExpressInterstitialAd(AdSlot adSlot, IExpressAdListener listener)
        {
            LoadExpress("LoadExpressInterstitialAd", adSlot, listener, true);
        }

        private void LoadExpress(string call, AdSlot adSlot, IExpressAdListener listener, bool interstitial)
        {
            Load(call, adSlot, listener.OnError, () =>
            {
                // An ad count left unset asks for one ad, as the SDK does.
                int count = adSlot.AdCount > 0 ? adSlot.AdCount : 1;
                List<ExpressAd> ads = new List<ExpressAd>();
                // Exactly count ads always come back here; the SDK can return fewer than were
                // asked for.
                for (int i = 0; i < count; i++)
                {
                    ads.Add(new ExpressAd(adSlot.CodeId, adSlot.ExpressWidth, adSlot.ExpressHeight, interstitial));
                }
                EngineHost.Print("[Pangle] ExpressAd(" + adSlot.CodeId + ") OnExpressAdLoad " + ads.Count);
                listener.OnExpressAdLoad(ads);
            });
        }

        /// <summary>
        /// Logs the request and answers on the next frame: the no-fill error where the code id is
        /// in STANDIN_NOFILL, else the loaded ad.
        /// </summary>
        private void Load(string call, AdSlot adSlot, Action<int, string> onError, Action onLoad)
        {
            EngineHost.Print("[Pangle] AdNative." + call + "(" + adSlot.CodeId + ")");
            EngineHost.Schedule(() =>
            {
                if (EngineHost.NoFill(adSlot.CodeId))
                {
                    EngineHost.Print("[Pangle] AdNative." + call + "(" + adSlot.CodeId + ") OnError " + NoFillCode + " " + NoFillMessage);
                    onError(NoFillCode, NoFillMessage);
                }
                else
                {
                    onLoad();
                }
            });
        }
    }
}
