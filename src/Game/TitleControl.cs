/*
 * Handles the withdraw button by handing off to JumpUtils.JumpSetting.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    /// <summary>
    /// 提现余额界面
    /// </summary>
    public class TitleControl : MonoBehaviour
    {
        public void OnClickWithDraw()
        {
            JumpUtils.Instance.JumpSetting();
        }
    }
}
