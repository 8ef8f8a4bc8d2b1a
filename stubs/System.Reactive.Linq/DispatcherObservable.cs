// Stand-in for Rx's Windows Phone dispatcher support (SubscribeOnDispatcher): the phone's UI thread is
// played by one thread of its own.
using System.Reactive.Concurrency;
using System.Threading;

namespace System.Reactive.Linq
{
    public static class DispatcherObservable
    {
        private static readonly IScheduler Dispatcher =
            new EventLoopScheduler(start => new Thread(start) { Name = "UI thread", IsBackground = true });

        /// <summary>
        /// Subscribes to the source on the UI thread.
        /// </summary>
        public static IObservable<TSource> SubscribeOnDispatcher<TSource>(this IObservable<TSource> source)
        {
            return source.SubscribeOn(Dispatcher);
        }
    }
}
