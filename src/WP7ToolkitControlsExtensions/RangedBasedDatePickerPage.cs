/*
 * Builds a date picker page that offers a fixed run of consecutive days, starting today by
 * default. When OnDataSourceSelectionChanged is attached to a data source's SelectionChanged
 * event, choosing a date stores it in Value and closes the page. The back key is also routed
 * through Close. When the app leaves to an external destination, Value is saved in the page State.
 * On return it is restored from State, and the page navigates back at once. Subclasses override
 * UpdateSelection to show Value and can override Close.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls.Primitives;

namespace Microsoft.Phone.Controls
{
    public class RangedBasedDatePickerPage : PhoneApplicationPage, IDateTimePickerPage
    {
        /// <summary>
        /// Number of days used when a constructor is given no count.
        /// </summary>
        private const int DefaultDaysCount = 14;

   

        /// <summary>
        /// Filled once in the constructor; for example, a start of 1 March with a count of 14 gives
        /// 1 to 14 March.
        /// </summary>
        private readonly List<ExtendedDateTimeWrapper> _dates = new List<ExtendedDateTimeWrapper>();

        private DateTime? _value;
        private ExtendedDateTimeWrapper _valueTmp;

        /// <summary>
        /// Initializes a new instance of the <see cref="RangedBasedDatePickerPage"/> class.
        /// </summary>
        protected RangedBasedDatePickerPage()
            : this(DateTime.Today, DefaultDaysCount)
        {
        }

        protected RangedBasedDatePickerPage(int daysCount)
            : this(DateTime.Today, daysCount)
        {
        }

        protected RangedBasedDatePickerPage(DateTime startDate)
            : this(startDate, DefaultDaysCount)
        {
        }

     /// <summary>
        /// Initializes a new instance of the <see cref="RangedBasedDatePickerPage"/> class.
        /// </summary>
        /// <param name="startDate">The first date offered.</param>
        /// <param name="daysCount">The number of days offered.</param>
        protected RangedBasedDatePickerPage(DateTime startDate, int daysCount)
        {
            // The key includes the runtime type name, so each subclass keeps its own state entry.
            StateKeyValue = GetType().Name + "_State_Value";
            // A count of zero or less leaves the list empty.
            for (int i = 0; i < daysCount; i++)
            {
                _dates.Add(new ExtendedDateTimeWrapper(startDate.AddDays(i)));
            }
        }

        protected string StateKeyValue { get; private set; }

        protected IEnumerable<ExtendedDateTimeWrapper> Dates
        {
            // Returns a copy, so callers cannot change the internal list.
            get { return _dates.ToArray(); }
        }

        protected virtual void UpdateSelection()
        {
        }

        protected virtual void Close()
        {
            this.NavigationService.GoBack();
        }

        /// <summary>
        /// Called when back key pressed
        /// </summary>
        /// <param name="e"></param>
        protected override void OnBackKeyPress(CancelEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }
            // Cancelling the default back navigation lets Close, which subclasses may override,
            // decide how the page leaves.
            e.Cancel = true;
            this.Close();
        }

        protected void OnDataSourceSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only the first added item is used; an event with no added items leaves the page
            // open.
            if (e != null && e.AddedItems.Count > 0)
            {
                _valueTmp = (ExtendedDateTimeWrapper)e.AddedItems[0];
                _value = _valueTmp.DateTime;
                Close();
            }            
        }

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }
            base.OnNavigatedFrom(e);
            // The value is saved only when the target URI is exactly this external address,
            // compared without regard to case.
            if ("app://external/".Equals(e.Uri.ToString(), StringComparison.OrdinalIgnoreCase))
            {
                //Persist control state
                this.State[this.StateKeyValue] = this.Value;

            }
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }
            base.OnNavigatedTo(e);
            // A saved entry means the page is being restored; the value is put back, then the page
            // leaves at once if there is a page to go back to.
            if (this.State.ContainsKey(this.StateKeyValue))
            {
                this.Value = this.State[this.StateKeyValue] as DateTime?;
                if (this.NavigationService.CanGoBack)
                {
                    this.NavigationService.GoBack();
                }
            }
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        public DateTime? Value
        {
            get { return _value; }
            set
            {
                _value = value;
                // When value is null, _value stays null but _valueTmp still wraps the current
                // time.
                _valueTmp = new ExtendedDateTimeWrapper(_value.GetValueOrDefault(DateTime.Now));

                // The base implementation does nothing.
                UpdateSelection();
            }
        }



    }
}
