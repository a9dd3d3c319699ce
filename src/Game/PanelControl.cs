/*
 * Shows the shared background mask on OPEN_PANEL and hides it on CLOSE_PANEL. Each event sets the
 * state directly, so the last event received decides whether the mask is shown.
 */
using UnityEngine;

namespace Game
{
    /// <summary>
    /// 是否显示面板背景遮罩
    /// </summary>
    public class PanelControl : MonoBehaviour
    {
        public GameObject PanelBg;

        private void Awake()
        {
            EventCenter.AddListener(MyEventType.OPEN_PANEL, OnOpenPanel);
            EventCenter.AddListener(MyEventType.CLOSE_PANEL, OnClosePanel);
        }
        
        private void OnDestroy()
        {
            EventCenter.RemoveListener(MyEventType.OPEN_PANEL, OnOpenPanel);
            EventCenter.RemoveListener(MyEventType.CLOSE_PANEL, OnClosePanel);
        }
        
        private void OnOpenPanel()
        {
            PanelBg.SetActive(true);
        }
        private void OnClosePanel()
        {
            PanelBg.SetActive(false);
        }
    }
}
