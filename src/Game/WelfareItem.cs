/*
 * Copies a task's title, award amount and button text into the row's three labels; a null taskItem
 * throws when its fields are read.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    /// <summary>
    /// 福利面板的一行任务
    /// </summary>
    public class WelfareItem : MonoBehaviour
    {
        public Text TitleTv;
        public Text AwardTv;
        public Text BtnTv;

        public void SetWelfareTaskItemData(TaskListItem taskItem)
        {
            TitleTv.text = taskItem.title;
            AwardTv.text = taskItem.awardNum;
            BtnTv.text = taskItem.buttonText;
        }
    }
}
