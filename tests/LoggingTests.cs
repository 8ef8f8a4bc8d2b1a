/*
 * Checks that loggers from the default factory write timestamped, levelled lines to the trace
 * output. Capture attaches a listener for the length of one action and removes it in a finally
 * block, so a throwing action cannot leave the listener attached to later tests.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Telralix.Phone.Infrastructure.Logging;
using Xunit;

namespace Tests
{
    public class LoggingTests
    {
        /// <summary>
        /// Matches the leading timestamp: a bracketed date, then the time with dashes between
        /// hours, minutes and seconds and four fractional digits.
        /// </summary>
        private const string Time = @"^\[\d{4}-\d{2}-\d{2} \d{2}-\d{2}-\d{2}\.\d{4}\]";

        [Fact]
        public void LoggersWriteFormattedLinesToTheDebugOutput()
        {
            ILoggerFactory factory = new DefaultLoggerFactory();
            // Read before logging so the hour check below still passes if the clock rolls into a
            // new hour during the test.
            var hourBefore = DateTime.Now.ToString("HH");

            var lines = Capture(() =>
            {
                factory.Get("Orders").Write(Level.Info, "Saved {0} of {1}", 3, 4);
                factory.Get(typeof(LoggingTests)).Write(Level.Warn, "plain");
                // A blank name is expected to appear as EMPTY.
                factory.Get(" ").Write(Level.Debug, "nameless");
            });

            Assert.Equal(3, lines.Count);
            Assert.Matches(Time + @"\[INFO\] \[Orders\] - Saved 3 of 4$", lines[0]);
            Assert.Matches(Time + @"\[WARN\] \[LoggingTests\] - plain$", lines[1]);
            Assert.Matches(Time + @"\[DEBUG\]\[EMPTY\] - nameless$", lines[2]);
            // Characters 12 and 13 are the hour: '[' is at 0, the year at 1 to 4 and the space at
            // 11, so this checks that the stamp follows the local clock.
            Assert.Contains(lines[0].Substring(12, 2), new[] { hourBefore, DateTime.Now.ToString("HH") });
        }

        [Fact]
        public void BadFormatsAndExceptionsAreWrittenAfterTheirLines()
        {
            var logger = new DefaultLoggerFactory().Get("Sync");

            var lines = Capture(() =>
            {
                // Format item {1} with only one argument fails, and the expected lines are an
                // ERROR report, then the exception text, then the FATAL entry with an empty
                // message.
                logger.Write(Level.Fatal, "{1}", "only one");
                logger.Write(Level.Error, "failed", new InvalidOperationException("boom"));
                logger.Write(Level.Trace, new TimeoutException("late"));
            });

            Assert.Equal(7, lines.Count);
            Assert.Matches(Time + @"\[ERROR\]\[Sync\] - .*Write", lines[0]);
            Assert.StartsWith("System.FormatException", lines[1]);
            Assert.Matches(Time + @"\[FATAL\]\[Sync\] - $", lines[2]);
            Assert.Matches(Time + @"\[ERROR\]\[Sync\] - failed$", lines[3]);
            Assert.StartsWith("System.InvalidOperationException: boom", lines[4]);
            Assert.Matches(Time + @"\[TRACE\]\[Sync\] - $", lines[5]);
            Assert.StartsWith("System.TimeoutException: late", lines[6]);
        }

        private static List<string> Capture(Action write)
        {
            var listener = new ThreadListener();
            Trace.Listeners.Add(listener);
            try
            {
                write();
            }
            finally
            {
                Trace.Listeners.Remove(listener);
            }
            return listener.Lines;
        }

        /// <summary>
        /// Keeps the first line of each debug output line written on the thread that made it.
        /// </summary>
        private sealed class ThreadListener : TraceListener
        {
            /// <summary>
            /// Captured when Capture builds the listener, so this is the test thread.
            /// </summary>
            private readonly Thread _thread = Thread.CurrentThread;

            public readonly List<string> Lines = new List<string>();

            /// <summary>
            /// Partial writes are ignored, so only whole lines are counted.
            /// </summary>
            public override void Write(string message)
            {
            }

            public override void WriteLine(string message)
            {
                if (Thread.CurrentThread == _thread)
                {
                    // Only the first line is kept, so a multi-line exception text counts as one
                    // line.
                    Lines.Add(message.Split('\n')[0]);
                }
            }
        }
    }
}
