/*
 * Serializable data classes for the clock-in task page. ClockInBean bundles the task list,
 * withdrawal entries, icon progress items, titles and whether today's clock-in is done. The item
 * classes below hold the fields of each entry.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
/// <summary>
/// @Des    :打卡任务数据接收类
/// </summary>
[Serializable]
public class ClockInBean
{
    /// <summary>
    /// 拿奖励任务列表
    /// </summary>
    public List<ClockTaskListItem> taskList { get; set; }

    /// <summary>
    /// 任务标题（标题旁奖励图标）
    /// </summary>
    public string taskListTitle { get; set; }

    public  string parkingSpaceTiTle { get; set; }

    /// <summary>
    /// 任务列表下提现
    /// </summary>
    public List<WdListItem> wdList { get; set; }

    /// <summary>
    /// 今天是不是已经打卡（首页红点控制（打卡领奖））
    /// </summary>
    public bool todayIsClockIn { get; set; }

    /// <summary>
    /// 提现字符串 三列文字
    /// </summary>
    public string wdStr { get; set; }

    /// <summary>
    /// 第二列图标数据
    /// </summary>
    public List<TaskIconListItem> taskIconList { get; set; }
}
/// <summary>
/// One entry of taskList, holding the progress, button text, reward and ad-slot fields of a single
/// task.
/// </summary>
[Serializable]
public class ClockTaskListItem
{
    public int sid { get; set; }
    public int status { get; set; }
    public int awardLimit { get; set; }
    public int current_nums { get; set; }
    public int opentype { get; set; }
    public string progress { get; set; }
    public string buttonText { get; set; }
    public int awardParticle { get; set; }
    public string description { get; set; }
    public string title { get; set; }
    public int alertRenderType { get; set; }
    /// <summary>
    /// 奖励描述（最终显示这个描述）
    /// </summary>
    public string awardDesc { get; set; }
    public string slotName { get; set; }
    public int adRenderStyle { get; set; }
    public int slot_ad_type { get; set; }
    public int awardCoins { get; set; }
    public int coins { get; set; }
    public int slot_id { get; set; }
    public int awardRenderType { get; set; }
    public int awardType { get; set; }
    public int appmodel_id { get; set; }
}

/// <summary>
/// One withdrawal entry shown under the task list, with its id, status and display text.
/// </summary>
[Serializable]
public class WdListItem
{
    public int id { get; set; }
    public int status { get; set; }
    public string title { get; set; }
    public string content { get; set; }
}

/// <summary>
/// One icon in the second column. processCurrent against processMax gives its progress, for example
/// 2 of 5.
/// </summary>
[Serializable]
public class TaskIconListItem
{
    public int id { get; set; }
    public string name { get; set; }
    public int processCurrent { get; set; }
    public int processMax { get; set; }
    public int sid { get; set; }
}
