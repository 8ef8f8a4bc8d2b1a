// Stand-in for Windows Phone's device API Microsoft.Phone.Net.NetworkInformation: the type of the
// network the phone is on, read here from this machine's real network interfaces.
using System.Linq;
using Host = System.Net.NetworkInformation;

namespace Microsoft.Phone.Net.NetworkInformation
{
    public enum NetworkInterfaceType
    {
        None = 0,
        Ethernet = 6,
        Wireless80211 = 71
    }

    public static class NetworkInterface
    {
        /// <summary>
        /// None when no interface but loopback is up; Wireless80211 when a wireless one is; else Ethernet.
        /// </summary>
        public static NetworkInterfaceType NetworkInterfaceType
        {
            get
            {
                var up = Host.NetworkInterface.GetAllNetworkInterfaces()
                    .Where(i => i.OperationalStatus == Host.OperationalStatus.Up
                                && i.NetworkInterfaceType != Host.NetworkInterfaceType.Loopback)
                    .ToList();
                if (up.Count == 0) return NetworkInterfaceType.None;
                return up.Any(i => i.NetworkInterfaceType == Host.NetworkInterfaceType.Wireless80211)
                    ? NetworkInterfaceType.Wireless80211
                    : NetworkInterfaceType.Ethernet;
            }
        }
    }
}
