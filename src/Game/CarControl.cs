/*
 * Drives one parking slot's UI. It shows the locked, unusable, empty or parked panel from the
 * slot's status, counts the remaining parking time down each second, and plays a floating clock
 * after a speed-up. Button clicks go to a CarPresenter built with this view in Awake, while the
 * public CarInfo and ShowFlyClock redraw the slot. Two broadcast events, matched by this slot's
 * id, refresh it from other panels; their listeners are added in Awake and removed in OnDestroy.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    /// <summary>
    /// 一个停车位（场景里每个车位一个，id 是车位Id）
    /// 车位状态 0:未解锁 2解锁车位未使用 3使用中 4不可解锁
    /// </summary>
    public class CarControl : MonoBehaviour, CarContract.View
    {
        /// <summary>
        /// Matched against the ids carried by UN_LOCK_CAR and UPDATE_CAR_DARA; slots with other ids
        /// ignore those broadcasts.
        /// </summary>
        public int id;
        //未解锁（解锁按钮）
        public GameObject LockObj;
        //不可解锁
        public GameObject NotUnLockObj;
        //车没停（停车按钮）
        public GameObject ParkObj;
        //车停着（加速、取车按钮）
        public GameObject CarObj;
        public Image CarImg;
        public Sprite[] CarImgs;
        public Text CarNameTv;
        public Text CarLevelTv;
        public Text CarMoneyTv;
        //剩余停车时间
        public Text ParkTimeTv;
        //贴条
        public GameObject TicketObj;
        //加速飞钟
        public GameObject FlyClockObj;
        public Text FlyTimeTv;
        public Text FlyCoinTv;
        private CarPresenter mPresenter;
        private ParkingSpace mParkingSpace;
        private int parkTime;
        private Coroutine ParkTimeControl;
        private Coroutine FlyClockControl;
        /// <summary>
        /// Resting position of the fly clock, taken in Start so that each animation starts from the
        /// same point.
        /// </summary>
        private Vector3 mFlyClockPos;

        private void Awake()
        {
            mPresenter = new CarPresenter(this);
            EventCenter.AddListener<int>(MyEventType.UN_LOCK_CAR, OnUnLockCar);
            EventCenter.AddListener<ParkingSpace>(MyEventType.UPDATE_CAR_DARA, OnUpdateCarData);
        }

        private void OnDestroy()
        {
            EventCenter.RemoveListener<int>(MyEventType.UN_LOCK_CAR, OnUnLockCar);
            EventCenter.RemoveListener<ParkingSpace>(MyEventType.UPDATE_CAR_DARA, OnUpdateCarData);
        }

        void Start()
        {
            mFlyClockPos = FlyClockObj.transform.localPosition;
        }

        /// <summary>
        /// 车库里点解锁（广播的是车Id，一辆车对应一个车位）
        /// </summary>
        private void OnUnLockCar(int arg)
        {
            if (arg == id)
            {
                mPresenter.GetUnLockCar(id);
            }
        }

        /// <summary>
        /// 首页刷新、取消贴条后更新车位
        /// </summary>
        private void OnUpdateCarData(ParkingSpace arg)
        {
            if (arg != null && arg.id == id)
            {
                CarInfo(arg);
            }
        }

        /// <summary>
        /// 解锁车位
        /// </summary>
        public void OnClickUnLockCar()
        {
            AudioUtils.ins.PlayBtnAudio();
            mPresenter.GetUnLockCar(id);
        }

        /// <summary>
        /// 停车
        /// </summary>
        public void OnClickPickInCar()
        {
            AudioUtils.ins.PlayBtnAudio();
            mPresenter.GetPickInCar(id);
        }

        /// <summary>
        /// 取车（被贴条了先打开取消贴条弹窗）
        /// </summary>
        public void OnClickPickUpCar()
        {
            if (mParkingSpace != null && mParkingSpace.carDataDTO != null && mParkingSpace.carDataDTO.isTicketsIssues)
            {
                // A ticketed car cannot be picked up here. The slot id goes out as an int so the
                // ticket dialog can act on it, and no button sound plays.
                EventCenter.Broadcast(MyEventType.STICK_DIALOG, id);
                return;
            }
            AudioUtils.ins.PlayBtnAudio();
            mPresenter.GetPickUpCar(id);
        }

        /// <summary>
        /// 加速
        /// </summary>
        public void OnClickSpeedUp()
        {
            AudioUtils.ins.PlayBtnAudio();
            mPresenter.GetAcceleratorCar(id, false);
        }

        #region 车位信息
        public void CarInfo(ParkingSpace mCar)
        {
            if (mCar == null) return;
            mParkingSpace = mCar;
            LockObj.SetActive(mCar.status == 0);
            NotUnLockObj.SetActive(mCar.status == 4);
            bool isParked = mCar.status == 3;
            // Any status other than 0 and 4 shows the car name. Status 3 shows CarObj, and any
            // other such status shows ParkObj; for example, status 2 gives ParkObj with the name.
            bool hasCar = mCar.status != 0 && mCar.status != 4;
            ParkObj.SetActive(hasCar && !isParked);
            CarObj.SetActive(isParked);
            CarNameTv.text = hasCar ? mCar.unlockCarName : "";
            CarDataDTO car = mCar.carDataDTO;
            // Sprites are indexed from 1 by car id, so id 1 uses CarImgs[0]. An id of zero or one
            // beyond the array length leaves the previous sprite in place.
            if (car != null && car.id > 0 && car.id <= CarImgs.Length)
            {
                CarImg.sprite = CarImgs[car.id - 1];
            }
            TicketObj.SetActive(isParked && car != null && car.isTicketsIssues);
            // The running countdown is stopped on every refresh so that two coroutines never tick
            // the same parkTime.
            if (ParkTimeControl != null)
            {
                StopCoroutine(ParkTimeControl);
                ParkTimeControl = null;
            }
            if (isParked && car != null)
            {
                CarLevelTv.text = car.level + "级";
                CarMoneyTv.text = car.rewardEveryMinute + "金币/分钟";
                parkTime = car.lastParkingTimeSecond;
                ParkTimeTv.text = UnityUtil.getCountdown(parkTime);
                // With zero seconds left the text is set once and no coroutine starts.
                if (parkTime > 0)
                {
                    ParkTimeControl = StartCoroutine(ParkTimer());
                }
            }
        }

        /// <summary>
        /// 加速后飞钟：减少的分钟数和获得的金币
        /// </summary>
        public void ShowFlyClock(int time, int coins)
        {
            FlyTimeTv.text = "-" + time + "分钟";
            FlyCoinTv.text = "+" + coins;
            if (FlyClockControl != null)
            {
                StopCoroutine(FlyClockControl);
            }
            // Reset before the new tween so the clock rises 100 units from its resting point over
            // one second.
            FlyClockObj.transform.localPosition = mFlyClockPos;
            FlyClockObj.SetActive(true);
            FlyClockObj.transform.DOLocalMoveY(mFlyClockPos.y + 100, 1f).SetEase(Ease.OutQuart);
            FlyClockControl = StartCoroutine(HideFlyClock());
        }
        #endregion

        IEnumerator HideFlyClock()
        {
            yield return new WaitForSeconds(2);
            FlyClockObj.SetActive(false);
            FlyClockObj.transform.localPosition = mFlyClockPos;
            FlyClockControl = null;
        }

        /// <summary>
        /// 剩余停车时间倒计时
        /// </summary>
        IEnumerator ParkTimer()
        {
            // Each pass waits one second of scaled game time, so 3 seconds left shows 2, 1 and 0,
            // and then the loop ends.
            while (parkTime > 0)
            {
                yield return new WaitForSeconds(1);
                parkTime -= 1;
                ParkTimeTv.text = UnityUtil.getCountdown(parkTime);
            }
            // Cleared so that CarInfo does not stop a finished coroutine.
            ParkTimeControl = null;
        }
    }
}
