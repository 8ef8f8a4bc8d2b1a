/*
 * Runs a synchronous function on a thread-pool thread behind the Begin/End asynchronous pattern.
 * Begin creates an AsyncResult, queues the work and returns at once. The worker stores the
 * function's result or exception in that AsyncResult, which then signals waiters and invokes the
 * callback. End blocks until completion, then returns the result or rethrows the stored exception.
 */
using System;
using System.Threading;

namespace System
{
    public class AsyncOperation<TArgs, TResult> : IAsyncOperation<TArgs, TResult>
    {
        private readonly Func<TArgs, TResult> _task;

        /// <summary>
        /// A null task is accepted; Begin then completes with default(TResult).
        /// </summary>
        public AsyncOperation(Func<TArgs, TResult> task)
        {
            _task = task;
        }

        #region IAsyncOperation<TArgs,TResult> Members

        /// <summary>
        /// Begins the process.
        /// </summary>
        /// <param name="args">The parameters passed to the function.</param>
        /// <param name="callback">The callback.</param>
        /// <param name="state">The state.</param>
        public IAsyncResult Begin(TArgs args, AsyncCallback callback, object state)
        {
            var asyncResult = new AsyncResult<TResult>(callback, state);

            // The AsyncResult travels as the work item's state and is cast back inside the worker.
            ThreadPool.QueueUserWorkItem(lar =>
                                             {
                                                 AsyncResult<TResult> ar = null;
                                                 try
                                                 {
                                                     ar = (AsyncResult<TResult>)lar;
                                                     var result = _task == null ? default(TResult) : _task(args);
                                                     // Completion is always marked asynchronous, because
                                                     // it happens on a pool thread.
                                                     ar.SetAsCompleted(result, false);
                                                 }
                                                 catch (Exception ex)
                                                 {
                                                     // If the callback invoked by SetAsCompleted throws,
                                                     // the result is already completed, so that exception
                                                     // is not recorded.
                                                     if (ar != null && !ar.IsCompleted)
                                                     {
                                                         ar.SetAsCompleted(ex, false);
                                                     }
                                                 }
                                             }, asyncResult);

            return asyncResult;
        }

        /// <summary>
        /// Ends the specified asynchronous result.
        /// </summary>
        /// <param name="asyncResult">The asynchronous result.</param>
        public TResult End(IAsyncResult asyncResult)
        {
            // The cast requires the object returned by Begin; any other IAsyncResult type throws
            // InvalidCastException.
            var result = (AsyncResult<TResult>)asyncResult;
            return result.Complete();
        }

        #endregion IAsyncOperation<TArgs,TResult> Members
    }
}
