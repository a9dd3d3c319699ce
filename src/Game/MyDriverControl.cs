/*
 * Runs the driver dialog. GetDriverInfo fetches the driver state and shows the dialog only when
 * the response is not null. It then starts a one-second countdown coroutine that decrements the
 * shared drivertime field. OnCkickGetDriver plays a reward ad and, when the ad completes, posts
 * for extra time: it adds to a live countdown or starts a new one from zero. After each server
 * response the home screen's copy of the timer is updated through homeInfo.SetDriverTimer, while
 * the bar and text are redrawn locally on each tick.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
#pragma warning disable CS0618

namespace Game
{
    public class MyDriverControl : MonoBehaviour
    {
        public GameObject ProgressObj;
        public Text driverTimeTv;
        public Text driverNumsTv;
        public Image BtnGetDriver;
        public Image driverTimeProgress;
        public HomeInfoControl homeInfo;
        public Sprite[] driverBtnImg;
        /// <summary>
        /// Full driver duration from the server, used as the denominator for the progress fill.
        /// </summary>
        private int driverTimeTotal;
        /// <summary>
        /// Remaining seconds, shared by the HTTP callbacks and DriverTimer; the coroutine reads it
        /// every tick, so adding to it extends a running countdown without restarting it.
        /// </summary>
        private int drivertime;
        private int driverNum;
        /// <summary>
        /// Handle of the running countdown, kept so a new fetch or a restart from zero can stop the
        /// old coroutine first.
        /// </summary>
        private Coroutine DriverTimeControl;
    
        void OnEnable()
        {
            // Pops the dialog each time it is enabled: scales to 1.1 over 0.2 s, then back to 1
            // over 0.2 s.
            Sequence mySequence = DOTween.Sequence();
            mySequence.Append(transform.DOScale(1.1f, 0.2f).SetEase(Ease.Linear));
            mySequence.Append(transform.DOScale(1f, 0.2f).SetEase(Ease.Linear));
        }
        public void OnClickOpenMyDriverDialog()
        {
            GetDriverInfo();
        }

        public void OnClickCloseMyDriverDialog()
        {
            transform.gameObject.SetActive(false);
        }
        void GetDriverInfo()
        {
            HttpTool.Instance._Get<MyDriverBean>("app/v1/game/fkqcw/driver/info", null, (bean =>
            {
                // A null response leaves the dialog hidden and any earlier countdown running.
                if(bean == null) return;
                transform.gameObject.SetActive(true);
                // Stops the earlier countdown so two coroutines never decrement drivertime
                // together.
                if(DriverTimeControl != null){
                    StopCoroutine(DriverTimeControl);
                }
                driverNum = bean.todayRemainingNum;
                driverNumsTv.text = "今天剩余"+driverNum+"次";
                driverTimeTotal = bean.driverTotalSecond;
                drivertime = bean.driverCountdownSecond;
                homeInfo.SetDriverTimer(drivertime);
                // Zero means no driver is active, so the claim sprite shows and the bar is hidden;
                // otherwise, for example, 1800 of 3600 seconds fills the bar to 0.5.
                if(drivertime == 0){
                    BtnGetDriver.sprite = driverBtnImg[0];
                    ProgressObj.SetActive(false);
                }else{
                    ProgressObj.SetActive(true);
                    BtnGetDriver.sprite = driverBtnImg[1];
                    driverTimeProgress.fillAmount = ((float)drivertime/(float)driverTimeTotal);
                    driverTimeTv.text = "司机剩余时间： "+UnityUtil.getCountdown(drivertime);
                    DriverTimeControl = StartCoroutine(DriverTimer());
                }
                
            }),((code, errMsg) =>
            {
            }));
        }

        public void OnCkickGetDriver()
        {
            AudioUtils.ins.PlayBtnAudio();
            //看广告
            AdUtils.PlayRewardAd("fkqcw_driver", (cb =>
            {
                if (cb)
                {
                    HttpTool.Instance._Post<StickMoneyBean>("app/v1/game/fkqcw/driver/incr_time_by_video", null, (bean =>
                    {
                        EventCenter.Broadcast(MyEventType.UPDATE_CAR_LIST_DATA);
                        // Decremented locally instead of refetched, so the label tracks the count
                        // until the next GetDriverInfo.
                        driverNum --;
                        driverNumsTv.text = "今天剩余"+driverNum+"次";
                        if(drivertime > 0 ){//如果已经领取过了，点领取时给予时间加
                            // No restart is needed here; the running DriverTimer reads the larger
                            // value on its next tick, for example 120 + 600 = 720 seconds.
                            drivertime= drivertime + bean.addSecond;
                        }
                        else{
                            // Starting from zero may leave no countdown running, so this branch
                            // redraws the bar and starts one.
                            drivertime = bean.addSecond;
                            ProgressObj.SetActive(true);
                            BtnGetDriver.sprite = driverBtnImg[1];
                            driverTimeProgress.fillAmount = ((float)drivertime/(float)driverTimeTotal);
                            driverTimeTv.text = "司机剩余时间： "+UnityUtil.getCountdown(drivertime);
                            // The last countdown may still wait out its final second at zero.
                            if (DriverTimeControl != null) StopCoroutine(DriverTimeControl);
                            DriverTimeControl = StartCoroutine(DriverTimer());
                        }
                        homeInfo.SetDriverTimer(drivertime);
                    }),((code, errMsg) =>
                    {
                    }));
                }  
            }));
        }
    
        /// <summary>
        /// 领取司机倒计时
        /// </summary>
        /// <returns></returns>
        IEnumerator  DriverTimer()
        {
            // Each pass waits one second before acting; at zero it swaps the button back to the
            // claim sprite and ends, leaving the progress object as it was last drawn.
            while (drivertime >= 0)
            {
                yield return new WaitForSeconds(1);
                if (drivertime <= 0)
                {
                    //倒计时完成
                    BtnGetDriver.sprite = driverBtnImg[0];
                    
                    StopCoroutine(DriverTimeControl);
                    break;
                }
                // For example 3, 2, 1, 0, then one more wait before the zero branch ends the loop.
                drivertime -= 1;
                driverTimeProgress.fillAmount = ((float)drivertime/(float)driverTimeTotal);
                driverTimeTv.text = "司机剩余时间： "+UnityUtil.getCountdown(drivertime);
            }
        }
      
    }
}
