/*
 * Runs the welfare panel, which slides up and down like the other panels and shows a diamond task
 * list under a progress header. WelfarePresenter fetches the task data into WelfareTaskListInfo,
 * which rebuilds every task row and sets the title, withdraw text and progress. The panel
 * refetches on Start, on each opening and on UPDATE_WELFARE_TASK_DATA. It can also be opened or
 * closed by the OPEN_WELFARE_PAGE and CLOSE_WELFARE_PAGE events. The withdraw button posts a
 * request and passes the reply to the withdraw dialog through WITHDRAW_DIALOG.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    /// <summary>
    /// 福利面板脚本
    /// </summary>
    public class WelfareControl : MonoBehaviour,WelfareContract.View
    {
        public Image BgImg;
        public Text DiamonTaskTitle;
        public Text DiamonWithDrawTv;
        public Text DiamonProgressTv;
        public Image DiamonTaskProgress;
        public GameObject WelfareTaskItemParent;
        public GameObject WelfareTaskItemObj;
        private float mDefaultPosY;
        private WelfarePresenter mPresenter;
        /// <summary>
        /// Created on the first withdraw, then reused and cleared before each request.
        /// </summary>
        private Dictionary<string, object> parms;

        private void Awake()
        {
            mPresenter = new WelfarePresenter(this);
            EventCenter.AddListener(MyEventType.UPDATE_WELFARE_TASK_DATA, OnUpdateWelfareTask);
            EventCenter.AddListener(MyEventType.OPEN_WELFARE_PAGE, OnClickOpenWelfarePanel);
            // Opening and closing by event run the click handlers, so they play the button sound
            // too.
            EventCenter.AddListener(MyEventType.CLOSE_WELFARE_PAGE, OnClickCloseWelfarePanel);
        }

        private void OnDestroy()
        {
            EventCenter.RemoveListener(MyEventType.UPDATE_WELFARE_TASK_DATA, OnUpdateWelfareTask);
            EventCenter.RemoveListener(MyEventType.OPEN_WELFARE_PAGE, OnClickOpenWelfarePanel);
            EventCenter.RemoveListener(MyEventType.CLOSE_WELFARE_PAGE, OnClickCloseWelfarePanel);
        }

        void OnUpdateWelfareTask()
        {
            // Plays the button sound even though this runs from an event.
            AudioUtils.ins.PlayBtnAudio();
            mPresenter.GetWelfareTaskList();
        }

        void Start()
        {
            mDefaultPosY = transform.localPosition.y;
            mPresenter.GetWelfareTaskList();
        }
        /// <summary>
        /// 打开福利面板
        /// </summary>
        public void OnClickOpenWelfarePanel()
        {
            AudioUtils.ins.PlayBtnAudio();
            mPresenter.GetWelfareTaskList();
            EventCenter.Broadcast(MyEventType.OPEN_PANEL);
            transform.DOLocalMoveY(mDefaultPosY+BgImg.preferredHeight, 0.5f).SetEase(Ease.OutQuart);
        }

        public void OnClickCloseWelfarePanel()
        {
            AudioUtils.ins.PlayBtnAudio();
            EventCenter.Broadcast(MyEventType.CLOSE_PANEL);
            transform.DOLocalMoveY(mDefaultPosY, 0.5f).SetEase(Ease.OutQuart);
        }
        
        #region 钻石任务福利
        /// <summary>
        /// 钻石任务信息
        /// </summary>
        /// <param name="mWelfareInfo"></param>
        public void WelfareTaskListInfo(WelfareTaskBean mWelfareInfo)
        {
            if (mWelfareInfo != null)
            {
                int childs = WelfareTaskItemParent.transform.childCount;
                if (childs > 0)
                {
                    for (int i = 0; i < childs; i++)
                    {
                        // Destroy is deferred to the end of the frame, so the loop's count and
                        // indexes stay valid.
                        Destroy(WelfareTaskItemParent.transform.GetChild(i).gameObject);
                    }
                }
                if (mWelfareInfo.taskList != null && mWelfareInfo.taskList.Count > 0)
                {
                    foreach (TaskListItem taskItem in mWelfareInfo.taskList)
                    {
                        GameObject welfareTaskItemObjNew = Instantiate(WelfareTaskItemObj);
                        welfareTaskItemObjNew.transform.SetParent(WelfareTaskItemParent.transform);
                        welfareTaskItemObjNew.GetComponent<WelfareItem>().SetWelfareTaskItemData(taskItem);
                        // SetParent keeps world scale by default, so local scale is reset to one
                        // after reparenting.
                        welfareTaskItemObjNew.GetComponent<RectTransform>().localScale = Vector3.one;
                    }
                }

                DiamonTaskTitle.text = mWelfareInfo.title;
                DiamonWithDrawTv.text = mWelfareInfo.wdStr;
                DiamonProgressTv.text = mWelfareInfo.processCurrent+"/"+mWelfareInfo.processMax;
                // For example, 3 of 10 shows "3/10" and fills the bar to 0.3.
                DiamonTaskProgress.fillAmount = ((float)mWelfareInfo.processCurrent/(float)mWelfareInfo.processMax);
            }
        }
        #endregion
        #region 福利提现
        public void OnClickWelfareWithDraw()
        {
            if (parms == null)
            {
                parms = new Dictionary<string, object>();
            }
            parms.Clear();
            // The withdraw id sent here is always 1.
            parms.Add("wdId",1);
            HttpTool.Instance._Post<WithDrawDialogBean>("app/v1/game/fkqcw/wd/do", parms, (bean =>
            {
                EventCenter.Broadcast(MyEventType.WITHDRAW_DIALOG,bean);
            }),((code, errMsg) =>
            {
                // Failure only logs; no dialog opens.
                Debug.unityLogger.Log($"提现 请求失败{code}{errMsg}");
            }));
        }
        #endregion
    }
}
