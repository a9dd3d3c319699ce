// Stands in for the GDT SDK sample's AndroidDemoUtils and Constants (global namespace, as in the
// sample): the ad container the splash is shown in, and showing or hiding an ad's Android view,
// which is when a banner or feed ad is exposed.
using Tencent.GDT;
using UnityEngine;

public static class AndroidDemoUtils
{
    public static AndroidJavaObject NewAdContainer()
    {
        EngineHost.Print("[GDT] AndroidDemoUtils.NewAdContainer");
        return AndroidJavaObject.Wrap(new AdView("ad container", null));
    }

    public static void ShowView(AndroidJavaObject view, bool visible)
    {
        EngineHost.Print("[GDT] AndroidDemoUtils.ShowView(" + view.instance + ", " + visible + ")");
        if (visible && view.instance is AdView adView) adView.Show();
    }
}

public static class Constants
{
    public const string tagForLog = "GDT";
}
