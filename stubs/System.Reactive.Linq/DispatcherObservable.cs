// Stand-in for Rx's Windows Phone dispatcher support (ObserveOnDispatcher): the phone's UI thread is
// played by one thread of its own.
using System.Reactive.Concurrency;
using System.Threading;

namespace System.Reactive.Linq
{
    public static class DispatcherObservable
    {
        /// <summary>
        /// Its own background thread, not Dispatcher.
        /// </summary>
        private static readonly IScheduler Dispatcher =
            new EventLoopScheduler(start => new Thread(start) { Name = "UI thread", IsBackground = true });

        /// <summary>
        /// Delivers the source's notifications on the UI thread.
        /// </summary>
        public static IObservable<TSource> ObserveOnDispatcher<TSource>(this IObservable<TSource> source)
        {
            return source.ObserveOn(Dispatcher);
        }
    }
}
