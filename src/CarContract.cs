using UnityEngine;

/// <summary>
/// Parking-space contract: every presenter request takes a parking space ID, and results come back
/// through View.
/// </summary>
public class CarContract
{ 
    /// <summary>
    /// View接口
    /// </summary>
    public interface View
    {
        //停车位置信息
        void CarInfo(ParkingSpace mCar);
        //刷新飞升时间和需要奖励多少金币
        void ShowFlyClock(int time, int coins);
    }

    /// <summary>
    /// Presenter接口
    /// </summary>
    public interface Presenter
    {
        //上/锁车 停车位ID
        void GetUnLockCar(int parkingSpaceId);
        //提车 停车位ID
        void GetPickUpCar(int parkingSpaceId);
        //收车 停车位ID，
        void GetPickInCar(int parkingSpaceId);
        //加速器（加速车停车位奖励）停车位ID 是否视频观看 如果观看广告 不能传入token
        void GetAcceleratorCar(int parkingSpaceId,bool isVideo);
    }
}
