using System;

namespace Microsoft.Phone.Reactive
{
    /// <summary>
    ///     A base type for disposables to use while running a non-deterministic number of operations asynchronously.
    /// </summary>
    public abstract class DisposableTaskBase : IDisposable
    {
        private IDisposable _disposable;
        private IScheduler _scheduler;

        /// <summary>
        ///     Constructor.
        /// </summary>
        ///
        /// <param name="scheduler">
        ///     the scheduler to run the actions in.
        /// </param>
        protected DisposableTaskBase(IScheduler scheduler)
        {
            // Rejecting null here means Scheduler is never null for derived types.
            if (scheduler == null)
            {
                throw new ArgumentNullException("scheduler");
            }

            Scheduler = scheduler;
        }

        /// <summary>
        ///     The scheduler to run the actions in.
        /// </summary>
        protected IScheduler Scheduler
        {
            get { return _scheduler; }
            private set { _scheduler = value; }
        }

        /// <summary>
        ///     Disposable disposal.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // After explicit disposal, the finalizer would have nothing to do.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        ///     Discrete disposal based on type paradigm.
        /// </summary>
        ///
        /// <param name="disposing">
        ///     Flag stating if the method is being called before collection finalizer has been run.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // Only an explicit Dispose releases the tracked disposable; on the finalizer path
            // other managed objects may already have been finalized, so they are left alone.
            if (disposing)
            {
                if (_disposable != null)
                {
                    _disposable.Dispose();
                    // Clearing the field makes later Dispose calls do nothing, so the tracked
                    // disposable is released at most once.
                    _disposable = null;
                }
            }
        }

        /// <summary>
        ///     Destructor.
        /// </summary>
        ~DisposableTaskBase()
        {
            Dispose(false);
        }

        /// <summary>
        ///     The disposable to track and dispose of.
        /// </summary>
        protected IDisposable Task
        {
            get
            {
                return _disposable;
            }
            set
            {
                _disposable = value;
            }
        }
    }
}
