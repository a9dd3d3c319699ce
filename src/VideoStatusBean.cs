using System;

/// <summary>
/// @Des    :加速后结果返回
/// </summary>
[Serializable]
public class VideoStatusBean 
{
    public int playNum { get; set; }
    public int cd { get; set; }
    /// <summary>
    /// 0失败 1成功
    /// </summary>
    public int status { get; set; }
    /// <summary>
    /// 提示信息如果报错返回（CD.....）
    /// </summary>
    public string msg { get; set; }
    /// <summary>
    /// A plain field, not a property. CarPresenter overwrites it with the requested space id after
    /// each speed-up response, whatever the server sent.
    /// </summary>
    public int parkingSpaceId;
    public int coin { get; set; }
    public int? incrCoin { get; set; }
    public int? avaCoin { get; set; }
    public int reduceMinute { get; set; }
    /// <summary>
    /// 1加速减少1分钟金币数,2赠送加速次数的类型
    /// </summary>
    public int type { get; set; }
    /// <summary>
    /// 加速剂数量
    /// </summary>
    public int rewardNum { get; set; }
    /// <summary>
    /// 视频加速时间
    /// </summary>
    public ParkingSpace parkingSpaceData { get; set; }
}
