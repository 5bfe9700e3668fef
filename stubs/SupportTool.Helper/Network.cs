// Stand-in for the host's platform library: whether the device is online.
using System.Linq;
using System.Net.NetworkInformation;

namespace Evlelix.DiagnosisPlatform
{
    public class Network
    {
        /// <summary>
        /// True when an interface other than loopback is up.
        /// </summary>
        public bool GetNetworkConnectivityStatusIndicator() =>
            NetworkInterface.GetAllNetworkInterfaces().Any(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback);
    }
}
