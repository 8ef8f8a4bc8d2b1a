/*
 * Checks RepeatableTask and Observer<T>. RepeatableTask is run both on a real scheduler, where the
 * test waits for timing, and on a HistoricalScheduler, where virtual time is advanced by hand.
 * Observer is fed through a Subject, whose HasObservers shows when the asynchronous subscription
 * starts and ends.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Subjects;
using System.Threading;
using Microsoft.Phone.Reactive;
using Xunit;

namespace Tests
{
    public class ReactiveTests
    {
        [Fact]
        public void RepeatableTaskRunsEveryPeriodUntilDisposed()
        {
            var counts = new List<long>();
            var ticked = new SemaphoreSlim(0);
            var task = new RepeatableTask(TimeSpan.FromMilliseconds(20), Scheduler.Default,
                                          tick => { lock (counts) counts.Add(tick.Value); ticked.Release(); },
                                          ex => { });
            for (var i = 0; i < 3; i++)
            {
                // Each wait consumes one tick, with a five-second bound so a stalled timer fails
                // the test instead of hanging it.
                Assert.True(ticked.Wait(5000));
            }
            task.Dispose();
            // Two periods of grace let a tick already in flight at disposal finish before the
            // count is taken.
            Thread.Sleep(40);
            int countAtDispose;
            lock (counts) countAtDispose = counts.Count;

            Thread.Sleep(100);
            lock (counts)
            {
                Assert.Equal(countAtDispose, counts.Count);
                // Tick values are a counter that starts at zero.
                Assert.Equal(new long[] { 0, 1, 2 }, counts.GetRange(0, 3));
            }

            var scheduler = new HistoricalScheduler();
            var ticks = new List<long>();
            using (new RepeatableTask(TimeSpan.FromSeconds(1), scheduler, tick => ticks.Add(tick.Value), ex => { }))
            {
                // With a one-second period, three virtual seconds give ticks at 1, 2 and 3
                // seconds, carrying values 0, 1 and 2; advancing again after disposal must add
                // none.
                scheduler.AdvanceBy(TimeSpan.FromSeconds(3));
            }
            scheduler.AdvanceBy(TimeSpan.FromSeconds(3));
            Assert.Equal(new long[] { 0, 1, 2 }, ticks);
        }

        [Fact]
        public void RepeatableTaskNamesTheMissingArgument()
        {
            Action<Timestamped<long>> onNext = tick => { };
            Action<Exception> onError = ex => { };
            var period = TimeSpan.FromSeconds(1);

            // Each call leaves exactly one argument null, so ParamName shows which check fires.
            Assert.Equal("onNext", Assert.Throws<ArgumentNullException>(() => new RepeatableTask(period, Scheduler.Default, null, onError)).ParamName);
            Assert.Equal("onError", Assert.Throws<ArgumentNullException>(() => new RepeatableTask(period, Scheduler.Default, onNext, null)).ParamName);
            Assert.Equal("scheduler", Assert.Throws<ArgumentNullException>(() => new RepeatableTask(period, null, onNext, onError)).ParamName);
        }

        [Fact]
        public void ObserverRunsTheOperationOnTheUIThreadThenCompletesAndUnsubscribes()
        {
            var provider = new Subject<int>();
            var events = new List<string>();
            var completed = new ManualResetEventSlim();
            var observer = new Observer<int>(value => events.Add("value " + value + " on " + Thread.CurrentThread.Name), ex => events.Add("error"), () => { events.Add("completed"); completed.Set(); });

            observer.Subscribe(provider);
            // Subscribing is asynchronous and a Subject does not replay, so values are pushed only
            // once the subscription is live.
            Assert.True(SpinWait.SpinUntil(() => provider.HasObservers, 5000));
            provider.OnNext(7);
            provider.OnNext(8);
            provider.OnCompleted();

            Assert.True(completed.Wait(5000));
            // The operation is expected to run on a thread named "UI thread", in order, and before
            // the completion action.
            Assert.Equal(new[] { "value 7 on UI thread", "value 8 on UI thread", "completed" }, events);
            Assert.True(SpinWait.SpinUntil(() => !provider.HasObservers, 5000));
        }

        [Fact]
        public void ObserverHandsErrorsOfTheOperationAndOfTheProviderToTheErrorAction()
        {
            var errors = new List<string>();
            var failing = new Observer<int>(value => { throw new InvalidOperationException("operation"); }, ex => errors.Add(ex.Message));
            // Calling OnNext directly with a throwing operation hands that exception to the error
            // action instead of letting it escape.
            failing.OnNext(1);

            var provider = new Subject<int>();
            var observer = new Observer<int>(error: ex => errors.Add(ex.Message));
            observer.Subscribe(provider);
            Assert.True(SpinWait.SpinUntil(() => provider.HasObservers, 5000));
            provider.OnError(new TimeoutException("provider"));

            Assert.True(SpinWait.SpinUntil(() => errors.Count == 2, 5000));
            Assert.Equal(new[] { "operation", "provider" }, errors);
            // Subscribing to null must neither throw nor report an error.
            new Observer<int>(value => errors.Add("value")).Subscribe(null);
            Assert.Equal(2, errors.Count);
        }
    }
}
