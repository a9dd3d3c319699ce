// Stands in for the Umeng analytics plug-in (Umeng.Analytics): each call is logged.
using UnityEngine;

namespace Umeng
{
    /// <summary>
    /// Calls only log here; the plug-in sends them on to Umeng.
    /// </summary>
    public static class Analytics
    {
        public static void Event(string action)
        {
            EngineHost.Print("[Umeng] Event " + action);
        }

        public static void Event(string action, string value)
        {
            EngineHost.Print("[Umeng] Event " + action + " " + value);
        }

        public static void onPause()
        {
            EngineHost.Print("[Umeng] onPause");
        }

        public static void onResume()
        {
            EngineHost.Print("[Umeng] onResume");
        }

        public static void onKillProcess()
        {
            EngineHost.Print("[Umeng] onKillProcess");
        }
    }
}
