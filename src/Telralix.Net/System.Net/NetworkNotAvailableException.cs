/*
 * Exception signalling that no network is available; it adds only the three standard constructors,
 * which forward to NetworkClientException.
 */
using System;

namespace System.Net
{
    public class NetworkNotAvailableException : NetworkClientException
    {
        public NetworkNotAvailableException()
        {
        }

        public NetworkNotAvailableException(string message)
            : base(message)
        {
        }

        public NetworkNotAvailableException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
