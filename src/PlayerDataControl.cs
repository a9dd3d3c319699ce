using UnityEngine;

/// <summary>
/// @Des    :玩家数据（场景里配置的地址和首页下发的数据），切换场景不销毁
/// </summary>
public class PlayerDataControl : MonoBehaviour
{
    public static PlayerDataControl Instance;

    /// <summary>
    /// 从这个车位Id开始解锁需要看视频（首页 parking/info 下发）
    /// </summary>
    public int VideoUnlockCarID;
    /// <summary>
    /// 官方QQ群
    /// </summary>
    public string MyQQ;
    /// <summary>
    /// 用户协议
    /// </summary>
    public string UserAgreementUrl;
    /// <summary>
    /// 隐私协议
    /// </summary>
    public string PrivacyPolicyUrl;
    /// <summary>
    /// 关于我们
    /// </summary>
    public string AboutUsUrl;

    private void Awake()
    {
        // Coming back to the Game scene builds another copy; the first one, which already holds
        // the data, is kept.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }
}
