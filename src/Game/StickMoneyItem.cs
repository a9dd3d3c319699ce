/*
 * One row in the ticket reward list. SetStickMoneyData stores the reward id, shows the nickname,
 * sets the button sprite from the claim status and starts downloading the avatar. Clicking plays a
 * reward ad, and a completed ad sends the claim. On success the row broadcasts the task and list
 * refreshes, then opens the reward dialog with the returned RewardBean.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace Game
{
    public class StickMoneyItem : MonoBehaviour
    {
        public RawImage headImg;
        public Image BtnImg;
        public Text nickName;
        //领取状态 0:未领取 1已领取
        public Sprite[] mSprite;
        private int mRewardID;
        public void SetStickMoneyData(TicketReward ticket)
        {
            mRewardID = ticket.id;
            nickName.text = ticket.nickname;
            if (ticket.status == 0)
            {
                BtnImg.sprite = mSprite[0];
                // Only unclaimed rows take raycasts, so the button on a claimed row cannot be
                // pressed.
                BtnImg.raycastTarget = true;
            }
            else
            {
                BtnImg.sprite = mSprite[1];
                BtnImg.raycastTarget = false;
            }

            StartCoroutine(LoadHeadImg(ticket.headImg));
        }
        IEnumerator LoadHeadImg(string url)
        {
            UnityWebRequest www = UnityWebRequestTexture.GetTexture(url);
            yield return www.SendWebRequest();
            // On failure the avatar keeps its previous texture and only the error is logged.
            if (www.isNetworkError || www.isHttpError)
            {
                Debug.unityLogger.Log(www.error);
            }
            else
            {
                headImg.texture = DownloadHandlerTexture.GetContent(www);
            }
            // Disposed on both paths, after the texture has been read.
            www.Dispose();
        }
        /// <summary>
        /// 领取成功
        /// </summary>
        public void OnClickStickMoneyItem()
        {
            AudioUtils.ins.PlayBtnAudio();
            //看广告
            AdUtils.PlayRewardAd("stick", (cb =>
            {
                if (cb)
                {
                    Dictionary<string, object> parm = new Dictionary<string, object>();
                    parm.Add("TicketRewardId", mRewardID);
                    
                    HttpTool.Instance._Get<RewardBean>("app/v1/game/fkqcw/ticket_reward/receive", parm, (bean =>
                    {
                        EventCenter.Broadcast(MyEventType.UPDATE_CLOCKIN_TASK_DATA);
                        // UPDATE_STICK_LIST makes the panel refetch and rebuild every row, this
                        // one included.
                        EventCenter.Broadcast(MyEventType.UPDATE_STICK_LIST);
                        // Type 1 is set on the reply before it reaches the reward dialog.
                        bean.type = 1;
                        EventCenter.Broadcast(MyEventType.REWARD_DIALOG,bean);

                    }),((code, errMsg) =>
                    {
                    }));
                }   
            }));
        }
    }
}
