/*
 * Drives the settings screen: a two-state notification toggle stored in PlayerPrefs, labels for
 * the user id and group number, and buttons that open the agreement, privacy and about pages.
 * Those pages open through CallLocalFunUtil.OpenWebPage, using URLs and titles taken from
 * PlayerDataControl.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class SettingControl : MonoBehaviour
    {
        public GameObject notifOpen;
        public GameObject notifClose;
        public Text UserIdTv;
        public Text QQTv;
        /// <summary>
        /// PlayerPrefs key for the toggle; 0 or a missing key selects notifOpen, and 1 selects
        /// notifClose.
        /// </summary>
        private string NotifIsOpen = "NOTIF_IS_OPEN";
        private void Awake()
        {
            // Only one of the two objects is activated here; the other keeps whatever active state
            // the scene gave it.
            if (PlayerPrefs.GetInt(NotifIsOpen, 0) == 0)
            {
                notifOpen.SetActive(true);
            }
            else
            {
                notifClose.SetActive(true);
            }
            UserIdTv.text = "ID："+PrefenceUtils.GetInstance().getUid();
            QQTv.text = "官方QQ群："+PlayerDataControl.Instance.MyQQ;
        }

        public void OnClickWithDrawRecord()
        {
            AudioUtils.ins.PlayBtnAudio();
            Debug.unityLogger.Log("提现记录");
        }

        public void OnClickOpenNotif()
        {
            AudioUtils.ins.PlayBtnAudio();
            // Clicking the shown notifOpen object swaps it for notifClose and saves 1, so the
            // choice survives restarts.
            notifOpen.SetActive(false);
            notifClose.SetActive(true);
            PlayerPrefs.SetInt(NotifIsOpen,1);
        }

        public void OnClickCloseNotif()
        {
            AudioUtils.ins.PlayBtnAudio();
            // The reverse swap saves 0, which Awake reads the same way as a missing key.
            notifOpen.SetActive(true);
            notifClose.SetActive(false);
            PlayerPrefs.SetInt(NotifIsOpen,0);
        }

        public void OnClickUserAgreement()
        {
            AudioUtils.ins.PlayBtnAudio();
            Debug.unityLogger.Log("用户协议");
            CallLocalFunUtil.Instance.OpenWebPage(PlayerDataControl.Instance.UserAgreementUrl, "用户协议");
        }

        public void OnClickPrivacyPolicy()
        {
            AudioUtils.ins.PlayBtnAudio();
            Debug.unityLogger.Log("隐私协议");
            CallLocalFunUtil.Instance.OpenWebPage(PlayerDataControl.Instance.PrivacyPolicyUrl, "隐私协议");
        }
        public void OnClicAboutUs()
        {
            AudioUtils.ins.PlayBtnAudio();
            Debug.unityLogger.Log("关于我们");
            CallLocalFunUtil.Instance.OpenWebPage(PlayerDataControl.Instance.AboutUsUrl, "关于我们");
        }
    }
}
