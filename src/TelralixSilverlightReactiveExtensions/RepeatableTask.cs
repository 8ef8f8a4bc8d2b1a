using System;

namespace Microsoft.Phone.Reactive
{
    /// <summary>
    ///     Task that runs a repeatable action.
    /// </summary>
    public class RepeatableTask : DisposableTaskBase
    {
        /// <summary>
        ///     Constructor.
        /// </summary>
        ///
        /// <param name="period">
        ///     the duration between calling the function.
        /// </param>
        /// <param name="scheduler">
        ///     the scheduler to run the actions in.
        /// </param>
        /// <param name="onNext">
        ///     the action to perform.
        /// </param>
        /// <param name="onError">
        ///     the error handler to invoke should an exception occur.
        /// </param>
        /// <param name="onCompleted">
        ///     the completed action to perform once the passed in action has completed.
        /// </param>
        public RepeatableTask(
            TimeSpan period,
            IScheduler scheduler,
            Action<Timestamped<long>> onNext,
            Action<Exception> onError,
            Action onCompleted = null)
            : base(scheduler)
        {
            // Both handlers are required; only onCompleted may be null.
            if (onNext == null)
            {
                throw new ArgumentNullException("onNext");
            }

            if (onError == null)
            {
                throw new ArgumentNullException("onError");
            }

            // Interval emits 0, 1, 2… on Scheduler, the first value one period after subscribing;
            // Timestamp pairs each with its tick time.
            var repeatObservable = Observable.Interval(period, Scheduler)
                                                               .Timestamp()
                                                               .SubscribeOn(Scheduler);

            // Interval does not complete on its own, so onCompleted may never run.
            Task = onCompleted == null ? repeatObservable.Subscribe(onNext, onError) : repeatObservable.Subscribe(onNext, onError, onCompleted);
        }
    }
}
