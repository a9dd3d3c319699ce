// Stands in for the Pangle Unity SDK's splash ad (ByteDance.Union.SplashAd and its listeners). Its
// Java side, the TTSplashAd that getCurrentSplshAd hands out, is this same object: once the Java
// splash manager (com.bytedance.android.SplashAdManager) shows it, it plays its events on the next
// frame, each logged.
using UnityEngine;

namespace ByteDance.Union
{
    public interface ISplashAdListener
    {
        void OnError(int code, string message);
        void OnSplashAdLoad(SplashAd ad);
    }

    public interface ISplashAdInteractionListener
    {
        void OnAdClicked(int type);
        void OnAdShow(int type);
        void OnAdSkip();
        void OnAdTimeOver();
    }

    public sealed class SplashAd
    {
        /// <summary>The ad's interaction type as the SDK reports it (3: opens a landing page).</summary>
        const int InteractionType = 3;

        private readonly string codeId;
        private ISplashAdInteractionListener listener;

        internal SplashAd(string codeId)
        {
            this.codeId = codeId;
        }

        public void SetSplashInteractionListener(ISplashAdInteractionListener listener)
        {
            EngineHost.Print("[Pangle] SplashAd(" + codeId + ").SetSplashInteractionListener");
            this.listener = listener;
        }

        /// <summary>
        /// The Java splash ad, for the Java splash manager to show.
        /// </summary>
        public AndroidJavaObject getCurrentSplshAd()
        {
            EngineHost.Print("[Pangle] SplashAd(" + codeId + ").getCurrentSplshAd");
            return AndroidJavaObject.Wrap(this);
        }

        /// <summary>
        /// Called by the Java splash manager once the splash view is on screen: shown, then the
        /// count down runs out.
        /// </summary>
        internal void Shown()
        {
            ISplashAdInteractionListener l = listener;
            EngineHost.Schedule(() =>
            {
                Event("OnAdShow " + InteractionType);
                if (l != null) l.OnAdShow(InteractionType);
                Event("OnAdTimeOver");
                if (l != null) l.OnAdTimeOver();
            });
        }

        private void Event(string name)
        {
            EngineHost.Print("[Pangle] SplashAd(" + codeId + ") " + name);
        }
    }
}
