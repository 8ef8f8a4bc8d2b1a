namespace System.Net
{
    /// <summary>
    /// Provides an <see cref="INetworkManager"/> implement.
    /// </summary>
    public interface INetworkManager
    {
        /// <summary>
        /// Validates the current network state.
        /// </summary>
        /// <param name="raiseException"><c>true</c> value indicates for raising the exception in case of a failure; otherwise, <c>false</c> value.</param>
        /// <exception cref="NetworkNotAvailableException">The network unavailable</exception>
        void ValidateNetworkState(Boolean raiseException = true);

        /// <summary>
        /// Gets a value indicating whether the network is available.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the network is available; otherwise, <c>false</c>.
        /// </value>
        Boolean IsNetworkConnected { get; }
    }
}
