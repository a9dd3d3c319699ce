// Stands in for the Java class com.ym.admodule.ylb.YLBManager: the YLB rewarded video. A load
// answers the proxy on the next frame with onLoad, or onError with the no-fill code for code ids
// in STANDIN_NOFILL; a play calls the proxy back with the video's events in order.
using UnityEngine;

namespace com.ym.admodule.ylb
{
    public class YLBManager
    {
        public const int NoFillCode = 20001;

        public void loadRewardAd(string codeId, string codeGroup, AndroidJavaProxy loadListener)
        {
            EngineHost.Print("[YLB] loadRewardAd(" + codeId + ", " + codeGroup + ")");
            EngineHost.Schedule(() =>
            {
                if (EngineHost.NoFill(codeId))
                    Answer(codeId, loadListener, "onError", NoFillCode, "no fill");
                else
                    Answer(codeId, loadListener, "onLoad");
            });
        }

        /// <summary>The activity is only handed on, wrapped or not.</summary>
        public void playRewardAd(object activity, string codeId, string codeGroup, AndroidJavaProxy listener)
        {
            EngineHost.Print("[YLB] playRewardAd(" + codeId + ", " + codeGroup + ")");
            EngineHost.Schedule(() =>
            {
                Answer(codeId, listener, "onAdShow");
                Answer(codeId, listener, "onVideoComplete");
                Answer(codeId, listener, "onRewardVerify", true, 1, "reward");
                Answer(codeId, listener, "onAdClose");
            });
        }

        private static void Answer(string codeId, AndroidJavaProxy proxy, string method, params object[] args)
        {
            EngineHost.Print("[YLB] RewardAd(" + codeId + ") " + method + (args.Length > 0 ? " " + string.Join(" ", args) : ""));
            proxy.Invoke(method, args);
        }
    }
}
