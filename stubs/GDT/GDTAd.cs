// Stands in for the Tencent GDT (Guangdiantong) Unity SDK's common parts (Tencent.GDT: AdError,
// AdSize, GDTSDKManager, Utils), with the load/show mechanics its ads share: a load answers on the
// next frame with the loaded events, or OnError with the no-fill error 5004 for code ids in
// STANDIN_NOFILL; a show plays the listener's events in order on the next frame. Calls and
// events are logged as "[GDT] ...".
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Tencent.GDT
{
    public class AdError
    {
        /// <summary>GDT's error code for a request that got no ad.</summary>
        public const int NoFillCode = 5004;
        private readonly int code;
        private readonly string msg;

        internal AdError(int code, string msg)
        {
            this.code = code;
            this.msg = msg;
        }

        public int GetErrorCode() { return code; }

        public string GetErrorMsg() { return msg; }

        public override string ToString() { return code + " " + msg; }
    }

    public class AdSize
    {
        public const int FULL_WIDTH = -1;
        public const int AUTO_HEIGHT = -2;

        /// <summary>Nothing is drawn here, so the size is not kept.</summary>
        public AdSize(int width, int height) { }
    }

    public static class GDTSDKManager
    {
        public static void Init(string appId)
        {
            EngineHost.Print("[GDT] GDTSDKManager.Init(" + appId + ")");
        }
    }

    public static class Utils
    {
        public static AndroidJavaObject GetActivity()
        {
            return new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        }
    }

    /// <summary>
    /// One ad of listener type L: logs its calls and raises the listener's events by name.
    /// </summary>
    internal sealed class GDTAd<L> where L : class
    {
        internal readonly string name;
        internal readonly string codeId;
        internal L listener;

        internal GDTAd(string kind, string codeId)
        {
            this.codeId = codeId;
            name = kind + "(" + codeId + ")";
            EngineHost.Print("[GDT] new " + name);
        }

        internal void Call(string call)
        {
            EngineHost.Print("[GDT] " + name + "." + call);
        }

        /// <summary>The listener set at the time of the event hears it.</summary>
        internal void Fire(string ev, params object[] args)
        {
            EngineHost.Print("[GDT] " + name + " " + ev + string.Concat(args.OfType<AdError>().Select(e => " " + e)));
            if (listener != null)
                typeof(L).GetMethod(ev).Invoke(listener, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        internal void Load(string call, Action loaded)
        {
            Call(call);
            EngineHost.Schedule(() =>
            {
                if (EngineHost.NoFill(codeId))
                    Fire("OnError", new AdError(AdError.NoFillCode, "没有广告"));
                else
                    loaded();
            });
        }

        internal void Load(string call, params string[] events)
        {
            Load(call, () => Play(events));
        }

        internal void Show(string call, params string[] events)
        {
            Call(call);
            EngineHost.Schedule(() => Play(events));
        }

        private void Play(string[] events)
        {
            foreach (string ev in events) Fire(ev);
        }
    }
}
