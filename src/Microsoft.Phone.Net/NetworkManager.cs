using System.Net.NetworkInformation;
using System.Net;

namespace Microsoft.Phone.Net
{
    /// <summary>
    /// Provides Network methods
    /// </summary>
    public class NetworkManager : INetworkManager
    {
        #region INetworkManager Members

        /// <summary>
        /// Validates the network state. Raises exception if validation fails...
        /// </summary>
        /// <param name="raiseException">if set to <c>true</c> raises exception when validation fails.</param>
        /// <exception cref="NetworkNotAvailableException"></exception>
        public void ValidateNetworkState(bool raiseException = true)
        {
            if (!IsNetworkConnected && raiseException) throw new NetworkNotAvailableException();
        }

        /// <summary>
        /// Gets a value indicating whether network is connected.
        /// </summary>
        public bool IsNetworkConnected
        {
            get
            {
                return NetworkInterface.GetIsNetworkAvailable() && NetworkInformation.NetworkInterface.NetworkInterfaceType != NetworkInformation.NetworkInterfaceType.None;
            }
        }
        #endregion
    }
}
