// Stands in for the WeChat sign-in plug-in (WxLoginUtil.WxLogin): opening the page is logged.
using UnityEngine;

namespace WxLoginUtil
{
    public static class WxLogin
    {
        public static void ShowWxLoginPage()
        {
            EngineHost.Print("[WxLogin] ShowWxLoginPage");
        }
    }
}
