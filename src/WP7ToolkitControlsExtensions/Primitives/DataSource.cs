/*
 * Supplies dates to a looping selector, wrapping each one in an ExtendedDateTimeWrapper.
 * Subclasses implement GetRelativeTo, which GetNext and GetPrevious call with a delta of 1 or -1;
 * a null result means there is no neighbour in that direction. The SelectedItem setter stores the
 * new wrapper and raises SelectionChanged with the old and new items.
 */
using System;
using System.Windows.Controls;

namespace Microsoft.Phone.Controls.Primitives
{
    public abstract class DataSource : ILoopingSelectorDataSource
    {
        private ExtendedDateTimeWrapper _selectedItem;
        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        public object GetNext(object relativeTo)
        {
            // The cast assumes relativeTo is an ExtendedDateTimeWrapper; the DateTime it holds is
            // passed to the subclass.
            var item = this.GetRelativeTo(((ExtendedDateTimeWrapper)relativeTo).DateTime, 1);
            return item == null ? null : new ExtendedDateTimeWrapper((DateTime) item);
        }

        /// <summary>
        /// Returns the date delta steps away from relativeDate, or null when there is none.
        /// </summary>
        protected abstract DateTime? GetRelativeTo(DateTime relativeDate, int delta);

        public object GetPrevious(object relativeTo)
        {
            var item = this.GetRelativeTo(((ExtendedDateTimeWrapper)relativeTo).DateTime, -1);
            return item == null ? null : new ExtendedDateTimeWrapper((DateTime)item);
        }

        /// <summary>
        /// Gets or sets the selected item.
        /// </summary>
        public object SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                if (value == _selectedItem) return;
                var valueWrapper = (ExtendedDateTimeWrapper) value;
                // Two different wrappers holding the same DateTime count as no change, so no event
                // is raised; a null on either side is treated as a change.
                if (valueWrapper != null && _selectedItem != null)
                    if (valueWrapper.DateTime == _selectedItem.DateTime) return;
                var oldValue = _selectedItem;
                _selectedItem = valueWrapper;

                // Generate SelectionChanged event
                EventHandler<SelectionChangedEventArgs> handler = this.SelectionChanged;
                if (handler != null)
                    handler(this, new SelectionChangedEventArgs(new object[] { oldValue }, new object[] { _selectedItem }));
            }
        }

    }
}
