/*
 * Shows a cancel-ticket dialog and a feed ad when STICK_DIALOG arrives with a parking space id.
 * Confirming plays a reward ad, and the cancel request is posted only if the ad completes. The
 * returned ParkingSpace is broadcast as UPDATE_CAR_DARA, and then the dialog and the feed ad are
 * closed.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// 取消贴条弹窗
    /// </summary>
    public class StickDialog : MonoBehaviour
    {
        public GameObject StickDialogObj;
        private int cancelStickId;
        /// <summary>
        /// Static, so every instance shares this map; it is cleared before each request.
        /// </summary>
        private static Dictionary<string, object> parm = new Dictionary<string, object>();

        private void Awake()
        {
            EventCenter.AddListener<int>(MyEventType.STICK_DIALOG,OnCancelStick);
        }

        private void OnDestroy()
        {
            EventCenter.RemoveListener<int>(MyEventType.STICK_DIALOG,OnCancelStick);
        }
        public void OnClickCloseStickDialog()
        {
            AudioUtils.ins.PlayBtnAudio();
            StickDialogObj.SetActive(false);
            AdUtils.CloseFeedAd();
        }

        private void OnCancelStick(int arg)
        {
            AudioUtils.ins.PlayBtnAudio();
            // Kept until the user confirms; a later STICK_DIALOG replaces it.
            cancelStickId = arg;
            Debug.unityLogger.Log($"显示取消贴条弹窗{arg}");
            StickDialogObj.SetActive(true);
            AdUtils.ShowFeedAd("stick");
        }

        public void OnClickCancelStick()
        {
            //广告验证
            AdUtils.PlayRewardAd("cancleStick", (cb =>
            {
                if (cb)
                {
                    parm.Clear();
                    parm["parkingSpaceId"] = cancelStickId;
                    HttpTool.Instance._Post<ParkingSpace>("app/v1/game/fkqcw/parking/clean_issues_ticket", parm, (bean =>
                    {
                        EventCenter.Broadcast(MyEventType.UPDATE_CAR_DARA, bean);
                        OnClickCloseStickDialog();
                    }),((code, errMsg) =>
                    {
                        // Failure only logs and leaves the dialog open.
                        Debug.unityLogger.Log($"取消贴条Error Code{code}msg{errMsg}");
                    }));
                }  
            }));
        }
    }
}
