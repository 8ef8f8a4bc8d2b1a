// Stand-in for Silverlight's keyboard input (the phone platform): keys, key events and the focused element.
namespace System.Windows.Input
{
    public enum Key
    {
        None,
        Enter,
        A
    }

    public class KeyEventArgs : RoutedEventArgs
    {
        internal KeyEventArgs(Key key)
        {
            Key = key;
        }

        public Key Key { get; private set; }
    }

    public static class FocusManager
    {
        internal static object FocusedElement;

        public static object GetFocusedElement()
        {
            return FocusedElement;
        }
    }
}
