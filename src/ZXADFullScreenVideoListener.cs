/// <summary>
/// What a full-screen video tells its caller: the rewarded video's events plus a skip.
/// </summary>
public interface ZXADFullScreenVideoListener : ZXADRewardVideoListener
{
    void onAdSkip();
}
