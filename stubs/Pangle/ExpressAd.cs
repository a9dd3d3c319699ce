// Stands in for the Pangle Unity SDK's template-rendered ads (ByteDance.Union.ExpressAd and its
// listeners), used for banner, feed and interstitial: a show renders and shows the ad on the next
// frame (an interstitial is then closed), each event logged.
using System.Collections.Generic;
using UnityEngine;

namespace ByteDance.Union
{
    public interface IExpressAdListener
    {
        void OnError(int code, string message);
        void OnExpressAdLoad(List<ExpressAd> ads);
    }

    public interface IExpressAdInteractionListener
    {
        void OnAdClicked(ExpressAd ad);
        void OnAdShow(ExpressAd ad);
        void OnAdViewRenderError(ExpressAd ad, int code, string message);
        void OnAdViewRenderSucc(ExpressAd ad, float width, float height);
        void OnAdClose(ExpressAd ad);
    }

    public sealed class ExpressAd
    {
        private readonly string codeId;
        private readonly float width;
        private readonly float height;
        private readonly bool interstitial;
        private IExpressAdInteractionListener listener;

        internal ExpressAd(string codeId, float width, float height, bool interstitial)
        {
            this.codeId = codeId;
            this.width = width;
            this.height = height;
            this.interstitial = interstitial;
        }

        public void SetExpressInteractionListener(IExpressAdInteractionListener listener)
        {
            EngineHost.Print("[Pangle] ExpressAd(" + codeId + ").SetExpressInteractionListener");
            this.listener = listener;
        }

        public void ShowExpressAd(float x, float y)
        {
            EngineHost.Print("[Pangle] ExpressAd(" + codeId + ").ShowExpressAd(" + x + ", " + y + ")");
            EngineHost.Schedule(() =>
            {
                IExpressAdInteractionListener l = listener;
                Event("OnAdViewRenderSucc " + width + "x" + height);
                if (l != null) l.OnAdViewRenderSucc(this, width, height);
                Event("OnAdShow");
                if (l != null) l.OnAdShow(this);
                // An interstitial plays through and closes; a banner or feed ad stays on screen.
                if (interstitial)
                {
                    Event("OnAdClose");
                    if (l != null) l.OnAdClose(this);
                }
            });
        }

        public void Dispose()
        {
            EngineHost.Print("[Pangle] ExpressAd(" + codeId + ").Dispose");
        }

        private void Event(string name)
        {
            EngineHost.Print("[Pangle] ExpressAd(" + codeId + ") " + name);
        }
    }
}
