/*
 * One car row in the garage list. SetCarItemData fills the labels and the car sprite and uses the
 * parking-space status to choose which of three action objects to show. The row stores its car id
 * so that it ignores UPDATE_GARAGE_ITEM broadcasts that carry other cars. Unlocking is handed off
 * as UN_LOCK_CAR with the id, while upgrading posts directly and, on success, broadcasts
 * UPDATE_GARAGE and UPDATE_CAR_LIST_DATA so the garage refetches.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class MyGarageItem : MonoBehaviour
    {
        private int CarId;
        public Image CarImg;
        public Text carNameTv;
        public Text carLevelTv;
        public Text carMoneyTimeTv;
        public Text carUpdateTv;
        public GameObject[] btns;
        public GameObject LockBtn;
        public GameObject UpdateBtn;
        public GameObject UnLock;
        public Sprite[] CarImgs;
        /// <summary>
        /// Reused for every upgrade request from this row and cleared first, so only carId is sent.
        /// </summary>
        Dictionary<string,object> parm = new Dictionary<string,object>();

        private void Awake()
        {
            EventCenter.AddListener<CarInfo>(MyEventType.UPDATE_GARAGE_ITEM,OnUpdateGarageItem);
        }

        private void OnDestroy()
        {
            EventCenter.RemoveListener<CarInfo>(MyEventType.UPDATE_GARAGE_ITEM,OnUpdateGarageItem);
        }

        private void OnUpdateGarageItem(CarInfo arg)
        {
            // Every row receives every car's broadcast; this id check keeps each row to its own
            // data.
            if (arg.carId == CarId)
            {
                SetCarItemData(arg);
            }
        }

        public void SetCarItemData(CarInfo carInfo)
        {
            CarId = carInfo.carId;
            carNameTv.text = carInfo.name;
            carLevelTv.text = carInfo.level+"级";
            carMoneyTimeTv.text = carInfo.coinEveryMinute+"金币/分钟";
            carUpdateTv.text = carInfo.upgradePrice+"";
            // Sprites are indexed from car id 1, so car 1 uses CarImgs[0].
            CarImg.sprite = CarImgs[carInfo.carId-1];
            //  0:未解锁 2解锁车位未使用 3使用中 4不可解锁
            if (carInfo.parkingSpaceStatus == 0)
            {
                // Status 4 shows the lock object; 2, 3 and any other value besides 0 and 4 show
                // the upgrade button.
                UnLock.SetActive(true);
                LockBtn.SetActive(false);
                UpdateBtn.SetActive(false);
            }else if (carInfo.parkingSpaceStatus == 4)
            {
                UnLock.SetActive(false);
                LockBtn.SetActive(true);
                UpdateBtn.SetActive(false);
            }
            else
            {
                UnLock.SetActive(false);
                LockBtn.SetActive(false);
                UpdateBtn.SetActive(true);
            }
        }
        /// <summary>
        /// 解锁停车位
        /// </summary>
        public void OnClickUnLockCar()
        {
            EventCenter.Broadcast(MyEventType.UN_LOCK_CAR,CarId);
        }
        /// <summary>
        /// 升级车辆
        /// </summary>
        public void OnClickUpdateCar()
        {
            parm.Clear();
            parm.Add("carId", CarId);
            // The reply body is not read; success alone triggers the refreshes.
            HttpTool.Instance._Post<MyDriverBean>("app/v1/game/fkqcw/parking/upgrade", parm, (bean =>
            {
                Guide.guide.onClickStep6();
                EventCenter.Broadcast(MyEventType.UPDATE_GARAGE);
                EventCenter.Broadcast(MyEventType.UPDATE_CAR_LIST_DATA);
            }),((code, errMsg) =>
            {
            }));
        }
    }
}
