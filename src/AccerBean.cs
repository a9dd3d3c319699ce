/*
 * Serializable holder for a car speed-up result: status and message, cooldown, play count, coin
 * totals (incrCoin and avaCoin may be absent), minutes cut, reward count and the updated parking
 * space.
 */
using System;

/// <summary>
/// @Des    :汽车加速效果
/// </summary>
[Serializable]
public class AccerBean
{
    public int playNum { get; set; }
    public int cd { get; set; }
    public int status { get; set; }
    /// <summary>
    /// 提示信息如果报错返回（CD.....）
    /// </summary>
    public string msg { get; set; }
    public int parkingSpaceId;
    public int coin { get; set; }
    public int? incrCoin { get; set; }
    public int? avaCoin { get; set; }
    public int reduceMinute { get; set; }
    public int type { get; set; }//1加速 2司机
    public int rewardNum { get; set; }//加速剂数量
    public ParkingSpace parkingSpaceData { get; set; }//视频加速信息
}
