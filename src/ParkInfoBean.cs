using System.Collections.Generic;
using System;

/// <summary>
/// @Des    :首页数据类
/// </summary>
[Serializable]
public class ParkInfoBean
{
    /// <summary>
    /// 当前用户所有车库车位的详情
    /// </summary>
    public List<ParkingSpace> parkingSpaceList { get; set; }
    /// <summary>
    /// 可用金币
    /// </summary>
    public long avaCoin { get; set; }
    /// <summary>
    /// 司机倒计时
    /// </summary>
    public int driverCountdownSecond { get; set; }
    /// <summary>
    /// 全体加速冷却时间
    /// </summary>
    public int allSpeedUpCd { get; set; }
    /// <summary>
    /// 双倍收益倒计时
    /// </summary>
    public int doubleCountdownSecond { get; set; }
    /// <summary>
    /// 防偷倒计时
    /// </summary>
    public int protectionCountdownSecond { get; set; }
    /// <summary>
    /// 加速剂的数量
    /// </summary>
    public int acceleratorNum { get; set; }

    /// <summary>
    /// 全体加速一次减少多少分钟
    /// </summary>
    public int allSpeedUpReduceMinute { get; set; }

    /// <summary>
    /// 新用户弹窗
    /// </summary>
    public bool isNewUser { get; set; }

    /// <summary>
    /// 解锁多少辆车需要弄视频（用于还没有这么多车就解锁的提示处理）
    /// </summary>
    public int lockNeedWatchVideoStartNum { get; set; }
}
