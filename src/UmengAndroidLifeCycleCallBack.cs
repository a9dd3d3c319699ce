/*
 * Forwards app pause, resume and quit to Umeng Analytics. The object survives scene loads, so
 * these callbacks keep arriving.
 */
using Umeng;
using UnityEngine;


public class UmengAndroidLifeCycleCallBack : MonoBehaviour
{
    void Awake()
    {
        //程序不退出时 lifecyclecallback 不能死
        DontDestroyOnLoad(this.transform.gameObject);
    }


    void OnApplicationPause(bool isPause)
    {
        if (isPause)
        {
            Analytics.onPause();
        }
        else
        {
            Analytics.onResume();
        }
    }
    

    void OnApplicationQuit()
    {
        Analytics.onKillProcess();
    }
}
