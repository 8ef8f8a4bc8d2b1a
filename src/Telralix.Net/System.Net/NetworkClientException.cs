/*
 * An exception for failures of the network client, whose three constructors pass any message and
 * inner exception on to Exception.
 */
using System;

namespace System.Net
{
    public class NetworkClientException : Exception
    {
        public NetworkClientException()
        {
        }

        public NetworkClientException(string message)
            : base(message)
        {
        }

        public NetworkClientException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
