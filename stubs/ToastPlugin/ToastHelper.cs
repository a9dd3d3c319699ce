// Stands in for the Android toast plug-in (ToastPlugin.ToastHelper): the toast is logged.
using UnityEngine;

namespace ToastPlugin
{
    public static class ToastHelper
    {
        public static void ShowToast(string msg, bool isLong)
        {
            EngineHost.Print("[Toast] " + msg + (isLong ? " (long)" : ""));
        }
    }
}
