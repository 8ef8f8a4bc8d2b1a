/*
 * Queries the platform's network-available flag on every call and, when raiseException is true,
 * throws NetworkNotAvailableException if no network is reported.
 */
using System.Net.NetworkInformation;

namespace System.Net
{
    public class NetworkStateManager : INetworkStateManager
    {
        public void ValidateNetworkState(bool raiseException = true)
        {
            if (!IsNetworkConnected && raiseException)
                throw new NetworkNotAvailableException();
        }

        public bool IsNetworkConnected
        {
            get { return NetworkInterface.GetIsNetworkAvailable(); }
        }
    }
}
