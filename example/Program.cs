/*
 * Runs one console demonstration per library from Main, each printing what the library's types
 * produced for small fixed inputs. Sections that involve other threads or callbacks block until
 * their results arrive. ReactiveTasks does this with reset events and spin-waits, and the HTTP
 * calls go through Wait, which turns a callback-style request into a returned value with a
 * TaskCompletionSource. The HTTP part starts a LocalHttpServer, requests paths that it answers
 * differently, and disposes it before the network-state checks. Validate turns a throwing network
 * check into a printable string.
 */
using System;
using System.Caching;
using System.Collections.Generic;
using System.Device.Location;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Reactive.Concurrency;
using System.Reactive.Subjects;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Controls.Maps;
using Microsoft.Phone.Controls.Primitives;
using Microsoft.Phone.Net;
using Microsoft.Phone.Reactive;
using Telralix.Phone.Controls.Maps;
using Telralix.Phone.Infrastructure.Logging;
using Telralix.Phone.Interactivity;
using Telralix.Phone.Sharing.Twitpic;

namespace Example
{
    /// <summary>
    /// The libraries' example: for each library, the app's part in a few lines (and the phone's, through the
    /// stand-in in stubs/), printing what the library computed.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            ReactiveTasks();
            Interactivity();
            Maps();
            DatePickerPage();
            MicrosoftPhoneNet();
            Logging();
            Twitpic();
            TelralixNet();
        }

        private static void ReactiveTasks()
        {
            Console.WriteLine("== Microsoft.Phone.Reactive");
            // Written on the scheduler's thread and read here, so every access takes the lock.
            var ticks = new List<string>();
            var thirdTick = new ManualResetEventSlim();
            // Each thread is named, so the printed ticks show which thread ran them.
            var scheduler = new EventLoopScheduler(start => new Thread(start) { Name = "task thread", IsBackground = true });
            // The tick callback sets thirdTick when tick.Value is 2. Leaving the using block
            // disposes the task as soon as that wait returns.
            using (new RepeatableTask(TimeSpan.FromMilliseconds(50), scheduler,
                                      tick => { lock (ticks) ticks.Add("#" + tick.Value + " (" + Thread.CurrentThread.Name + ")"); if (tick.Value == 2) thirdTick.Set(); },
                                      ex => Console.WriteLine("error: " + ex.Message)))
            {
                thirdTick.Wait();
            }
            // Three more 50 ms periods pass, so the printed list shows whether any tick ran after
            // disposal.
            Thread.Sleep(150);
            lock (ticks) Console.WriteLine("RepeatableTask every 50 ms, disposed after the third tick: " + string.Join(" ", ticks));

            var provider = new Subject<string>();
            var completed = new ManualResetEventSlim();
            // The completion callback sets the event that the main thread waits on at the end of
            // this block.
            var observer = new Observer<string>(value => Console.WriteLine("Observer<T> operation got on the {0}: {1}", Thread.CurrentThread.Name, value),
                                                ex => Console.WriteLine("Observer<T> error: " + ex.Message),
                                                () => { Console.WriteLine("Observer<T> completed"); completed.Set(); });
            observer.Subscribe(provider);
            // A Subject does not replay values to later subscribers, so sending before the
            // subscription is in place would lose them.
            SpinWait.SpinUntil(() => provider.HasObservers);
            provider.OnNext("photo uploaded");
            provider.OnNext("second photo uploaded");
            provider.OnCompleted();
            // The callbacks may run on another thread, whose name is printed, so the main thread
            // waits for completion before going on.
            completed.Wait();
            // Waits up to 1000 ms for the observer to unsubscribe after completion; the next line
            // prints whether it did.
            SpinWait.SpinUntil(() => !provider.HasObservers, 1000);
            Console.WriteLine("Observer<T> still subscribed: " + provider.HasObservers);
            // OnNext is called directly, with no subscription, on a value callback that throws, to
            // print whether the error callback receives that exception.
            new Observer<int>(value => { throw new InvalidOperationException("operation failed on " + value); },
                              ex => Console.WriteLine("Observer<T> error: " + ex.Message)).OnNext(3);
        }

        /// <summary>
        /// What the sign-in page of the example binds its TextBox and PasswordBox to.
        /// </summary>
        public class Account
        {
            public string Name { get; set; }

            public string Password { get; set; }
        }

        private static void Interactivity()
        {
            Console.WriteLine("== Telralix.Phone.Interactivity");
            var account = new Account();
            var name = new TextBox();
            var password = new PasswordBox();
            // The path must match a public property of the source exactly, because
            // BindingExpression.UpdateSource sets that property by reflection from the control's
            // current value.
            name.SetBinding(TextBox.TextProperty, new Binding("Name") { Source = account });
            password.SetBinding(PasswordBox.PasswordProperty, new Binding("Password") { Source = account });

            var nameTrigger = new TextBoxEnterKeyDownUpdateSourceTrigger();
            // The action is added before Attach because TriggerBase.Attach attaches only the
            // actions present at that moment; an action added later would not be attached.
            nameTrigger.Actions.Add(new ControlSetFocusAction());
            nameTrigger.Attach(name);
            name.Text = "ana";
            // The source is printed before Enter to show whether setting Text alone changed it;
            // here it is still null.
            Console.WriteLine("TextBox typed 'ana', source Name before Enter: '{0}'", account.Name);
            name.PressKey(Key.Enter);
            // GetFocusedElement returns whatever Control.Focus stored last, so this shows whether
            // the trigger's action focused the TextBox.
            Console.WriteLine("after Enter: '{0}', focused: {1}", account.Name, FocusManager.GetFocusedElement() == name ? "the TextBox" : "something else");

            new PasswordBoxEnterKeyDownUpdateSourceTrigger().Attach(password);
            password.Password = "s3cret";
            password.PressKey(Key.Enter);
            Console.WriteLine("PasswordBox typed 's3cret', source Password after Enter: '{0}'", account.Password);

            // These behaviors join the triggers already attached to the same two controls, so
            // later changes go through both.
            new TextBoxUpdateBindingBehavior().Attach(name);
            new PasswordBoxUpdateBindingBehavior().Attach(password);
            name.Text = "ana.lima";
            password.Password = "n3w";
            Console.WriteLine("with the update-binding behaviors, each change reaches the source: Name '{0}', Password '{1}'", account.Name, account.Password);

            var notes = new TextBox();
            // The Content setter makes each element's Parent its container, which links notes to
            // the ScrollViewer through the ContentControl.
            var viewer = new ScrollViewer { Content = new ContentControl { Content = notes } };
            new AutoScrollTextBoxBehavior().Attach(notes);
            // Height changes after Attach. VerticalOffset stays 0 unless something calls
            // ScrollToVerticalOffset.
            notes.Height = 480;
            Console.WriteLine("AutoScrollTextBoxBehavior: the TextBox grew to 480, its ScrollViewer scrolled to " + viewer.VerticalOffset);
        }

        private static void Maps()
        {
            Console.WriteLine("== Telralix.Phone.Controls.Maps");
            var pinnedMap = new PinnedMap { LocationToPin = new GeoCoordinate(38.7223, -9.1393), PinLabel = "Our office", ApplicationId = "my-bing-maps-key" };
            // ApplyTemplate does nothing and returns false if DefaultStyleKey is null or a
            // template was already built. Otherwise it creates the elements of the style's
            // ControlTemplate from the assembly's Themes/generic.xaml.
            pinnedMap.ApplyTemplate();
            // The cast assumes the Map is child 0 and throws if it is not.
            var map = (Map)VisualTreeHelper.GetChild(pinnedMap, 0);
            // Single throws unless the map has exactly one child.
            var pushpin = (Pushpin)map.Children.Single();
            Console.WriteLine("PinnedMap: {0} pin(s), '{1}' at {2}, {3}; map centred at {4}, {5}, zoom {6}, credentials '{7}'",
                              map.Children.Count, pushpin.Content, pushpin.Location.Latitude, pushpin.Location.Longitude,
                              map.Center.Latitude, map.Center.Longitude, map.ZoomLevel, map.CredentialsProvider.ApplicationId);
        }

        /// <summary>
        /// The app's date picker page: the next week, offered by its data source.
        /// </summary>
        public class DeliveryDatePage : RangedBasedDatePickerPage
        {
            /// <summary>
            /// The line on 258 treats 27 December as the last date offered from this start and
            /// count.
            /// </summary>
            public DeliveryDatePage()
                : base(new DateTime(2026, 12, 21), 7)
            {
                // The DataSource walks a list copied here, so it holds Dates as they are at
                // construction.
                DataSource = new DeliveryDates(Dates.Select(d => d.DateTime).ToList());
                DataSource.SelectionChanged += OnDataSourceSelectionChanged;
            }

            public DeliveryDates DataSource { get; private set; }
        }

        public class DeliveryDates : DataSource
        {
            private readonly List<DateTime> _dates;

            public DeliveryDates(List<DateTime> dates)
            {
                _dates = dates;
            }

            protected override DateTime? GetRelativeTo(DateTime relativeDate, int delta)
            {
                // IndexOf compares whole DateTime values, time of day included, and returns -1 for
                // an absent date, so a delta of +1 then gives index 0, the first date. With seven
                // dates, 27 December is at index 6, and +1 gives 7, which equals Count and so
                // yields null. Likewise 21 December with -1 gives -1 and yields null.
                var index = _dates.IndexOf(relativeDate) + delta;
                return index >= 0 && index < _dates.Count ? _dates[index] : (DateTime?)null;
            }
        }

        private static void DatePickerPage()
        {
            Console.WriteLine("== Microsoft.Phone.Controls (date picker page)");
            var navigation = new NavigationService();
            // A plain page is shown first, so the picker has a page beneath it when it goes back
            // or closes.
            navigation.Navigate(new PhoneApplicationPage());
            var page = new DeliveryDatePage();
            navigation.Navigate(page);
            var first = new ExtendedDateTimeWrapper(new DateTime(2026, 12, 21));
            var last = new ExtendedDateTimeWrapper(new DateTime(2026, 12, 27));
            // The two null results print as "nothing" through ??.
            Console.WriteLine("DataSource: after {0:d} comes {1:d}, before it {2}; after {3:d}: {4}", first.DateTime,
                              ((DateTimeWrapper)page.DataSource.GetNext(first)).DateTime, page.DataSource.GetPrevious(first) ?? "nothing",
                              last.DateTime, page.DataSource.GetNext(last) ?? "nothing");
            // Two steps from index 0 reach index 2, which is 23 December. Setting SelectedItem
            // raises SelectionChanged, which goes to the handler subscribed in the constructor.
            var chosen = (ExtendedDateTimeWrapper)page.DataSource.GetNext(page.DataSource.GetNext(first));
            page.DataSource.SelectedItem = chosen;
            Console.WriteLine("chose {0}: Value = {1:d}, now showing {2}", chosen.LongDate, page.Value, navigation.CurrentSource);

            page = new DeliveryDatePage { Value = new DateTime(2026, 12, 24) };
            navigation.Navigate(page);
            navigation.PressBackKey();
            Console.WriteLine("back key: Value = {0:d} (as the caller set it), now showing {1}", page.Value, navigation.CurrentSource);

            page = new DeliveryDatePage { Value = new DateTime(2026, 12, 26) };
            navigation.Navigate(page);
            navigation.LeaveApp();
            // The indexer throws KeyNotFoundException if leaving the app stored nothing under this
            // key.
            Console.WriteLine("left the app: State[DeliveryDatePage_State_Value] = {0:d}", page.State["DeliveryDatePage_State_Value"]);
            // Value is cleared so that any value printed after returning can only come from State.
            page.Value = null;
            navigation.ReturnToApp();
            Console.WriteLine("came back: Value restored = {0:d}, now showing {1}", page.Value, navigation.CurrentSource);
        }

        private static void MicrosoftPhoneNet()
        {
            Console.WriteLine("== Microsoft.Phone.Net");
            INetworkManager manager = new NetworkManager();
            Console.WriteLine("NetworkManager.IsNetworkConnected: " + manager.IsNetworkConnected);
            // The method group is passed, so Validate decides the argument and catches the
            // failure.
            Console.WriteLine("NetworkManager.ValidateNetworkState(): " + Validate(manager.ValidateNetworkState));
        }

        private static void Logging()
        {
            Console.WriteLine("== Telralix.Phone.Infrastructure.Logging (debug output shown on the console)");
            // Writes trace output to Console.Out. It is removed at the end of the method so it
            // does not stay registered for the sections after this one.
            var console = new TextWriterTraceListener(Console.Out);
            Trace.Listeners.Add(console);
            ILoggerFactory factory = new DefaultLoggerFactory();
            factory.Get("Uploader").Write(Level.Info, "Uploaded {0} photos in {1} s", 3, 1.5);
            // The exception is passed as the only argument after the message.
            factory.Get(typeof(Program)).Write(Level.Error, "Upload failed", new TimeoutException("no answer"));
            // The format refers to index 1 with only one argument; the output shows what the
            // logger does with that.
            factory.Get("Uploader").Write(Level.Warn, "{1}", "a format that does not fit its arguments");
            Trace.Listeners.Remove(console);
        }

        private static void Twitpic()
        {
            Console.WriteLine("== Telralix.Phone.Sharing");
            // The success form takes a user id, a media id and a media URL; the mini and thumb
            // images printed come from the response itself.
            var uploaded = new TwitpicResponse(1234, "a1b2c3", "http://twitpic.com/a1b2c3");
            Console.WriteLine("TwitpicResponse success: {0}, user {1}, media {2}, mini {3}, thumb {4}",
                              uploaded.IsSuccess, uploaded.UserId, uploaded.MediaUrl, uploaded.MiniImage, uploaded.ThumbImage);
            foreach (var code in new[] { 1001, 1002, 1003, 1004 })
            {
                var failed = new TwitpicResponse(code, "error " + code);
                Console.WriteLine("TwitpicResponse error {0}: {1}, {2}", code, failed.ErrorCode, failed.ErrorMessage);
            }
            // The form with only a message covers failures that carry no Twitpic error code.
            var unexpected = new TwitpicResponse("connection reset");
            Console.WriteLine("TwitpicResponse unexpected: {0}, {1}", unexpected.ErrorCode, unexpected.ErrorMessage);
        }

        private static void TelralixNet()
        {
            Console.WriteLine("== Telralix.Net");
            // The same input is decoded with and without the flag, so the two results can be
            // compared side by side.
            Console.WriteLine("XhtmlUtility.Decode: " + XhtmlUtility.Decode("&Omega; &euro; &eacute; &lt;b&gt;") + " | with special characters: " + XhtmlUtility.Decode("&Omega; &euro; &eacute; &lt;b&gt;", true));

            IValueConverter converter = new BooleanToOpacityConverter();
            Console.WriteLine("BooleanToOpacityConverter: true -> {0}, false -> {1}, 1 -> {2}, 0 -> {3}",
                              converter.Convert(true, typeof(double), null, CultureInfo.CurrentCulture),
                              converter.Convert(false, typeof(double), null, CultureInfo.CurrentCulture),
                              converter.ConvertBack(1, typeof(bool), null, CultureInfo.CurrentCulture),
                              converter.ConvertBack(0, typeof(bool), null, CultureInfo.CurrentCulture));

            ICache<string, string> cache = new InMemoryCache<string, string>();
            cache.TryPut("city", "Madrid");
            // A second put under "city" prints whether Lisbon replaced Madrid or was refused.
            cache.TryPut("city", "Lisbon");
            cache.TryPut("country", "Portugal");
            string city;
            cache.TryGet("city", out city);
            Console.WriteLine("InMemoryCache: city = {0}, contains country: {1}, all: {2}", city, cache.Contains("country"),
                              string.Join(", ", cache.GetAll().Select(p => p.Key + "=" + p.Value)));
            cache.Clear();
            Console.WriteLine("InMemoryCache after Clear: {0} items", cache.GetAll().Count());

            // de-DE uses a comma for decimals and a period for thousands, so its output differs
            // visibly from the invariant culture's.
            var german = new CultureInfo("de-DE");
            Console.WriteLine("DataFormattingExtensions (de-DE): {0} | {1} | {2} | {3} | {4} | {5} | {6} | {7}",
                              new DateTime(2011, 6, 30, 18, 45, 0).ToCultureAwareGeneralDateTime(german),
                              0.256.ToCultureAwareIntegerPercentage(german), 0.256.ToCultureAwarePercentage(german),
                              1234567L.ToCultureAwareIntegerString(german), 1234.567.ToCultureAwareRealString(german),
                              1234.567.ToCultureAwareSignedRealString(german), (-42L).ToCultureAwareSignedIntegerString(german),
                              0.256.ToCultureAwareSignedSimplePercentageString(german));

            var square = new AsyncOperation<int, int>(x => x * x);
            // By the Begin/End convention, End waits for the operation begun with no callback or
            // state, and returns 144.
            Console.WriteLine("AsyncOperation: 12 * 12 = " + square.End(square.Begin(12, null, null)));

            using (var server = new LocalHttpServer())
            {
                Console.WriteLine("HTTP server on " + server.BaseUri);
                // Wait blocks on Task.Result, so every path must call SetResult or SetException,
                // or the program hangs. The server answers "Hello from /plain".
                Console.WriteLine("DoGetRequest + DoRequest: " + Wait<string>(done => new Uri(server.BaseUri, "plain").DoGetRequest("request",
                    (request, webRequest) => webRequest.DoRequest(bytes => done.SetResult(Encoding.UTF8.GetString(bytes)), done.SetException),
                    (request, ex) => done.SetException(ex))));
                // The server sends this body chunked, without a Content-Length.
                Console.WriteLine("DoGetRequest + DoRequest, chunked: " + Wait<string>(done => new Uri(server.BaseUri, "chunked").DoGetRequest("request",
                    (request, webRequest) => webRequest.DoRequest(bytes => done.SetResult(Encoding.UTF8.GetString(bytes)), done.SetException),
                    (request, ex) => done.SetException(ex))));
                // The server echoes whatever WriteParameters wrote. LastPostedBody is read after
                // Wait returns, and the server sets it before it writes the response that Wait
                // waited for.
                Console.WriteLine("DoPostRequest + WriteParameters: " + Wait<string>(done => new Uri(server.BaseUri, "form").DoPostRequest("request",
                    (stream, request) => stream.WriteParameters(() => "user=ana&photo=42"),
                    (request, webRequest) => webRequest.DoRequest(bytes => done.SetResult(Encoding.UTF8.GetString(bytes)), done.SetException),
                    (request, ex) => done.SetException(ex))) + " (server received: " + server.LastPostedBody + ")");
                // Here the response is fetched with raw BeginGetResponse. The reader turns it into
                // text, and the failure path calls SetResult, so a failure prints a message
                // instead of throwing.
                Console.WriteLine("ProcessWebRequestResponse: " + Wait<string>(done => new Uri(server.BaseUri, "profile").DoGetRequest("request",
                    (request, webRequest) => webRequest.BeginGetResponse(asyncResult => webRequest.EndGetResponse(asyncResult).ProcessWebRequestResponse<string, string>(request,
                        (r, text) => done.SetResult("success with " + text.ToUpperInvariant()),
                        (r, text, ex) => done.SetResult("failure: " + ex.Message),
                        response => Encoding.UTF8.GetString(response.Read())), null),
                    (request, ex) => done.SetException(ex))));
            }

            // Runs after the server's using block has disposed it.
            INetworkStateManager networkState = new NetworkStateManager();
            Console.WriteLine("NetworkStateManager.IsNetworkConnected: " + networkState.IsNetworkConnected);
            Console.WriteLine("NetworkStateManager.ValidateNetworkState(): " + Validate(networkState.ValidateNetworkState));
        }

        /// <summary>
        /// Returns "valid" if the check does not throw, and otherwise the exception's type name, so
        /// subclasses print their own name. Any exception other than NetworkNotAvailableException
        /// propagates.
        /// </summary>
        private static string Validate(Action<bool> validateNetworkState)
        {
            try
            {
                validateNetworkState(true);
                return "valid";
            }
            catch (NetworkNotAvailableException ex)
            {
                return ex.GetType().Name;
            }
        }

        private static T Wait<T>(Action<TaskCompletionSource<T>> start)
        {
            var done = new TaskCompletionSource<T>();
            start(done);
            // An exception passed to SetException surfaces here wrapped in an AggregateException.
            return done.Task.Result;
        }
    }
}
