// Stands in for the Java class com.unity.adcommon.unity.CpuUtils: this machine's architecture.
using System.Runtime.InteropServices;

namespace com.unity.adcommon.unity
{
    public class CpuUtils
    {
        public static string getArchType()
        {
            return RuntimeInformation.ProcessArchitecture.ToString();
        }
    }
}
