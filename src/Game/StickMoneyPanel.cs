/*
 * Runs the ticket panel, which slides up like the other panels and shows ticket rewards plus a
 * protection countdown. StickPresenter fetches data into StickInfo, which rebuilds the reward
 * rows, resets the countdown from the server's seconds and mirrors it to homeInfo. ShieldingTime
 * receives added seconds: from zero it restarts the timer; otherwise it extends the running timer
 * through the shared time field. StickTimer decrements that field once a second. Both
 * UPDATE_STICK_LIST and OPEN_STICK_PAGE lead to a refetch, the latter by opening the panel.
 */
using System.Collections;
using DG.Tweening;
using ToastPlugin;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    /// <summary>
    /// 冲冲冲面板
    /// </summary>
    public class StickMoneyPanel : MonoBehaviour,StickContract.View
    {
        public GameObject ListParent;
        public GameObject ListItem;
        //倒计时
        public Text StickTimeTv;
        public Image StickTimeProgress;
        public Image BgImg;
        public GameObject ShieldingTimer;
        public GameObject Shielding;
        public HomeInfoControl homeInfo;
        /// <summary>
        /// Full protection duration, used as the denominator for the fill.
        /// </summary>
        private int TimeTotal;
        /// <summary>
        /// Remaining protection seconds, shared by StickInfo, ShieldingTime and StickTimer.
        /// </summary>
        private int time;
        private float mDefaultPosY;
        private StickPresenter mPresenter;
        /// <summary>
        /// Handle of the running countdown, so it can be stopped before another one starts.
        /// </summary>
        private Coroutine StickTimeControl;

        private void Awake()
        {
            mPresenter = new StickPresenter(this);
            EventCenter.AddListener(MyEventType.UPDATE_STICK_LIST, OnUpdateStickList);
            // Opening by event runs the click handler, so the button sound plays too.
            EventCenter.AddListener(MyEventType.OPEN_STICK_PAGE, OnClickOpenStickMoneyPanel);
        }

        private void OnDestroy()
        {
            EventCenter.RemoveListener(MyEventType.UPDATE_STICK_LIST, OnUpdateStickList);
            EventCenter.RemoveListener(MyEventType.OPEN_STICK_PAGE, OnClickOpenStickMoneyPanel);
        }

        void Start()
        {
            mDefaultPosY = transform.localPosition.y;
            mPresenter.GetStickInfo();
        }

        void OnUpdateStickList()
        {
            mPresenter.GetStickInfo();
        }
        /// <summary>
        /// 打开冲冲冲面板
        /// </summary>
        public void OnClickOpenStickMoneyPanel()
        {
            AudioUtils.ins.PlayBtnAudio();
            OnUpdateStickList();
            EventCenter.Broadcast(MyEventType.OPEN_PANEL);
            transform.DOLocalMoveY(mDefaultPosY+BgImg.preferredHeight, 0.5f).SetEase(Ease.OutQuart);
        }
        /// <summary>
        /// 关闭冲冲冲面板
        /// </summary>
        public void OnClickCloseStickMoneyPanel()
        {
            AudioUtils.ins.PlayBtnAudio();
            EventCenter.Broadcast(MyEventType.CLOSE_PANEL);
            transform.DOLocalMoveY(mDefaultPosY, 0.5f).SetEase(Ease.OutQuart);

        }

        /// <summary>
        /// 点击获取保护罩
        /// </summary>
        public void OnClickShielding()
        {
            Debug.unityLogger.Log("获得保护罩");
            // Both buttons send the same request; ShieldingTime decides from the current time
            // whether to start or extend.
            mPresenter.GetShieldingTime();
        }

        public void OnClickShieldingTime()
        {
            Debug.unityLogger.Log("保护罩延时");
            mPresenter.GetShieldingTime();
        }

        #region 保护罩
        public void StickInfo(StickMoneyBean mStickInfo)
        {
            if (mStickInfo != null)
            {
                int childs = ListParent.transform.childCount;
                if (childs > 0)
                {
                    for (int i = 0; i < childs; i++)
                    {
                        // Destroy takes effect at the end of the frame, so childCount and
                        // GetChild(i) stay stable while this loop runs.
                        Destroy(ListParent.transform.GetChild(i).gameObject);
                    }
                }
                if (mStickInfo.ticketRewardList != null && mStickInfo.ticketRewardList.Count>0 )
                {
                    foreach ( TicketReward ticket in mStickInfo.ticketRewardList)
                    {
                        GameObject StickMoneyItemObj = Instantiate(ListItem);
                        StickMoneyItemObj.transform.SetParent(ListParent.transform);
                        StickMoneyItemObj.GetComponent<StickMoneyItem>().SetStickMoneyData(ticket);
                        StickMoneyItemObj.GetComponent<RectTransform>().localScale = Vector3.one;
                    }
                }

                TimeTotal = mStickInfo.protectionTotalSecond;
                time = mStickInfo.protectionCountdownSecond;
                homeInfo.SetStickTimer(time);
                // Stopped before the branch so a server refresh never leaves two coroutines
                // decrementing time.
                if (StickTimeControl != null) {
                    StopCoroutine(StickTimeControl);
                }
                    //是否已经获取保护罩，倒计时
                if (time == 0)
                {
                    // Zero shows the get-protection button; otherwise, for example, 1800 of 7200
                    // seconds fills the bar to 0.25 and starts the countdown.
                    ShieldingTimer.SetActive(false);
                    Shielding.SetActive(true);
                }
                else
                {
                    ShieldingTimer.SetActive(true);
                    Shielding.SetActive(false);
                    StickTimeProgress.fillAmount = ((float)time/(float)TimeTotal);
                    StickTimeTv.text =  "防护罩剩余时间："+UnityUtil.getCountdown(time);
                    StickTimeControl = StartCoroutine(StickTimer());
                }
            }
        }

        public void ShieldingTime(StickMoneyBean mStickInfo)
        {
            // Starting from zero, for example addSecond 600 with TimeTotal 7200 begins a new
            // countdown at a fill of about 0.083.
            if (time <=0 )
            {
                time = mStickInfo.addSecond;
                ShieldingTimer.SetActive(true);
                Shielding.SetActive(false);
                StickTimeProgress.fillAmount = ((float)time/(float)TimeTotal);
                StickTimeTv.text =  "防护罩剩余时间："+UnityUtil.getCountdown(time);
                // The last countdown may still wait out its final second at zero.
                if (StickTimeControl != null) StopCoroutine(StickTimeControl);
                StickTimeControl = StartCoroutine(StickTimer());
            }else{
                // The running StickTimer reads the larger value on its next tick, for example 300
                // + 600 = 900.
                time = time + mStickInfo.addSecond;
            }
            homeInfo.SetStickTimer(time);
            
        }
        
        IEnumerator  StickTimer()
        {
            // Waits first, then ticks; at zero it swaps the timer view back to the get-protection
            // button and ends.
            while (time >= 0)
            {
                yield return new WaitForSeconds(1);
                if (time <= 0)
                {
                    //倒计时完成
                    ShieldingTimer.SetActive(false);
                    Shielding.SetActive(true);
                    StopCoroutine(StickTimeControl);
                    break;
                }
                time -= 1;
                StickTimeProgress.fillAmount = ((float)time/(float)TimeTotal);
                StickTimeTv.text =  "防护罩剩余时间："+UnityUtil.getCountdown(time);
            }
        }
        #endregion
    }
}
