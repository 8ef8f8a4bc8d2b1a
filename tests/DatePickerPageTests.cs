/*
 * Tests a ranged date picker page as the app would use it. A subclass builds its data source from
 * the page's Dates, and Open puts the page above a plain page, so going back shows
 * /PhoneApplicationPage.xaml. The tests check these behaviours: picking a date sets Value and goes
 * back, and the back key goes back without touching Value. Leaving the app saves Value in State
 * and returning restores it. The data source finds neighbours and raises selection events, and
 * LongDate follows the current culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Controls.Primitives;
using Xunit;

namespace Tests
{
    public class DatePickerPageTests
    {
        private static readonly DateTime Christmas = new DateTime(2026, 12, 25);

        /// <summary>
        /// The app's picker page: its data source offers the page's dates.
        /// </summary>
        private sealed class TripDatePage : RangedBasedDatePickerPage
        {
            public TripDatePage()
            {
                // Built in the body, after the base constructor has filled Dates; by default that
                // is fourteen days from today, as the first test checks. Hooking SelectionChanged
                // to the page's handler is what makes a selection set Value and navigate back.
                DataSource = new TripDates(Dates);
                DataSource.SelectionChanged += OnDataSourceSelectionChanged;
            }

            public TripDatePage(DateTime startDate, int daysCount)
                : base(startDate, daysCount)
            {
                DataSource = new TripDates(Dates);
                DataSource.SelectionChanged += OnDataSourceSelectionChanged;
            }

            public DataSource DataSource { get; private set; }
        }

        private sealed class TripDates : DataSource
        {
            private readonly List<DateTime> _dates;

            public TripDates(IEnumerable<ExtendedDateTimeWrapper> dates)
            {
                _dates = dates.Select(d => d.DateTime).ToList();
            }

            public int Count
            {
                get { return _dates.Count; }
            }

            /// <summary>
            /// Finds the date in the list and steps by delta, giving null off either end. With
            /// dates [d0, d1], d0 and +1 gives index 1, which is d1. d0 and -1 gives -1, which is
            /// null. d1 and +1 gives 2, also null. A date not in the list has index -1, so +1 gives
            /// the first date.
            /// </summary>
            protected override DateTime? GetRelativeTo(DateTime relativeDate, int delta)
            {
                var index = _dates.IndexOf(relativeDate) + delta;
                return index >= 0 && index < _dates.Count ? _dates[index] : (DateTime?)null;
            }
        }

        /// <summary>
        /// Navigating to the plain page first leaves one entry on the back stack, so the picker
        /// page can go back to it.
        /// </summary>
        private static NavigationService Open(RangedBasedDatePickerPage page)
        {
            var navigation = new NavigationService();
            navigation.Navigate(new PhoneApplicationPage());
            navigation.Navigate(page);
            return navigation;
        }

        [Fact]
        public void ChoosingAnOfferedDateSetsValueAndGoesBack()
        {
            var defaultPage = new TripDatePage();
            Assert.Equal(14, ((TripDates)defaultPage.DataSource).Count);
            Assert.Equal(DateTime.Today.AddDays(1), ((DateTimeWrapper)defaultPage.DataSource.GetNext(new ExtendedDateTimeWrapper(DateTime.Today))).DateTime);

            var page = new TripDatePage(Christmas, 3);
            var navigation = Open(page);
            // GetNext of the first day offers the second, and selecting it is expected to set
            // Value to that date and go back.
            page.DataSource.SelectedItem = page.DataSource.GetNext(new ExtendedDateTimeWrapper(Christmas));

            Assert.Equal(Christmas.AddDays(1), page.Value);
            Assert.Equal("/PhoneApplicationPage.xaml", navigation.CurrentSource.ToString());
        }

        [Fact]
        public void BackKeyGoesBackKeepingTheCallersValue()
        {
            var page = new TripDatePage(Christmas, 3) { Value = Christmas };
            var navigation = Open(page);

            navigation.PressBackKey();

            Assert.Equal(Christmas, page.Value);
            Assert.Equal("/PhoneApplicationPage.xaml", navigation.CurrentSource.ToString());
        }

        [Fact]
        public void LeavingTheAppKeepsValueInStateAndComingBackRestoresItAndGoesBack()
        {
            var page = new TripDatePage(Christmas, 3) { Value = Christmas };
            var navigation = Open(page);

            navigation.LeaveApp();
            Assert.Equal(Christmas, page.State["TripDatePage_State_Value"]);
            // Cleared so that, on return, the restored Value can only come from State.
            page.Value = null;
            navigation.ReturnToApp();

            Assert.Equal(Christmas, page.Value);
            Assert.Equal("/PhoneApplicationPage.xaml", navigation.CurrentSource.ToString());
        }

        [Fact]
        public void DataSourceWrapsNeighboursAndRaisesSelectionChangedOncePerDate()
        {
            var dates = new TripDates(new[] { Christmas, Christmas.AddDays(1) }.Select(d => new ExtendedDateTimeWrapper(d)));
            var first = new ExtendedDateTimeWrapper(Christmas);
            var changes = new List<SelectionChangedEventArgs>();
            dates.SelectionChanged += (sender, e) => changes.Add(e);

            Assert.Equal(Christmas.AddDays(1), ((ExtendedDateTimeWrapper)dates.GetNext(first)).DateTime);
            Assert.Null(dates.GetPrevious(first));
            Assert.Null(dates.GetNext(dates.GetNext(first)));

            // Selecting a new wrapper of the same date raises nothing. So only two events follow,
            // and the second reports the first wrapper instance as removed.
            dates.SelectedItem = first;
            dates.SelectedItem = new ExtendedDateTimeWrapper(Christmas);
            var second = dates.GetNext(first);
            dates.SelectedItem = second;

            Assert.Equal(2, changes.Count);
            Assert.Null(changes[0].RemovedItems[0]);
            Assert.Same(first, changes[0].AddedItems[0]);
            Assert.Same(first, changes[1].RemovedItems[0]);
            Assert.Same(second, changes[1].AddedItems[0]);
        }

        [Fact]
        public void LongDateIsTheLongDateOfTheCurrentCulture()
        {
            var culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.Equal("Freitag, 25. Dezember 2026", new ExtendedDateTimeWrapper(Christmas).LongDate);
            }
            finally
            {
                // Restored in finally, so a failing assertion still leaves this thread's culture
                // as it was for other tests.
                CultureInfo.CurrentCulture = culture;
            }
        }
    }
}
