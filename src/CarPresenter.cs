/*
 * Presenter for the car screen. Each method posts a parking-space action (park, pick up, unlock or
 * use accelerator) to the server. On success it advances the tutorial, broadcasts refresh events
 * or pushes the returned parking space to the view. All requests share one parameter dictionary,
 * which each method clears and refills before sending. Unlocking needs a rewarded video once the
 * space id reaches the threshold that HomePresenter.GetParkInfo stores in PlayerDataControl.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// @Des    :车辆界面P层
/// </summary>
public class CarPresenter : CarContract.Presenter
{
    private CarContract.View mView;
    /// <summary>
    /// Reused by every request; each method clears it first so only its own keys are sent.
    /// </summary>
    private Dictionary<string, object> parm = new Dictionary<string, object>();
    public CarPresenter(CarContract.View mView)
    {
        this.mView = mView;
    }

    /// <summary>
    /// 视频加速车辆
    /// </summary>
    /// <param name="parkingSpaceId"></param>
    /// <param name="isVideo"></param>
    public void GetAcceleratorCar(int parkingSpaceId, bool isVideo)
    {
        // Logs milliseconds since the Unix epoch: 621355968000000000 is the epoch's offset in
        // ticks, and 10000 ticks make one millisecond. For example, 621355968000010000 ticks logs
        // 1.
        Debug.unityLogger.Log("点击加速请求之前" + (System.DateTime.Now.ToUniversalTime().Ticks - 621355968000000000L) / 10000);
        parm.Clear();
        // fromVideo tells the server whether this speed-up follows a watched video.
        parm.Add("fromVideo", isVideo);
        parm.Add("parkingSpaceId",parkingSpaceId);
        HttpTool.Instance._Post<VideoStatusBean>("app/v1/game/fkqcw/parking/use_accelerator", parm, (bean) =>
        {
            // The id is copied into the response so that WATET_DIALOG listeners know which space
            // the request was for.
            bean.parkingSpaceId = parkingSpaceId;
             Debug.unityLogger.Log("点击加速成功" + (System.DateTime.Now.ToUniversalTime().Ticks - 621355968000000000L) / 10000);
            //加速成功
            if (bean.status == 1)
            {
                Guide.guide.onClickStep2();
                //扔事件刷新打卡任务
                EventCenter.Broadcast(MyEventType.UPDATE_CLOCKIN_TASK_DATA);
                // incrCoin is nullable. Without it, the fly-clock animation is skipped, but the
                // car info still refreshes.
                if (bean.incrCoin.HasValue)//改当前车辆状态
                {
                    mView.ShowFlyClock(bean.reduceMinute, bean.incrCoin.Value);
                }
                mView.CarInfo(bean.parkingSpaceData);
            }
            else//加速剂不足扔一个事件显示弹窗
            {
                Debug.unityLogger.Log("加速剂不足发送通知" + (System.DateTime.Now.ToUniversalTime().Ticks - 621355968000000000L) / 10000);
                // Every status other than 1 takes this branch, and the whole response is passed to
                // the dialog listener.
                EventCenter.Broadcast<VideoStatusBean>(MyEventType.WATET_DIALOG, bean);
            }
        }, (code, errMsg) =>
        {
            Debug.unityLogger.Log("加速剂不足 Error " + code + "errMsg" + errMsg);
        });
    }

    /// <summary>
    /// 发送请求车辆开始计时请求
    /// </summary>
    /// <param name="parkingSpaceId">车位Id</param>
    public void GetPickInCar(int parkingSpaceId)
    {
        parm.Clear();
        parm.Add("parkingSpaceId",parkingSpaceId);
        // The error callback does nothing, so the view only changes when parking succeeds.
        HttpTool.Instance._Post<ParkingSpace>("app/v1/game/fkqcw/parking/park",parm, (bean) =>
        {

            // The tutorial steps advance before the view gets the new car info.
            Guide.guide.onClickStep1();
            Guide.guide.showStep7();//新手教程
            //汇报车辆信息
            mView.CarInfo(bean);
        }, (code, errMsg) =>
        {

        });
    }

    /// <summary>
    /// 发送请求车辆取车请求
    /// </summary>
    /// <param name="parkingSpaceId">车位Id</param>
    public void GetPickUpCar(int parkingSpaceId)
    {
        parm.Clear();
        parm.Add("parkingSpaceId",parkingSpaceId);
        HttpTool.Instance._Post<ParkingSpace>("app/v1/game/fkqcw/parking/pickup",parm, (bean) =>
        {
            Guide.guide.onClickStep3();

            //汇报车辆信息
            mView.CarInfo(bean);
        }, (code, errMsg) =>
        {

        });
    }




    /// <summary>
    /// 发送请求车辆解锁
    /// </summary>
    /// <param name="parkingSpaceId">车位Id</param>
    public void GetUnLockCar(int parkingSpaceId)
    {
        // Spaces below VideoUnlockCarID unlock with a direct request; from that id on, a rewarded
        // video must play first. With a threshold of 5, space 4 posts at once and space 5 plays
        // the unLock ad.
        if (parkingSpaceId<PlayerDataControl.Instance.VideoUnlockCarID)
        {
            parm.Clear();
            parm.Add("parkingSpaceId",parkingSpaceId);
            HttpTool.Instance._Post<ParkingSpace>("app/v1/game/fkqcw/parking/unlock",parm, (bean) =>
            {
                EventUtils.OnEvent("unlock"+ parkingSpaceId);

                Guide.guide.onClickStep4();
                //分发需要刷新车辆列表（reset（）我的车库数据）；
                EventCenter.Broadcast(MyEventType.UPDATE_CAR_LIST_DATA);
                EventCenter.Broadcast(MyEventType.UPDATE_GARAGE);
            }, (code, errMsg) => { });
            // Returning here keeps the video path from also running for a direct unlock.
            return;
        }
        // The unlock is posted only when the ad callback reports true. A refused check never calls
        // back, and a failed video passes false.
        AdUtils.PlayRewardAd("unLock", (result) =>
        {
            if (result)
            {
                // The shared dictionary is refilled inside the callback because other requests may
                // have cleared it while the video played.
                parm.Clear();
                parm.Add("parkingSpaceId", parkingSpaceId);
                HttpTool.Instance._Post<ParkingSpace>("app/v1/game/fkqcw/parking/unlock", parm, (bean) =>
                {
                    EventUtils.OnEvent("unlock" + parkingSpaceId);

                    Guide.guide.onClickStep4();
                    //分发需要刷新车辆列表（reset（）我的车库数据）；
                    EventCenter.Broadcast(MyEventType.UPDATE_CAR_LIST_DATA);
                    EventCenter.Broadcast(MyEventType.UPDATE_GARAGE);
                }, (code, errMsg) => { });
            }
        });
    }
}
