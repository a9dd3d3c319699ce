using System.Collections.Generic;
using System;

/// <summary>
/// @Des    : 车位加速收益数据
/// </summary>
[Serializable]
public class AllSpeedUpBean
{
    /// <summary>
    /// 停好的车辆信息
    /// </summary>
    public List<ParkingSpace> parkingSpaceDataList { get; set; }

    /// <summary>
    /// 每个车位减少N分钟和获得对应车位的金币
    /// </summary>
    public List<ParkingSpaceCoinListItem> parkingSpaceCoinList { get; set; }
}

/// <summary>
/// One entry per parking space. It pairs the space id with the coins that space earned from the
/// speed-up.
/// </summary>
public class ParkingSpaceCoinListItem
{
    public int parkingSpaceId { get; set; }
    public int coin { get; set; }
}
