using System;
using System.Collections.Generic;

/// <summary>
/// Welfare page payload. WelfarePresenter passes it to the view unchanged.
/// </summary>
[Serializable]
public class WelfareTaskBean
{
    public List<TaskListItem> taskList { get; set; }
    public string title { get; set; }
    //任务进度
    public int processMax { get; set; }
    /// <summary>
    /// processCurrent against processMax gives the page's overall progress, for example 2 of 5.
    /// </summary>
    public int processCurrent { get; set; }
    //提现信息
    public string wdStr { get; set; }
}
/// <summary>
/// Same fields as ClockTaskListItem, plus awardNum held as a string. appmodel_id is nullable here,
/// so a missing key stays null instead of becoming 0.
/// </summary>
public class TaskListItem
{
    public int sid { get; set; }
    public int status { get; set; }
    public int awardLimit { get; set; }
    public string awardNum { get; set; }
    public int current_nums { get; set; }
    public int opentype { get; set; }
    public string progress { get; set; }
    //任务按钮
    public string buttonText { get; set; }
    public int awardParticle { get; set; }
    public string description { get; set; }
    //任务标题
    public string title { get; set; }
    public int alertRenderType { get; set; }
    public string awardDesc { get; set; }
    public string slotName { get; set; }
    public int adRenderStyle { get; set; }
    public int slot_ad_type { get; set; }
    public int awardCoins { get; set; }
    public int coins { get; set; }
    public int slot_id { get; set; }
    /// <summary>
    /// 奖励类型
    /// 1领取奖励弹窗里的数据
    /// 2 视频后弹窗里的数据 （如果不知道为什么空就当0处理）
    /// </summary>
    public int awardRenderType { get; set; }
    /// <summary>
    /// 奖励类型
    /// 1金币 2 提现 3.贴条红包 4 加速次数礼盒
    /// </summary>
    public int awardType { get; set; }
    public int? appmodel_id { get; set; }
}

/// <summary>
/// 提现
/// </summary>
[Serializable]
public class WithDrawBean
{
    /// <summary>
    /// 剩余金币数
    /// </summary>
    public long avaCoin { get; set; }
    /// <summary>
    /// 已经提现多少金额
    /// </summary>
    public double cash { get; set; }
    /// <summary>
    /// 第一行描述字符串
    /// </summary>
    public string wdDesc { get; set; }
    /// <summary>
    /// 升级提现列表
    /// </summary>
    public List<WithdrawListItem> upgradeWdList { get; set; }
    /// <summary>
    /// 打卡提现
    /// </summary>
    public List<WithdrawListItem> clockInWdList { get; set; }



    /// <summary>
    /// Nested in WithDrawBean, so outside code names it WithDrawBean.WithdrawListItem. cent is an
    /// amount in fen, for example 30 is 0.30 yuan, while showCash is separate display text.
    /// </summary>
    public class WithdrawListItem
    {
        /// <summary>
        /// 所属提现页1 打卡提现 2升级提现
        /// </summary>
        public int group { get; set; }
        /// <summary>
        /// 提现id
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 提现类型(预留字段)
        /// </summary>
        public int type { get; set; }
        /// <summary>
        /// 提现金额（单位:分）
        /// </summary>
        public int cent { get; set; }
        /// <summary>
        /// 提现文字展示金额
        /// </summary>
        public string showCash { get; set; }
        /// <summary>
        /// 打卡提现字段（达标完成打卡天数）
        /// </summary>
        public int targetClockInNum { get; set; }
        /// <summary>
        /// 升级提现字段（车辆全部达标完成的升级等级）
        /// </summary>
        public int targetAllCarLevel { get; set; }
        /// <summary>
        /// 是否隐藏达标条件 true隐藏 false显示所有车等级或则 或完成打卡天数
        /// </summary>
        public bool hideCondition { get; set; }
        /// <summary>
        /// 单天提现次数限制 1次/天
        /// </summary>
        public int timesLimit { get; set; }
        /// <summary>
        /// 当前提现条件是否达成 0未达成 1可提现（达成任何一个条件则可提现）
        /// </summary>
        public int status { get; set; }
        /// <summary>
        /// 提现角标样式
        /// </summary>
        public int cornerStyle { get; set; }
        /// <summary>
        /// 进度值
        /// </summary>
        public ProgressData progressData { get; set; }
    }
    /// <summary>
    /// currentProgress against maxProgress gives completion for one withdrawal item, for example 2
    /// of 7.
    /// </summary>
    public class ProgressData
    {
        /// <summary>
        /// 任务标题
        /// </summary>
        public string title { get; set; }
        /// <summary>
        /// 当前达成数
        /// </summary>
        public int currentProgress { get; set; }
        /// <summary>
        /// 最大达成数
        /// </summary>
        public int maxProgress { get; set; }
        /// <summary>
        /// 任务货币类型 1金币
        /// </summary>
        public int currencyType { get; set; }
        /// <summary>
        /// 货币数量
        /// </summary>
        public int currencyNum { get; set; }
        /// <summary>
        /// 是否需要展示
        /// </summary>
        public bool IsShow { get; set; }
    }
}
/// <summary>
/// Fields in the countdown region are left at 0 or null when status is 0 or 2. cash is an int,
/// while cashText carries the display text.
/// </summary>
public class WithDrawDialogBean
{
    /// <summary>
    /// 0 文字图片 1倒计时 2失败
    /// </summary>
    public int status { get; set; }
    /// <summary>
    /// 状态为2时的失败提示
    /// </summary>
    public string reason { get; set; }
    /// <summary>
    /// 状态为0 时 提现隐射按钮文字
    /// </summary>
    public string buttonText { get; set; }
    /// <summary>
    /// 按钮状态 0不可提现(进度条基础样式、倒计时基础样式)1可提现(进度条高亮、倒计时高亮)
    /// </summary>
    public int buttonStatus { get; set; }
    /// <summary>
    /// 提现易进度标题
    /// </summary>
    public string title { get; set; }
    #region 倒计时才有的
    /// <summary>
    /// 执行那一套节点
    /// 1 2.3
    /// </summary>
    public int type { get; set; }
    /// <summary>
    /// 需执行提现金额
    /// </summary>
    public int cash { get; set; }
    /// <summary>
    /// 获得羡慕值（文字展示不用管）
    /// </summary>
    public string dreamReward { get; set; }
    /// <summary>
    /// 提现的金额
    /// </summary>
    public string cashText { get; set; }
    #endregion
}
/// <summary>
/// status is nullable, so a record without it stays null rather than reading as success or failure.
/// </summary>
[Serializable]
public class WithDrawRecordBean
{
    public string title { get; set; }
    public string time { get; set; }
    public string wdAmount { get; set; }
    public string result { get; set; }
    /// <summary>
    /// 1:成功 2:失败 3.进行中
    /// </summary>
    public int? status { get; set; }
}
