/// <summary>
/// Load result of a YLB rewarded video, forwarded by YLBRewardVideoAdLoadListenerProxy.
/// </summary>
public interface IYLBRewardVideoAdLoadListener
{
    void onLoad();

    void onError(int code, string message);
}
