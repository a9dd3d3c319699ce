/*
 * Drives the home screen's top bar from the park data that reaches ParkInfo. That method writes
 * the coin and accelerator counts, restarts both countdowns and rebroadcasts each parking space on
 * the event bus for the cars. Each countdown is a coroutine that subtracts one per second from its
 * own counter and redraws its label. The Set methods stop any running coroutine before starting a
 * new one. Park data is requested in Start and again whenever an UPDATE_CAR_LIST_DATA event
 * arrives.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    /// <summary>
    /// 首页：金币、加速剂、司机和防护罩倒计时，把每个车位交给对应的车
    /// </summary>
    public class HomeInfoControl : MonoBehaviour, HomeContract.View
    {
        public Text CoinTv;
        public Text AcceleratorNumTv;
        //司机倒计时
        public Text DriverTimeTv;
        //防护罩倒计时
        public Text StickTimeTv;
        private HomePresenter mPresenter;
        /// <summary>
        /// Seconds left on each countdown; only the Set methods and the timer coroutines change
        /// them.
        /// </summary>
        private int driverTime;
        private int stickTime;
        /// <summary>
        /// Handles of the running countdown coroutines, null when none runs. They are kept so that
        /// a later Set call can stop the old coroutine.
        /// </summary>
        private Coroutine DriverTimeControl;
        private Coroutine StickTimeControl;

        private void Awake()
        {
            mPresenter = new HomePresenter(this);
            // The listener is added in Awake and removed in OnDestroy, so a destroyed control is
            // not called by later broadcasts.
            EventCenter.AddListener(MyEventType.UPDATE_CAR_LIST_DATA, OnUpdateCarList);
        }

        private void OnDestroy()
        {
            EventCenter.RemoveListener(MyEventType.UPDATE_CAR_LIST_DATA, OnUpdateCarList);
        }

        void Start()
        {
            mPresenter.GetParkInfo();
        }

        /// <summary>
        /// 刷新首页车辆列表
        /// </summary>
        void OnUpdateCarList()
        {
            mPresenter.GetParkInfo();
        }

        /// <summary>
        /// 全体加速
        /// </summary>
        public void OnClickAllSpeed()
        {
            AudioUtils.ins.PlayBtnAudio();
            mPresenter.GetCheckAllSpeed();
        }

        #region 首页信息
        public void ParkInfo(ParkInfoBean mCarInfo)
        {
            // A null reply leaves the previous texts and timers untouched.
            if (mCarInfo == null) return;
            CoinTv.text = mCarInfo.avaCoin + "";
            AcceleratorNumTv.text = mCarInfo.acceleratorNum + "";
            // Both countdowns restart from the delivered seconds on every refresh, replacing
            // whatever was counting.
            SetDriverTimer(mCarInfo.driverCountdownSecond);
            SetStickTimer(mCarInfo.protectionCountdownSecond);
            if (mCarInfo.parkingSpaceList != null)
            {
                // Each CarControl keeps only the space whose id is its own.
                foreach (ParkingSpace parkingSpace in mCarInfo.parkingSpaceList)
                {
                    EventCenter.Broadcast(MyEventType.UPDATE_CAR_DARA, parkingSpace);
                }
            }
        }
        #endregion

        #region 倒计时
        /// <summary>
        /// 司机倒计时（首页、司机弹窗领取后都会设置）
        /// </summary>
        public void SetDriverTimer(int seconds)
        {
            // A running countdown is replaced, so two coroutines never tick the same counter.
            if (DriverTimeControl != null)
            {
                StopCoroutine(DriverTimeControl);
                DriverTimeControl = null;
            }
            driverTime = seconds;
            ShowDriverTime();
            // Zero or a negative value shows the hire text at once and starts no coroutine. For
            // example, 3 shows 00:00:03, then 00:00:02 and 00:00:01, and after three seconds it
            // shows the hire text.
            if (driverTime > 0)
            {
                DriverTimeControl = StartCoroutine(DriverTimer());
            }
        }

        /// <summary>
        /// 防护罩倒计时（首页、冲冲冲面板都会设置）
        /// </summary>
        public void SetStickTimer(int seconds)
        {
            if (StickTimeControl != null)
            {
                StopCoroutine(StickTimeControl);
                StickTimeControl = null;
            }
            stickTime = seconds;
            ShowStickTime();
            if (stickTime > 0)
            {
                StickTimeControl = StartCoroutine(StickTimer());
            }
        }

        void ShowDriverTime()
        {
            DriverTimeTv.text = driverTime > 0 ? "司机 " + UnityUtil.getCountdown(driverTime) : "雇佣司机";
        }

        void ShowStickTime()
        {
            StickTimeTv.text = stickTime > 0 ? "防护 " + UnityUtil.getCountdown(stickTime) : "无防护";
        }

        IEnumerator DriverTimer()
        {
            // The first decrement comes after a full second, so the starting value stays on screen
            // for one second.
            while (driverTime > 0)
            {
                yield return new WaitForSeconds(1);
                driverTime -= 1;
                ShowDriverTime();
            }
            // Clearing the handle at the end means it never refers to a finished coroutine.
            DriverTimeControl = null;
        }

        IEnumerator StickTimer()
        {
            while (stickTime > 0)
            {
                yield return new WaitForSeconds(1);
                stickTime -= 1;
                ShowStickTime();
            }
            StickTimeControl = null;
        }
        #endregion
    }
}
