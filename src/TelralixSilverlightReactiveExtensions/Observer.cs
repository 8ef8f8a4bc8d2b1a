using System;

namespace Microsoft.Phone.Reactive
{
    /// <summary>
    ///     Class to aid in action/error/completed support, removing the need for empty lambdas.
    /// </summary>
    public class Observer<T> : IObserver<T>
    {
        /// <summary>
        /// Set by Subscribe and disposed in OnCompleted; null until Subscribe gets a non-null
        /// provider.
        /// </summary>
        private IDisposable _unsubscriber;

        private readonly Action<T> _operation;
        private readonly Action<Exception> _error;
        private readonly Action _completed;

        /// <summary>
        ///     Constructor.
        /// </summary>
        public Observer(Action<T> operation = null, Action<Exception> error = null, Action completed = null)
        {
            _operation = operation;
            _error = error;
            _completed = completed;
        }

        /// <summary>
        ///     Subscribe to the observable of the provided type, dispatched to the UI thread.
        /// </summary>
        ///
        /// <param name="provider">
        ///     the observable's type to subscribe to.
        /// </param>
        public virtual void Subscribe(IObservable<T> provider)
        {
            if (provider != null)
            {
                // Notifications arrive on the UI thread; each call replaces the kept subscription.
                _unsubscriber = provider.ObserveOnDispatcher().Subscribe(this);
            }
        }

        /// <summary>
        ///     Invoked when the provider has informed the subscriber that all data has been sent.
        /// </summary>
        public virtual void OnCompleted()
        {
            if (_completed != null)
            {
                _completed();
            }

            if (_unsubscriber != null)
            {
                // Runs after the completed action, and only if Subscribe was given a provider.
                _unsubscriber.Dispose();
            }
        }

        /// <summary>
        ///     Invoked when the provider has informed the subscriber that there was an error getting some data.
        /// </summary>
        ///
        /// <param name="e">
        ///     information about the error.
        /// </param>
        public virtual void OnError(Exception e)
        {
            // An error does not dispose the subscription; only OnCompleted does.
            if (_error != null)
            {
                _error(e);
            }
        }

        /// <summary>
        ///     Invoked when the provider has new data to pass to the subscriber.
        /// </summary>
        ///
        /// <param name="value">
        ///     the data pushed by the provider to the subscriber.
        /// </param>
        public virtual void OnNext(T value)
        {
            // An exception from the operation is passed to OnError rather than thrown back to the
            // provider.
            try
            {
                if (_operation != null)
                {
                    _operation(value);
                }
            }
            catch (Exception ex)
            {
                OnError(ex);
            }
        }
    }
}
