// Stands in for the Java class com.unity.adcommon.unity.TTADManager: the Pangle and YLB SDK
// initialisation, logged.
using UnityEngine;

namespace com.unity.adcommon.unity
{
    public class TTADManager
    {
        public static void init(string appId)
        {
            EngineHost.Print("[TTADManager] init " + appId);
        }

        public static void initYLB(string appId)
        {
            EngineHost.Print("[TTADManager] initYLB " + appId);
        }
    }
}
