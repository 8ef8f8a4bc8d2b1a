/*
 * Contract for checking, and optionally enforcing, that a network connection exists.
 */
namespace System.Net
{
    public interface INetworkStateManager
    {
        void ValidateNetworkState(bool raiseException = true);

        bool IsNetworkConnected { get; }
    }
}
