/*
 * Checks the shared helpers: entity decoding, a boolean-to-opacity converter, an in-memory cache
 * under concurrent use, culture-aware formatting, a Begin/End asynchronous operation and the web
 * request extensions. The request tests run against a local HTTP server. Each test turns the
 * extensions' success and failure callbacks into a TaskCompletionSource, and Wait blocks on it for
 * up to ten seconds, so a failure reaches the test as an exception instead of going unnoticed on
 * another thread.
 */
using System;
using System.Caching;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Data;
using Example;
using Xunit;

namespace Tests
{
    public class TelralixNetTests
    {
        [Fact]
        public void XhtmlDecodeReplacesEachTableAndTheSpecialCharactersOnlyWhenAsked()
        {
            const string xhtml = "&quot;&apos;&nbsp;&Eacute;&sum;&Omega;&euro; &amp;&lt;&gt; &amp;lt;";

            // Without the flag, the named entities are replaced but &amp;, &lt; and &gt; are kept
            // as written.
            Assert.Equal("\"'\u00A0\u00C9\u2211\u03A9\u20AC &amp;&lt;&gt; &amp;lt;", XhtmlUtility.Decode(xhtml));
            // With true, those three are decoded as well, in a single pass: &amp;lt; becomes &lt;
            // and is not decoded again.
            Assert.Equal("\"'\u00A0\u00C9\u2211\u03A9\u20AC &<> &lt;", XhtmlUtility.Decode(xhtml, true));
        }

        [Fact]
        public void BooleanToOpacityConverterGoesBothWays()
        {
            IValueConverter converter = new BooleanToOpacityConverter();

            Assert.Equal(1, converter.Convert(true, typeof(double), null, CultureInfo.InvariantCulture));
            Assert.Equal(0, converter.Convert(false, typeof(double), null, CultureInfo.InvariantCulture));
            Assert.Equal(true, converter.ConvertBack(1, typeof(bool), null, CultureInfo.InvariantCulture));
            Assert.Equal(false, converter.ConvertBack(0, typeof(bool), null, CultureInfo.InvariantCulture));
            // A double 1.0 converts back just like the integer 1.
            Assert.Equal(true, converter.ConvertBack(1.0, typeof(bool), null, CultureInfo.InvariantCulture));
        }

        [Fact]
        public void InMemoryCachePutsReplacesGetsAndClears()
        {
            ICache<string, int> cache = new InMemoryCache<string, int>();
            cache.Initialize(new[] { new KeyValuePair<string, int>("a", 1) });

            Assert.True(cache.TryPut("b", 2));
            // Putting an existing key replaces its value and still reports success.
            Assert.True(cache.TryPut("a", 10));
            // A null key is refused with false rather than an exception.
            Assert.False(cache.TryPut(null, 3));
            int value;
            Assert.True(cache.TryGet("a", out value));
            Assert.Equal(10, value);
            Assert.False(cache.TryGet("c", out value));
            Assert.True(cache.Contains("b"));
            Assert.Equal(new[] { "a", "b" }, cache.GetAll().Select(p => p.Key).OrderBy(k => k));

            // A second Initialize replaces the whole content, so the earlier keys are gone.
            cache.Initialize(new[] { new KeyValuePair<string, int>("c", 3) });
            Assert.Equal("c", cache.GetAll().Single().Key);
            cache.Clear();
            Assert.Empty(cache.GetAll());

            var failures = 0;
            // One thread adds 200000 entries while this one keeps clearing and enumerating; every
            // put must succeed, and enumeration must not fail while the cache changes.
            var writer = new Thread(() =>
            {
                for (var i = 0; i < 200000; i++)
                {
                    if (!cache.TryPut(i.ToString(), i)) Interlocked.Increment(ref failures);
                }
            });
            writer.Start();
            while (writer.IsAlive)
            {
                cache.Clear();
                // Only this thread clears, so every key in a snapshot is still present when
                // Contains checks it.
                Assert.All(cache.GetAll(), p => Assert.True(cache.Contains(p.Key)));
            }
            Assert.Equal(0, failures);
        }

        [Fact]
        public void DataFormattingUsesTheGivenCulture()
        {
            var german = new CultureInfo("de-DE");

            // The general format here has no seconds: 14:07:00 prints as 14:07, in German
            // day.month.year order.
            Assert.Equal("05.03.2024 14:07", new DateTime(2024, 3, 5, 14, 7, 0).ToCultureAwareGeneralDateTime(german));
            Assert.Equal("05.03.2024 14:07", ((DateTime?)new DateTime(2024, 3, 5, 14, 7, 0)).ToCultureAwareGeneralDateTime(german));
            // A null DateTime? gives null rather than an empty string.
            Assert.Null(((DateTime?)null).ToCultureAwareGeneralDateTime(german));
            // 0.256 rounds to 26 with no space before the sign, while the full percentage keeps
            // two decimals and the culture's spacing, giving 25.60 % in the invariant culture.
            Assert.Equal("26%", 0.256.ToCultureAwareIntegerPercentage(german));
            Assert.Equal("25.60 %", 0.256.ToCultureAwarePercentage(CultureInfo.InvariantCulture));
            Assert.Equal("1.234.567", 1234567L.ToCultureAwareIntegerString(german));
            // 1234.567 rounds to two decimals, with German grouping dots and a decimal comma.
            Assert.Equal("1.234,57", 1234.567.ToCultureAwareRealString(german));
        }

