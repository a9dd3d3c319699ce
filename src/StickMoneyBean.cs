using System.Collections.Generic;
using System;

/// <summary>
/// @Description: 首页贴条
/// </summary>
[Serializable]
public class StickMoneyBean
{
    /// <summary>
    /// 防偷增加时间
    /// </summary>
    public int addSecond { get; set; }
    /// <summary>
    /// 防偷毫秒数，0则为0，大于则可以点击增加
    /// </summary>
    public int protectionCountdownSecond { get; set; }
    /// <summary>
    /// 防偷总毫秒数
    /// </summary>
    public int protectionTotalSecond { get; set; }
    /// <summary>
    /// 贴条话筒
    /// </summary>
    public List<TicketReward> ticketRewardList { get; set; }
}
/// <summary>
/// One entry of ticketRewardList. StickMoneyBean is returned by both ticket_reward/info and
/// incr_time_by_video.
/// </summary>
[Serializable]
public class TicketReward
{
    /// <summary>
    /// 贴条ID
    /// </summary>
    public int id { get; set; }
    public string nickname { get; set; }
    public string headImg { get; set; }
    public int status { get; set; }
}
