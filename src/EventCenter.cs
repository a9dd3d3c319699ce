/*
 * Keeps a static table from each event type to one multicast delegate, either with no argument or
 * with one argument, so panels can add, remove and broadcast listeners without referring to each
 * other. Adding checks that the new delegate's type matches what the event already holds. Removal
 * drops the table entry once the last listener is gone. A broadcast looks up the delegate and
 * calls every listener in the order they were added. Listeners added in Awake should be removed in
 * OnDestroy with the same method and argument type.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 事件类型
/// </summary>
public enum MyEventType
{
    //刷新打卡任务
    UPDATE_CLOCKIN_TASK_DATA,
    //加速剂不足弹窗
    WATET_DIALOG,
    //刷新首页车辆列表
    UPDATE_CAR_LIST_DATA,
    //刷新车库
    UPDATE_GARAGE,
    //全体加速弹窗
    ALL_SPEED_DIALOG,
    //面板背景遮罩
    OPEN_PANEL,
    CLOSE_PANEL,
    //刷新车库某一辆车
    UPDATE_GARAGE_ITEM,
    //解锁车位
    UN_LOCK_CAR,
    //打开冲冲冲面板
    OPEN_STICK_PAGE,
    //刷新贴条列表
    UPDATE_STICK_LIST,
    //奖励弹窗
    REWARD_DIALOG,
    //取消贴条弹窗
    STICK_DIALOG,
    //刷新某一个车位
    UPDATE_CAR_DARA,
    //刷新福利任务
    UPDATE_WELFARE_TASK_DATA,
    OPEN_WELFARE_PAGE,
    CLOSE_WELFARE_PAGE,
    //提现弹窗
    WITHDRAW_DIALOG,
}

/// <summary>
/// Callback and Callback&lt;int&gt; are distinct delegate types, so an event added with one cannot
/// be broadcast with the other.
/// </summary>
public delegate void Callback();
public delegate void Callback<T>(T arg);

/// <summary>
/// @Des    :事件中心，一个事件类型对应一种委托（无参或一个参数）
/// </summary>
public class EventCenter
{
    /// <summary>
    /// An entry may briefly hold null between OnListenerAdding and the combine that follows it.
    /// </summary>
    private static Dictionary<MyEventType, Delegate> m_EventTable = new Dictionary<MyEventType, Delegate>();

    private static void OnListenerAdding(MyEventType eventType, Delegate callBack)
    {
        // A null placeholder is inserted first so that the indexer reads in the add methods cannot
        // throw KeyNotFoundException.
        if (!m_EventTable.ContainsKey(eventType))
        {
            m_EventTable.Add(eventType, null);
        }
        Delegate d = m_EventTable[eventType];
        // One event type carries one argument shape; mixing them is a programming error.
        if (d != null && d.GetType() != callBack.GetType())
        {
            throw new Exception(string.Format("尝试为事件{0}添加不同类型的委托，当前事件所对应的委托是{1}，要添加的委托类型为{2}",
                eventType, d.GetType(), callBack.GetType()));
        }
    }

    private static bool OnListenerRemoving(MyEventType eventType, Delegate callBack)
    {
        // Removing a listener that was never added is ignored, so OnDestroy may always remove.
        Delegate d;
        if (!m_EventTable.TryGetValue(eventType, out d) || d == null)
        {
            return false;
        }
        if (d.GetType() != callBack.GetType())
        {
            throw new Exception(string.Format("尝试为事件{0}移除不同类型的委托，当前委托类型为{1}，要移除的委托类型为{2}",
                eventType, d.GetType(), callBack.GetType()));
        }
        return true;
    }

    private static void OnListenerRemoved(MyEventType eventType)
    {
        // Delegate subtraction yields null once the last listener goes, and the key is then
        // dropped so that a later add may use another argument type.
        if (m_EventTable[eventType] == null)
        {
            m_EventTable.Remove(eventType);
        }
    }

    //无参数
    public static void AddListener(MyEventType eventType, Callback callBack)
    {
        OnListenerAdding(eventType, callBack);
        m_EventTable[eventType] = (Callback)m_EventTable[eventType] + callBack;
    }

    //一个参数
    public static void AddListener<T>(MyEventType eventType, Callback<T> callBack)
    {
        OnListenerAdding(eventType, callBack);
        // Casting null to Callback<T> gives null, and null plus a delegate gives that delegate, so
        // the first add needs no special case.
        m_EventTable[eventType] = (Callback<T>)m_EventTable[eventType] + callBack;
    }

    public static void RemoveListener(MyEventType eventType, Callback callBack)
    {
        if (OnListenerRemoving(eventType, callBack))
        {
            m_EventTable[eventType] = (Callback)m_EventTable[eventType] - callBack;
            OnListenerRemoved(eventType);
        }
    }

    public static void RemoveListener<T>(MyEventType eventType, Callback<T> callBack)
    {
        if (OnListenerRemoving(eventType, callBack))
        {
            m_EventTable[eventType] = (Callback<T>)m_EventTable[eventType] - callBack;
            OnListenerRemoved(eventType);
        }
    }

    public static void Broadcast(MyEventType eventType)
    {
        Delegate d;
        if (!m_EventTable.TryGetValue(eventType, out d) || d == null)
        {
            // Nobody listens (e.g. a dialog that is not in the scene): the event is dropped.
            return;
        }
        Callback callBack = d as Callback;
        if (callBack == null)
        {
            throw new Exception(string.Format("广播事件错误：事件{0}对应委托具有不同的类型", eventType));
        }
        callBack();
    }

    public static void Broadcast<T>(MyEventType eventType, T arg)
    {
        Delegate d;
        if (!m_EventTable.TryGetValue(eventType, out d) || d == null)
        {
            return;
        }
        // A Broadcast<int> on an event registered with Callback<string> fails the as cast and
        // throws rather than calling anything.
        Callback<T> callBack = d as Callback<T>;
        if (callBack == null)
        {
            throw new Exception(string.Format("广播事件错误：事件{0}对应委托具有不同的类型", eventType));
        }
        callBack(arg);
    }
}
