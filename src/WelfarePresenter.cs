/*
 * Presenter that requests welfare task data without parameters and forwards the WelfareTaskBean to
 * the view. On error it only logs the code and message.
 */
using UnityEngine;


/// <summary>
/// @Des    :福利页面P层
/// </summary>
public class WelfarePresenter : WelfareContract.Presenter
{
    private WelfareContract.View mView;
    public WelfarePresenter(WelfareContract.View mView)
    {
        this.mView = mView;
    }


    /// <summary>
    /// 获取福利页面数据
    /// </summary>
    public void GetWelfareTaskList()
    {

        HttpTool.Instance._Get<WelfareTaskBean>("app/v1/game/fkqcw/task/welfare_task_info", null, (bean) =>
        {
            mView.WelfareTaskListInfo(bean);
        }, (Code, errMsg) =>
        {
            Debug.unityLogger.Log("福利页 Error" + Code + " meg " + errMsg);
        });
    }
}
