/*
 * Presenter that fetches the clock-in task data without parameters and hands the resulting
 * ClockInBean to the view. A failed request is only logged with its code and message.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// @Des    :打卡P层
/// </summary>
public class ClockInPresenter : ClockInContract.Presenter
{
    private ClockInContract.View mView;
    private Dictionary<string, object> parm = new Dictionary<string, object>();

    public ClockInPresenter(ClockInContract.View mView)
    {
        this.mView = mView;
    }

    public void GetClockInTaskList()
    {
        HttpTool.Instance._Get<ClockInBean>("app/v1/game/fkqcw/task/clock_in_info", null, (bean) =>
        {
            mView.ClockInTaskListInfo(bean);
        }, (code, errMsg) =>
        {
            Debug.unityLogger.Log("打卡任务 请求失败" + code + errMsg);
        });
    }
}
