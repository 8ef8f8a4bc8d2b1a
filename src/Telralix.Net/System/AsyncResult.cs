/*
 * Implements IAsyncResult for one operation that yields either a value of type T or an exception.
 * The producer calls a SetAsCompleted overload once. That call stores the outcome, atomically
 * moves the state out of Pending, signals the wait handle if one was created and invokes the
 * callback. The consumer calls Complete, which blocks on a lazily created ManualResetEvent while
 * the operation is pending and then returns the result or rethrows the exception.
 */
using System;
using System.Threading;

namespace System
{
    public class AsyncResult<T> : IAsyncResult
    {
        private readonly object _syncRoot = new object();

        private static class States
        {
            public const int Pending = 0;
            public const int CompletedSynchronously = 1;
            public const int CompletedAsynchronously = 2;
        }

        /// <summary>
        /// Holds one of the States values and is written only through Interlocked.Exchange, so a
        /// second completion can be detected.
        /// </summary>
        private int _completedState = States.Pending;
        private readonly AsyncCallback _asyncCallback;
        private readonly object _asyncState;
        private ManualResetEvent _asyncWaitHandle;
        private T _result;
        private Exception _exception;

        public AsyncResult(AsyncCallback asyncCallback, object state)
        {
            _asyncCallback = asyncCallback;
            _asyncState = state;
        }

        public void SetAsCompleted(Exception exception, bool completedSynchronously)
        {
            // Passing null for exception means no error occurred. 
            // This is the common case
            _exception = exception;

            // The completed state field MUST be set prior calling the callback
            var prevState = Interlocked.Exchange(ref _completedState,
                completedSynchronously ? States.CompletedSynchronously : States.CompletedAsynchronously);
            // The exchange makes this check atomic: of two racing completions, only the one that
            // saw Pending gets past it.
            if (prevState != States.Pending)
                throw new InvalidOperationException();

            // The state is changed before the event is set, so a waiter woken here already sees
            // IsCompleted as true.
            if (_asyncWaitHandle != null) _asyncWaitHandle.Set();

            if (_asyncCallback != null)
            {
                _asyncCallback(this);
            }
        }

        public void SetAsCompleted(T result, bool completedSynchronously)
        {
            _result = result;
            SetAsCompleted(null, completedSynchronously);
        }

        public T Complete()
        {
            if (!IsCompleted)
            {
                // Reading AsyncWaitHandle may create the event; after the wait it is closed and
                // cleared, because the outcome is already stored.
                var handle = AsyncWaitHandle;
                handle.WaitOne();
                handle.Close();
                _asyncWaitHandle = null; // allow early GC
            }

            // Rethrowing the stored exception object resets its stack trace to this point.
            if (_exception != null) throw _exception;
            return _result;
        }

        #region IAsyncResult Members

        public bool IsCompleted
        {
            get
            {
                lock (_syncRoot)
                {
                    return _completedState != States.Pending;
                }
            }
        }

        public WaitHandle AsyncWaitHandle
        {
            get
            {
                // Note: A Double-Checked Locking pattern is used for performance

                if (_asyncWaitHandle == null)
                {
                    // The event starts signaled if the operation already finished, so WaitOne
                    // returns at once.
                    var done = IsCompleted;
                    var mre = new ManualResetEvent(done);
                    // Only one thread's event is installed; a thread that loses the race closes
                    // its own event and returns the winner's.
                    if (Interlocked.CompareExchange(ref _asyncWaitHandle, mre, null) != null)
                    {
                        mre.Close();
                    }
                    else
                    {
                        // Handles completion that happened between reading IsCompleted and
                        // installing the event, when SetAsCompleted found no handle to set.
                        if (!done && IsCompleted) _asyncWaitHandle.Set();
                    }
                }

                return _asyncWaitHandle;
            }
        }

        public object AsyncState
        {
            get { return _asyncState; }
        }

        public bool CompletedSynchronously
        {
            get
            {
                lock (_syncRoot)
                {
                    return _completedState == States.CompletedSynchronously;
                }
            }
        }

        #endregion IAsyncResult Members
    }
}
