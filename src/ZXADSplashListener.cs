/// <summary>
/// What a splash ad tells its caller, whichever network shows it.
/// </summary>
public interface ZXADSplashListener
{
    void onAdShow();

    /// <summary>
    /// Also reported when the splash closes by itself.
    /// </summary>
    void onAdSkip();

    void onError(string errorMsg);
}
