// Stands in for the Java class com.bytedance.android.SplashAdManager: the Pangle Unity plug-in's
// helper that puts a loaded splash ad's view over the activity. Here it logs the show and lets the
// splash ad play its events.
using UnityEngine;

namespace com.bytedance.android
{
    public class SplashAdManager
    {
        private static SplashAdManager splashAdManager;

        private SplashAdManager() { }

        public static SplashAdManager getSplashAdManager()
        {
            if (splashAdManager == null)
            {
                splashAdManager = new SplashAdManager();
            }
            return splashAdManager;
        }

        public void showSplashAd(object context, ByteDance.Union.SplashAd splashAd)
        {
            EngineHost.Print("[SplashAdManager] showSplashAd");
            splashAd.Shown();
        }
    }
}
