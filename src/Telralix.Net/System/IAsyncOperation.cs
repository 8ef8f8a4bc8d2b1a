/*
 * Contract pairing Begin and End to run an operation asynchronously.
 */
using System;

namespace System
{
    public interface IAsyncOperation<TArgs, TResult>
    {
        IAsyncResult Begin(TArgs args, AsyncCallback callback, object state);

        TResult End(IAsyncResult asyncResult);
    }
}
