// Stands in for the Java class com.unity.adcommon.unity.AndroidPreference: the device values the
// requests carry. This machine's where it has one (host name, MAC and IPv4 of the first up
// non-loopback interface, OS and architecture, a UUID kept for the process); an empty string for
// what a PC lacks (OAID, IMEI, IMSI, carrier, network type, Android id, serial); vc, vn, source
// and md5 are the stand-in's own plain values.
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;

namespace com.unity.adcommon.unity
{
    public class AndroidPreference
    {
        private static readonly string uuid = Guid.NewGuid().ToString();

        private static NetworkInterface FirstUp()
        {
            return NetworkInterface.GetAllNetworkInterfaces().FirstOrDefault(n =>
                n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback);
        }

        public static string getMac()
        {
            NetworkInterface n = FirstUp();
            return n == null ? "" : string.Join(":", n.GetPhysicalAddress().GetAddressBytes().Select(b => b.ToString("x2")));
        }

        public static string getIp()
        {
            NetworkInterface n = FirstUp();
            if (n == null) return "";
            var ip = n.GetIPProperties().UnicastAddresses.FirstOrDefault(a => a.Address.AddressFamily == AddressFamily.InterNetwork);
            return ip == null ? "" : ip.Address.ToString();
        }

        public static string getDevice() { return Environment.MachineName; }
        public static string getUA() { return RuntimeInformation.OSDescription + " " + RuntimeInformation.OSArchitecture; }
        public static string getUUid() { return uuid; }

        public static string getOaid() { return ""; }
        public static string getImei() { return ""; }
        public static string getImsi() { return ""; }
        public static string getCarrier() { return ""; }
        public static string getNTT() { return ""; }
        public static string getAndroidId() { return ""; }
        public static string getSVN() { return ""; }

        public static string getVC() { return "1"; }
        public static string getVN() { return "1.0"; }
        public static string getSource() { return "standin"; }
        public static string getMd5() { return "standin"; }
    }
}
