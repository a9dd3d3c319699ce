/*
 * Fills the clock-in panel from the data passed to ClockInTaskListInfo: the two headings, one row
 * per task and the red dot. The task list is requested from the presenter in Start and again on
 * each UPDATE_CLOCKIN_TASK_DATA event; that listener is added in Awake and removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    /// <summary>
    /// 打卡领奖：任务标题、提现说明、每个任务的标题和进度，今天没打卡显示红点
    /// </summary>
    public class ClockInControl : MonoBehaviour, ClockInContract.View
    {
        public Text TaskTitleTv;
        public Text WithDrawTv;
        //任务行（第i个任务用第i行，多出来的行隐藏）
        public GameObject[] TaskItems;
        public Text[] TaskTitleTvs;
        public Text[] TaskProgressTvs;
        //首页打卡红点
        public GameObject RedDot;
        private ClockInPresenter mPresenter;

        private void Awake()
        {
            mPresenter = new ClockInPresenter(this);
            EventCenter.AddListener(MyEventType.UPDATE_CLOCKIN_TASK_DATA, OnUpdateClockInTask);
        }

        private void OnDestroy()
        {
            EventCenter.RemoveListener(MyEventType.UPDATE_CLOCKIN_TASK_DATA, OnUpdateClockInTask);
        }

        void Start()
        {
            mPresenter.GetClockInTaskList();
        }

        void OnUpdateClockInTask()
        {
            mPresenter.GetClockInTaskList();
        }

        #region 打卡任务
        public void ClockInTaskListInfo(ClockInBean mClockInInfo)
        {
            if (mClockInInfo == null) return;
            TaskTitleTv.text = mClockInInfo.taskListTitle;
            WithDrawTv.text = mClockInInfo.wdStr;
            // A null taskList counts as zero tasks, so every row is hidden.
            int count = mClockInInfo.taskList == null ? 0 : mClockInInfo.taskList.Count;
            // The loop runs over rows, not tasks, so tasks past TaskItems.Length are never shown.
            // TaskTitleTvs and TaskProgressTvs are read at the same index as TaskItems. For
            // example, 5 rows and 3 tasks fill rows 0 to 2 and hide rows 3 and 4.
            for (int i = 0; i < TaskItems.Length; i++)
            {
                if (i < count)
                {
                    ClockTaskListItem task = mClockInInfo.taskList[i];
                    TaskItems[i].SetActive(true);
                    TaskTitleTvs[i].text = task.title;
                    TaskProgressTvs[i].text = task.progress;
                }
                else
                {
                    TaskItems[i].SetActive(false);
                }
            }
            // The dot shows only while todayIsClockIn is false.
            RedDot.SetActive(!mClockInInfo.todayIsClockIn);
        }
        #endregion
    }
}
