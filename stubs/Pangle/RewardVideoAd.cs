// Stands in for the Pangle Unity SDK's rewarded video (ByteDance.Union.RewardVideoAd and its
// listeners): a show plays the ad through on the next frame, each event logged.
using UnityEngine;

namespace ByteDance.Union
{
    public interface IRewardVideoAdListener
    {
        void OnError(int code, string message);
        void OnRewardVideoAdLoad(RewardVideoAd ad);
        void OnRewardVideoCached();
    }

    public interface IRewardAdInteractionListener
    {
        void OnAdShow();
        void OnAdVideoBarClick();
        void OnAdClose();
        void OnVideoComplete();
        void OnVideoError();
        void OnRewardVerify(bool rewardVerify, int rewardAmount, string rewardName);
    }

    public sealed class RewardVideoAd
    {
        private readonly string codeId;
        private IRewardAdInteractionListener listener;

        internal RewardVideoAd(string codeId)
        {
            this.codeId = codeId;
        }

        public void SetRewardAdInteractionListener(IRewardAdInteractionListener listener)
        {
            EngineHost.Print("[Pangle] RewardVideoAd(" + codeId + ").SetRewardAdInteractionListener");
            this.listener = listener;
        }

        public void ShowRewardVideoAd()
        {
            EngineHost.Print("[Pangle] RewardVideoAd(" + codeId + ").ShowRewardVideoAd");
            IRewardAdInteractionListener l = listener;
            EngineHost.Schedule(() =>
            {
                Event("OnAdShow");
                if (l != null) l.OnAdShow();
                Event("OnVideoComplete");
                if (l != null) l.OnVideoComplete();
                // The slot sets no reward name or amount, so they come back empty.
                Event("OnRewardVerify true");
                if (l != null) l.OnRewardVerify(true, 0, "");
                Event("OnAdClose");
                if (l != null) l.OnAdClose();
            });
        }

        private void Event(string name)
        {
            EngineHost.Print("[Pangle] RewardVideoAd(" + codeId + ") " + name);
        }
    }
}
