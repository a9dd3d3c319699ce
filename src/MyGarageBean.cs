using System.Collections.Generic;
using System;

/// <summary>
/// @Des    :我的车库的所有车的信息实体类
/// </summary>
[Serializable]
public class MyGarageBean
{
    /// <summary>
    /// 总的等级的加和len
    /// </summary>
    public int totalLevelMax { get; set; }
    /// <summary>
    /// 当前的等级
    /// </summary>
    public int totalLevelCurrent { get; set; }
    /// <summary>
    /// 所有的车辆信息
    /// </summary>
    public List<CarInfo> carList { get; set; }
}


/// <summary>
/// Coin amounts here are int, but the home page balance ParkInfoBean.avaCoin is long. Comparing a
/// price with the balance widens the int first.
/// </summary>
[Serializable]
public class CarInfo
{
    /// <summary>
    /// 车辆Id
    /// </summary>
    public int carId { get; set; }
    /// <summary>
    /// 车辆等级
    /// </summary>
    public int level { get; set; }
    /// <summary>
    /// 升级要金币多少
    /// </summary>
    public int upgradePrice { get; set; }
    /// <summary>
    /// 一分钟多少金币
    /// </summary>
    public int coinEveryMinute { get; set; }
    /// <summary>
    /// 名字
    /// </summary>
    public string name { get; set; }
    /// <summary>
    /// 车位状态
    /// </summary>
    public int parkingSpaceStatus { get; set; }
}
