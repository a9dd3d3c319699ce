// Stands in for the Pangle Unity SDK's full-screen video (ByteDance.Union.FullScreenVideoAd and
// its listeners): a show plays the video through on the next frame, each event logged.
using UnityEngine;

namespace ByteDance.Union
{
    public interface IFullScreenVideoAdListener
    {
        void OnError(int code, string message);
        void OnFullScreenVideoAdLoad(FullScreenVideoAd ad);
        void OnFullScreenVideoCached();
    }

    public interface IFullScreenVideoAdInteractionListener
    {
        void OnAdShow();
        void OnAdVideoBarClick();
        void OnAdClose();
        void OnVideoComplete();
        void OnSkippedVideo();
        void OnVideoError();
    }

    public sealed class FullScreenVideoAd
    {
        private readonly string codeId;
        private IFullScreenVideoAdInteractionListener listener;

        internal FullScreenVideoAd(string codeId)
        {
            this.codeId = codeId;
        }

        public void SetFullScreenVideoAdInteractionListener(IFullScreenVideoAdInteractionListener listener)
        {
            EngineHost.Print("[Pangle] FullScreenVideoAd(" + codeId + ").SetFullScreenVideoAdInteractionListener");
            this.listener = listener;
        }

        public void ShowFullScreenVideoAd()
        {
            EngineHost.Print("[Pangle] FullScreenVideoAd(" + codeId + ").ShowFullScreenVideoAd");
            IFullScreenVideoAdInteractionListener l = listener;
            // Each show here runs straight through to OnVideoComplete and OnAdClose; unlike a real
            // ad, it never reports OnSkippedVideo, OnAdVideoBarClick or OnVideoError.
            EngineHost.Schedule(() =>
            {
                Event("OnAdShow");
                if (l != null) l.OnAdShow();
                Event("OnVideoComplete");
                if (l != null) l.OnVideoComplete();
                Event("OnAdClose");
                if (l != null) l.OnAdClose();
            });
        }

        private void Event(string name)
        {
            EngineHost.Print("[Pangle] FullScreenVideoAd(" + codeId + ") " + name);
        }
    }
}
