using System;

/// <summary>
/// @Des    :车位详情
/// </summary>
[Serializable]
public class ParkingSpace
{
    /// <summary>
    /// 车位ID
    /// </summary>
    public int id { get; set; }
    public int status { get; set; }

    /// <summary>
    /// 解锁的车辆名称
    /// </summary>
    public string unlockCarName { get; set; }
    /// <summary>
    /// ParkingSpace is the response type of park, pickup and unlock. It is also nested in speed-up
    /// results, so renaming a field affects all of them.
    /// </summary>
    public CarDataDTO carDataDTO { get; set; }
}

[Serializable]
public class CarDataDTO
{
    /// <summary>
    /// 车辆ID
    /// </summary>
    public int id { get; set; }
    public bool isTicketsIssues { get; set; }
    public int issuesTicketLastSecond { get; set; }
    public int lastParkingTimeSecond { get; set; }
    /// <summary>
    /// 车辆等级
    /// </summary>
    public int level { get; set; }
    public int parkingTimeSecond { get; set; }
    /// <summary>
    /// 这辆车每分钟赚多少钱
    /// </summary>
    public int rewardEveryMinute { get; set; }
}