        [Fact]
        public void SignedFormatsPutThePlusSignOnlyBeforePositiveValues()
        {
            var german = new CultureInfo("de-DE");

            Assert.Equal("+1.234,57", 1234.567.ToCultureAwareSignedRealString(german));
            Assert.Equal("-1.234,57", (-1234.567).ToCultureAwareSignedRealString(german));
            // Zero gets no sign at all.
            Assert.Equal("0,00", 0.0.ToCultureAwareSignedRealString(german));
            Assert.Equal("+1.234", 1234L.ToCultureAwareSignedIntegerString(german));
            Assert.Equal("-1.234", (-1234L).ToCultureAwareSignedIntegerString(german));
            Assert.Equal("+26%", 0.256.ToCultureAwareSignedSimplePercentageString(german));
            Assert.Equal("-26%", (-0.256).ToCultureAwareSignedSimplePercentageString(german));
            Assert.Equal("+25.60 %", 0.256.ToCultureAwareSignedPercentageString(CultureInfo.InvariantCulture));
        }

        [Fact]
        public void AsyncOperationRunsOnThePoolAndEndGivesItsResultOrItsException()
        {
            // The function returns true only for 21 on a pool thread, so a true result from End
            // proves both the argument and the thread.
            var operation = new AsyncOperation<int, bool>(x => x == 21 && Thread.CurrentThread.IsThreadPoolThread);
            var calledBack = new ManualResetEventSlim();
            IAsyncResult calledBackWith = null;

            var asyncResult = operation.Begin(21, r => { calledBackWith = r; calledBack.Set(); }, "state");

            // End is called before the test waits for the callback, so End must block until the
            // result exists rather than rely on the callback having run.
            Assert.True(operation.End(asyncResult));
            Assert.True(calledBack.Wait(5000));
            Assert.Same(asyncResult, calledBackWith);
            Assert.Equal("state", asyncResult.AsyncState);

            var callbackThrew = new ManualResetEventSlim();
            var withThrowingCallback = operation.Begin(21, r => { callbackThrew.Set(); throw new InvalidOperationException("callback failed"); }, null);
            Assert.True(callbackThrew.Wait(5000));
            // Gives the throwing callback time to finish before End is called, and End must still
            // return the result.
            Thread.Sleep(100);
            Assert.True(operation.End(withThrowingCallback));

            var failing = new AsyncOperation<int, bool>(x => { throw new InvalidOperationException("failed"); });
            // End rethrows the function's exception with its message, not a wrapper.
            var exception = Assert.Throws<InvalidOperationException>(() => failing.End(failing.Begin(0, null, null)));
            Assert.Equal("failed", exception.Message);
        }

        [Fact]
        public void GetRequestThenDoRequestReadsPlainAndChunkedBodies()
        {
            using (var server = new LocalHttpServer())
            {
                Assert.Equal("Hello from /plain", Get(new Uri(server.BaseUri, "plain")));
                // A chunked response has no length up front, so DoRequest must read until the body
                // ends.
                Assert.Equal("Hello from /chunked", Get(new Uri(server.BaseUri, "chunked")));
            }
        }

