using System.Linq;
using System.Net.NetworkInformation;

namespace MileRa.Utility
{
    public static class NetUtil
    {
        /// <summary>
        /// 最初に見つかった (ループバック以外の) ネットワークアダプタの MAC アドレス。例: "001122AABBCC"。
        /// 無ければ空文字。
        /// </summary>
        public static string getMacStr()
        {
            var nic = NetworkInterface.GetAllNetworkInterfaces()
                .FirstOrDefault(a => a.NetworkInterfaceType != NetworkInterfaceType.Loopback && a.GetPhysicalAddress().GetAddressBytes().Length > 0);
            return nic == null ? "" : nic.GetPhysicalAddress().ToString();
        }
    }
}
