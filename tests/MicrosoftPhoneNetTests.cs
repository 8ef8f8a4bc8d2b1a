/*
 * Checks that validating the network state throws NetworkNotAvailableException only when the
 * machine is offline and validation is requested; passing false skips the check, and the branch
 * taken follows the machine's real connectivity.
 */
using System.Net;
using Microsoft.Phone.Net;
using Xunit;

namespace Tests
{
    public class MicrosoftPhoneNetTests
    {
        [Fact]
        public void NetworkManagerThrowsExactlyWhenNotConnected()
        {
            INetworkManager manager = new NetworkManager();

            manager.ValidateNetworkState(false);
            if (manager.IsNetworkConnected)
            {
                manager.ValidateNetworkState();
            }
            else
            {
                Assert.Throws<NetworkNotAvailableException>(() => manager.ValidateNetworkState());
            }
        }
    }
}