        [Fact]
        public void PostRequestWritesTheParametersAndFailsWhenWritingThem()
        {
            using (var server = new LocalHttpServer())
            {
                var uri = new Uri(server.BaseUri, "form");
                var done = new TaskCompletionSource<string>();
                uri.DoPostRequest("request", (stream, request) => stream.WriteParameters(() => "name=Ana&age=7"),
                                  (request, webRequest) => webRequest.DoRequest(bytes => done.SetResult(Encoding.UTF8.GetString(bytes)), ex => done.SetException(ex)),
                                  (request, ex) => done.SetException(ex));

                Assert.Equal("name=Ana&age=7", Wait(done));
                // The server saw the same body, so the parameters reached it unchanged.
                Assert.Equal("name=Ana&age=7", server.LastPostedBody);

                var failed = new TaskCompletionSource<string>();
                // A failing write goes to the failure action with the request object and the
                // exception, and the processing action must not run.
                uri.DoPostRequest("request", (stream, request) => { throw new IOException("cannot write"); },
                                  (request, webRequest) => failed.SetResult("processed"),
                                  (request, ex) => failed.SetResult(request + ": " + ex.Message));
                Assert.Equal("request: cannot write", Wait(failed));

                var notProcessed = new TaskCompletionSource<string>();
                // An exception from the processing action is also routed to the failure action.
                uri.DoPostRequest("request", (stream, request) => stream.WriteParameters(() => "name=Ana"),
                                  (request, webRequest) => { throw new WebException("cannot process"); },
                                  (request, ex) => notProcessed.SetResult(request + ": " + ex.Message));
                Assert.Equal("request: cannot process", Wait(notProcessed));

                var binary = new byte[] { 0xE9, 0x00, 0xFF, 0x80 };
                var chunked = new TaskCompletionSource<byte[]>();
                // Raw bytes posted to the chunked endpoint must come back byte for byte, so no
                // text decoding may happen on the way.
                new Uri(server.BaseUri, "chunked").DoPostRequest("request", (stream, request) => stream.Write(binary, 0, binary.Length),
                                                                 (request, webRequest) => webRequest.DoRequest(chunked.SetResult, chunked.SetException),
                                                                 (request, ex) => chunked.SetException(ex));
                Assert.True(chunked.Task.Wait(10000));
                Assert.Equal(binary, chunked.Task.Result);
            }
        }

        [Fact]
        public void ProcessWebRequestResponseCallsSuccessWithTheConvertedResponseOrFailure()
        {
            using (var server = new LocalHttpServer())
            using (var response = WebRequest.CreateHttp(new Uri(server.BaseUri, "plain")).GetResponse())
            {
                string succeeded = null;
                Exception failed = null;
                response.ProcessWebRequestResponse<string, string>("request", (request, text) => succeeded = text,
                                                                   (request, text, ex) => failed = ex,
                                                                   r => Encoding.UTF8.GetString(r.Read()));
                Assert.Equal("Hello from /plain", succeeded);
                Assert.Null(failed);

                succeeded = null;
                response.ProcessWebRequestResponse<string, string>("request", (request, text) => succeeded = text,
                                                                   (request, text, ex) => failed = ex,
                                                                   r => { throw new FormatException("bad"); });
                Assert.Null(succeeded);
                Assert.IsType<FormatException>(failed);
            }
        }

        [Fact]
        public void RequestExtensionsCheckTheirArguments()
        {
            var uri = new Uri("http://127.0.0.1/");
            Assert.Equal("processWebRequestAction", Assert.Throws<ArgumentNullException>(() => uri.DoGetRequest<string>("request", null, null)).ParamName);
            // WritePostRequestParametersSafe is called directly to reach its failureAction check.
            Assert.Equal("failureAction", Assert.Throws<ArgumentNullException>(() => Extensions.WritePostRequestParametersSafe<string>((s, r) => { }, Stream.Null, "request", null)).ParamName);
            Assert.Equal("stream", Assert.Throws<ArgumentNullException>(() => ((Stream)null).WriteParameters(() => "a=1")).ParamName);
            Assert.Equal("response", Assert.Throws<ArgumentNullException>(() => ((WebResponse)null).ProcessWebRequestResponse<string, string>("request", (r, s) => { }, (r, s, e) => { }, r => "")).ParamName);

            Exception failure = null;
            // An unsupported scheme is reported to the failure action rather than thrown to the
            // caller.
            new Uri("ftp://127.0.0.1/").DoGetRequest<string>("request", (r, w) => { }, (r, ex) => failure = ex);
            Assert.IsType<NotSupportedException>(failure);
        }

        [Fact]
        public void NetworkStateManagerThrowsExactlyWhenNotConnected()
        {
            INetworkStateManager manager = new NetworkStateManager();

            // Passing false must not throw whatever the connectivity; the branch below depends on
            // the machine's real network state.
            manager.ValidateNetworkState(false);
            if (manager.IsNetworkConnected)
            {
                manager.ValidateNetworkState();
            }
            else
            {
                Assert.Throws<NetworkNotAvailableException>(() => manager.ValidateNetworkState());
            }
        }

        /// <summary>
        /// Turns the success and failure callbacks into one task result.
        /// </summary>
        private static string Get(Uri uri)
        {
            var done = new TaskCompletionSource<string>();
            uri.DoGetRequest("request",
                             (request, webRequest) => webRequest.DoRequest(bytes => done.SetResult(Encoding.UTF8.GetString(bytes)), ex => done.SetException(ex)),
                             (request, ex) => done.SetException(ex));
            return Wait(done);
        }

        private static string Wait(TaskCompletionSource<string> done)
        {
            // A faulted task makes Result throw an AggregateException wrapping the request's
            // error.
            Assert.True(done.Task.Wait(10000));
            return done.Task.Result;
        }
    }
}
