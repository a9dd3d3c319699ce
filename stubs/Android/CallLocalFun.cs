// Stands in for the Java class com.unity.adcommon.unity.CallLocalFun: the native web page the game
// opens (user agreement, privacy policy, about us). There is no browser here; the page it would
// open is logged.
using UnityEngine;

namespace com.unity.adcommon.unity
{
    public class CallLocalFun
    {
        public static void openWebPage(string url, string title)
        {
            EngineHost.Print("[CallLocalFun] openWebPage " + title + " " + url);
        }
    }
}
