using System;

/// <summary>
/// @Des    :我的司机数据返回的实体类
/// </summary>
[Serializable]
public class MyDriverBean
{
    /// <summary>
    /// 能加多少秒（如果等于司机总共减少的秒数则 不可加速）
    /// </summary>
    public int addSecond { get; set; }
    /// <summary>
    /// 司机倒计时
    /// </summary>
    public int driverCountdownSecond { get; set; }
    /// <summary>
    /// Remaining count for today, as reported by the server. All time values in this bean are whole
    /// seconds.
    /// </summary>
    public int todayRemainingNum { get; set; }
    /// <summary>
    /// 司机总时间
    /// </summary>
    public int driverTotalSecond { get; set; }
}
