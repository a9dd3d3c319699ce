/*
 * Controls the garage panel, which slides up from below. A MyGaragePresenter fetches garage data,
 * and the public MyGarageInfo draws it: first the overall level bar, then the car list. The list
 * is built once from ListItem copies and afterwards refreshed by broadcasting each car to the
 * existing items. The UPDATE_GARAGE event and each opening trigger a refetch. Opening and closing
 * also broadcast OPEN_PANEL and CLOSE_PANEL so the shared background mask follows.
 */
using DG.Tweening;
using ToastPlugin;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    /// <summary>
    /// 车库面板控制
    /// </summary>
    public class MyGarageControl : MonoBehaviour,MyGarageContract.View
    {
        public GameObject ListParent;
        public GameObject ListItem;
        public Image Progress;
        public Text ProgressTv;
        public Image BgImg;
        private MyGaragePresenter mPresenter;
        /// <summary>
        /// Resting y captured in Start; opening adds BgImg.preferredHeight to it and closing
        /// returns to it exactly.
        /// </summary>
        private float mDefaultPosY;

        private void Awake()
        {
            // The presenter is created in Awake so it exists before Start or any event uses it.
            mPresenter = new MyGaragePresenter(this);
            EventCenter.AddListener(MyEventType.UPDATE_GARAGE,OnUpdateGarageList);
        }

        private void OnDestroy()
        {
            EventCenter.RemoveListener(MyEventType.UPDATE_GARAGE,OnUpdateGarageList);
        }

        void Start()
        {
            // Read before any slide, so the closed position is the scene's starting height.
            mDefaultPosY = transform.localPosition.y;
            mPresenter.GetGarageInfo();
        }
        /// <summary>
        /// 打开车库面板
        /// </summary>
        public void OnClickOpenGaragePanel()
        {
            AudioUtils.ins.PlayBtnAudio();
            Guide.guide.onClickStep5();
            OnUpdateGarageList();
            EventCenter.Broadcast(MyEventType.OPEN_PANEL);
            transform.DOLocalMoveY(mDefaultPosY+BgImg.preferredHeight, 0.5f).SetEase(Ease.OutQuart);
        }
        
        public void OnClickCloseGaragePanel()
        {
            Guide.guide.onClickStep6();
            EventCenter.Broadcast(MyEventType.CLOSE_PANEL);
            transform.DOLocalMoveY(mDefaultPosY, 0.5f).SetEase(Ease.OutQuart);
        }
        
        /// <summary>
        /// 刷新车库
        /// </summary>
        private void OnUpdateGarageList()
        {
            mPresenter.GetGarageInfo();
        }

        public void OnClickUpdateCarTitle()
        {
            ToastHelper.ShowToast("条件未满足", false);
        }
        #region 车库信息

        public void MyGarageInfo(MyGarageBean mGarage)
        {
            if (mGarage != null)
            {
                // For example, 12 of 40 total levels fills the bar to 0.3 and shows "12/40".
                Progress.fillAmount = ((float)mGarage.totalLevelCurrent / (float) mGarage.totalLevelMax);
                ProgressTv.text = mGarage.totalLevelCurrent + "/" + mGarage.totalLevelMax;
                // Existing children mean the list was built before, so each car goes out as
                // UPDATE_GARAGE_ITEM and each MyGarageItem applies only the one matching its car
                // id.
                if (ListParent.transform.childCount > 0 && mGarage.carList != null)
                {
                    foreach (CarInfo carInfo in mGarage.carList)
                    {
                        EventCenter.Broadcast(MyEventType.UPDATE_GARAGE_ITEM,carInfo);
                    }
                }else if (mGarage.carList != null && mGarage.carList.Count > 0)
                {
                    foreach (CarInfo carInfo in mGarage.carList)
                    {
                        GameObject CarItemObj = Instantiate(ListItem);
                        CarItemObj.transform.SetParent(ListParent.transform);
                        CarItemObj.GetComponent<MyGarageItem>().SetCarItemData(carInfo);
                        // SetParent keeps world scale by default, so local scale is reset to one
                        // after reparenting under the list.
                        CarItemObj.GetComponent<RectTransform>().localScale = Vector3.one;
                    }
                }
            }
        
        }

        #endregion
    }
}
