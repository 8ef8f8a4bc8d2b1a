// Stand-in for Windows Phone's PhoneApplicationPage (Microsoft.Phone.Controls): a page with its navigation
// service, its State, and the members the phone calls when it is shown, left, or its back key is pressed.
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Navigation;

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationPage
    {
        private readonly Dictionary<string, object> _state = new Dictionary<string, object>();

        public NavigationService NavigationService { get; internal set; }

        public IDictionary<string, object> State
        {
            get { return _state; }
        }

        protected internal virtual void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        protected internal virtual void OnNavigatedFrom(NavigationEventArgs e)
        {
        }

        protected internal virtual void OnBackKeyPress(CancelEventArgs e)
        {
        }
    }
}
