// Stand-in for the phone's page navigation (System.Windows.Navigation): a back stack of pages, each told when
// it is shown and left, with its own Uri (/PageType.xaml); and the phone's part: the hardware back key,
// leaving the app for app://external/ and coming back to it.
using System.Collections.Generic;
using System.ComponentModel;
using Microsoft.Phone.Controls;

namespace System.Windows.Navigation
{
    public class NavigationEventArgs : EventArgs
    {
        internal NavigationEventArgs(Uri uri)
        {
            Uri = uri;
        }

        public Uri Uri { get; private set; }
    }

    public sealed class NavigationService
    {
        private readonly Stack<PhoneApplicationPage> _backStack = new Stack<PhoneApplicationPage>();
        private PhoneApplicationPage _current;

        public bool CanGoBack
        {
            get { return _backStack.Count > 0; }
        }

        public Uri CurrentSource
        {
            get { return _current == null ? null : UriOf(_current); }
        }

        public bool Navigate(PhoneApplicationPage page)
        {
            if (_current != null)
            {
                _current.OnNavigatedFrom(new NavigationEventArgs(UriOf(page)));
                _backStack.Push(_current);
            }
            Show(page);
            return true;
        }

        public void GoBack()
        {
            var previous = _backStack.Pop();
            _current.OnNavigatedFrom(new NavigationEventArgs(UriOf(previous)));
            Show(previous);
        }

        /// <summary>
        /// The phone's back key: the page is told, then goes back unless it cancelled.
        /// </summary>
        public void PressBackKey()
        {
            var e = new CancelEventArgs();
            _current.OnBackKeyPress(e);
            if (!e.Cancel && CanGoBack) GoBack();
        }

        /// <summary>
        /// The phone's start key: the app is left for app://external/.
        /// </summary>
        public void LeaveApp()
        {
            _current.OnNavigatedFrom(new NavigationEventArgs(new Uri("app://external/")));
        }

        /// <summary>
        /// Coming back to the app: its page is shown again.
        /// </summary>
        public void ReturnToApp()
        {
            Show(_current);
        }

        private void Show(PhoneApplicationPage page)
        {
            _current = page;
            page.NavigationService = this;
            page.OnNavigatedTo(new NavigationEventArgs(UriOf(page)));
        }

        private static Uri UriOf(PhoneApplicationPage page)
        {
            return new Uri("/" + page.GetType().Name + ".xaml", UriKind.Relative);
        }
    }
}
