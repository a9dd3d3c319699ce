using System;

/// <summary>
/// @Description: 处理奖励的实体类
/// </summary>
[Serializable]
public class RewardBean
{
    /// <summary>
    /// Property names must match the server's JSON keys for deserialisation.
    /// </summary>
    public int coin { get; set; }         // 奖励的金币数量
    public int type { get; set; }         // 奖励类型（如加速剂、钻石等）
    public int rewardNum { get; set; }    // 奖励的具体数量
    public int awardNum { get; set; }

}
