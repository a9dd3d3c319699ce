/*
 * Singleton facade over the Android Java class AndroidPreference, plus a token and uid kept in
 * PlayerPrefs. Each getter forwards one static Java call for a device or app value and returns the
 * string it gets back. When IsShowDeviceMsg is true, every getter except getOaid makes a second
 * Java call just to log the value before making the call whose result it returns. The token and
 * uid sit under fixed PlayerPrefs keys and read back as empty strings until setTokenAndUid has
 * stored them.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class PrefenceUtils
{
    /// <summary>
    /// Created eagerly along with the class, so the Java class handle below is also made the first
    /// time PrefenceUtils is used.
    /// </summary>
    private static PrefenceUtils game = new PrefenceUtils();

    public static PrefenceUtils GetInstance() { return game; }

    /// <summary>
    /// Shared by every getter; creating it needs an Android player with this Java class available.
    /// </summary>
    AndroidJavaClass mAndroidUtils = new AndroidJavaClass("com.unity.adcommon.unity.AndroidPreference");

    /// <summary>
    /// Off by default. Switching it on doubles the Java calls per getter, and the logged value and
    /// the returned value come from separate calls.
    /// </summary>
    private bool IsShowDeviceMsg = false;
    public string getOaid() { return mAndroidUtils.CallStatic<string>("getOaid"); }

    public string getMac() { if (IsShowDeviceMsg) Debug.Log("mac:" + mAndroidUtils.CallStatic<string>("getMac"));  return mAndroidUtils.CallStatic<string>("getMac"); }

    public string getDevice() { if (IsShowDeviceMsg) Debug.Log("commonparam device:" + mAndroidUtils.CallStatic<string>("getDevice"));  return mAndroidUtils.CallStatic<string>("getDevice"); }

    public string getImei() {
        if (IsShowDeviceMsg) Debug.Log("commonparam imei:" + mAndroidUtils.CallStatic<string>("getImei"));
        return mAndroidUtils.CallStatic<string>("getImei");
    }

    public string getImsi() {
        if (IsShowDeviceMsg)
            Debug.Log("commonparam imsi:" + mAndroidUtils.CallStatic<string>("getImsi"));
        return mAndroidUtils.CallStatic<string>("getImsi");
    }

    public string getCarrier() {
        if (IsShowDeviceMsg)
            Debug.Log("commonparam getCarrier:" + mAndroidUtils.CallStatic<string>("getCarrier"));
        return mAndroidUtils.CallStatic<string>("getCarrier");
    }

    public string getNTT() {
        if (IsShowDeviceMsg)
            Debug.Log("commonparam getNTT:" + mAndroidUtils.CallStatic<string>("getNTT"));
        return mAndroidUtils.CallStatic<string>("getNTT");
    }

    public string getUA() {
        if (IsShowDeviceMsg)
            Debug.Log("commonparam getNTT:" + mAndroidUtils.CallStatic<string>("getUA"));
        return mAndroidUtils.CallStatic<string>("getUA");
    }

    /// <summary>
    /// getAid forwards to the Java method named getAndroidId, so the C# name differs from the Java
    /// one.
    /// </summary>
    public string getAid() {
        if (IsShowDeviceMsg)
            Debug.Log("commonparam getAndroidId:" + mAndroidUtils.CallStatic<string>("getAndroidId"));
        return mAndroidUtils.CallStatic<string>("getAndroidId");
    }

    public string getIp() {
        if (IsShowDeviceMsg)
            Debug.Log("commonparam getIp:" + mAndroidUtils.CallStatic<string>("getIp"));
        return mAndroidUtils.CallStatic<string>("getIp");
    }

    public string getSVN() {
        if (IsShowDeviceMsg)
            Debug.Log("commonparam getSVN:" + mAndroidUtils.CallStatic<string>("getSVN"));
        return mAndroidUtils.CallStatic<string>("getSVN");
    }

    public string getVC() {
        if (IsShowDeviceMsg)
            Debug.Log("commonparam getVC:" + mAndroidUtils.CallStatic<string>("getVC"));
        return mAndroidUtils.CallStatic<string>("getVC");
    }

    public string getVN() {
        if (IsShowDeviceMsg)
            Debug.Log("commonparam getVN:" + mAndroidUtils.CallStatic<string>("getVN"));
        return mAndroidUtils.CallStatic<string>("getVN");
    }

    public string getSource() {
        if (IsShowDeviceMsg)
            Debug.Log("commonparam getSource:" + mAndroidUtils.CallStatic<string>("getSource"));
        return mAndroidUtils.CallStatic<string>("getSource");
    }

    public string getUUid() {
        if (IsShowDeviceMsg)
            Debug.Log("commonparam getUUid:" + mAndroidUtils.CallStatic<string>("getUUid"));
        return mAndroidUtils.CallStatic<string>("getUUid");
    }

    /// <summary>
    /// HttpTest.initConfig uses this as the md5 field of its request body.
    /// </summary>
    public string getMd5()
    {
        if (IsShowDeviceMsg)
            Debug.Log("commonparam getMd5:" + mAndroidUtils.CallStatic<string>("getMd5"));
        return mAndroidUtils.CallStatic<string>("getMd5");
    }
    /// <summary>
    /// These two fields are PlayerPrefs key names, not the stored values themselves.
    /// </summary>
    private string token = "unity_token";
    private string uid = "unity_uid";
    public string getToken()
    {
        // Returns the empty string when nothing has been stored under the key yet.
        return PlayerPrefs.GetString(token, "");
    }

    public string getUid()
    {
        return PlayerPrefs.GetString(uid, "");
    }
    /// <summary>
    /// Both keys are overwritten on every call, so later getToken and getUid calls return exactly
    /// these strings.
    /// </summary>
    public void setTokenAndUid(string t, string u)
    {
        PlayerPrefs.SetString(token, t);
        PlayerPrefs.SetString(uid, u);
    }
}
