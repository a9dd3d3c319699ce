/// <summary>
/// What a rewarded video tells its caller, whichever network plays it.
/// </summary>
public interface ZXADRewardVideoListener
{
    void onAdShow();

    void onAdVideoBarClick();

    void onAdClose();

    void onSuccess();

    void onError(string errorMsg);
}
