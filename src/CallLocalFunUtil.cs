/*
 * Opens a web page through a static Java method on an Android helper class, which is reached
 * through one shared instance.
 */
using UnityEngine;

/// <summary>
/// @Des    :调用安卓本地方法（打开网页等）
/// </summary>
public class CallLocalFunUtil
{
    private static CallLocalFunUtil _instance = new CallLocalFunUtil();

    public static CallLocalFunUtil Instance
    {
        get { return _instance; }
    }

    AndroidJavaClass mCallLocalFun = new AndroidJavaClass("com.unity.adcommon.unity.CallLocalFun");

    private CallLocalFunUtil()
    {
    }

    /// <summary>
    /// 用安卓的网页页面打开地址
    /// </summary>
    /// <param name="url">网页地址</param>
    /// <param name="title">页面标题</param>
    public void OpenWebPage(string url, string title)
    {
        // A null or empty url is logged with the title and never passed to Java.
        if (string.IsNullOrEmpty(url))
        {
            Debug.LogError("打开网页失败，地址为空：" + title);
            return;
        }
        mCallLocalFun.CallStatic("openWebPage", url, title);
    }
}
