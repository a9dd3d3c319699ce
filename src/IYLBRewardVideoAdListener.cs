/// <summary>
/// Play events of a YLB rewarded video, forwarded by YLBRewardVideoAdListenerProxy.
/// </summary>
public interface IYLBRewardVideoAdListener
{
    void onAdShow();

    void onAdClick();

    void onAdClose();

    void onVideoComplete();

    void onRewardVerify(bool rewardVerify, int rewardAmount, string rewardName);

    void onError(string message);
}
