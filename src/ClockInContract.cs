using UnityEngine;

/// <summary>
/// Sign-in contract: one request, one View callback with the result.
/// </summary>
public class ClockInContract
{ 
    /// <summary>
    /// View接口
    /// </summary>
    public interface View
    {
        //普通签到信息
        void ClockInTaskListInfo(ClockInBean mClockInInfo);
    }

    /// <summary>
    /// Presenter接口
    /// </summary>
    public interface Presenter
    {
        //获取签到信息
        void GetClockInTaskList();
    }
}
