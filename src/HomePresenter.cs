/*
 * Presenter for the home screen. One call checks with the server whether the all-cars speed-up may
 * run; the other loads parking info, stores the video-unlock threshold and starts the guide.
 */
using ToastPlugin;
using UnityEngine;

/// <summary>
/// @Des    :首页p层
/// </summary>
public class HomePresenter : HomeContract.Presenter
{
    private HomeContract.View mView;

    public HomePresenter(HomeContract.View mView)
    {
        this.mView = mView;
    }

    public void GetCheckAllSpeed()
    {
        HttpTool.Instance._Get<VideoStatusBean>("app/v1/game/fkqcw/parking/can_use_all_speed_up", null, (bean) =>
        {
            // Status 1 opens the speed-up dialog through a broadcast; any other status shows the
            // server's message as a toast.
            if (bean.status == 1)
            {
                //允许
                EventCenter.Broadcast(MyEventType.ALL_SPEED_DIALOG);
            }
            else
            {
                ToastHelper.ShowToast(bean.msg, false);
            }
        }, (code, errMsg) =>
        {
            Debug.unityLogger.Log("全体加速检查 请求失败" + code + errMsg);
        });
    }

    public void GetParkInfo()
    {
        HttpTool.Instance._Get<ParkInfoBean>("app/v1/game/fkqcw/parking/info", null, (bean) =>
        {
            // Stored before the view update, so CarPresenter.GetUnLockCar compares against the
            // latest threshold.
            PlayerDataControl.Instance.VideoUnlockCarID = bean.lockNeedWatchVideoStartNum;
            Guide.guide.showGuide(bean.isNewUser);
            mView.ParkInfo(bean);
        }, (code, errMsg) =>
        {
            Debug.unityLogger.Log("Get 请求失败" + code + errMsg);
        });
    }
}
