/*
 * One eagerly created instance is reached through Instance, and the private constructor prevents
 * others; JumpSetting logs and then starts an asynchronous load of the Setting scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// @Des    :页面跳转
/// </summary>
public class JumpUtils
{
    private static JumpUtils _instance = new JumpUtils();

    public static JumpUtils Instance
    {
        get { return _instance; }
    }

    private JumpUtils()
    {
    }

    /// <summary>
    /// 打开设置页（Setting 场景）
    /// </summary>
    public void JumpSetting()
    {
        Debug.unityLogger.Log("打开设置页");
        SceneManager.LoadSceneAsync("Setting");
    }
}
