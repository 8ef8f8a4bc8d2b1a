/*
 * Pushes a TextBox's text or a PasswordBox's password to its bound source on every change, so the
 * source sees each keystroke at once. Both behaviors subscribe when attached, unsubscribe when
 * detaching, and do nothing if the property has no binding.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Interactivity;

// ReSharper disable CheckNamespace

namespace Telralix.Phone.Interactivity
{
    public class TextBoxUpdateBindingBehavior:Behavior<TextBox>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.TextChanged += OnTextChanged;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.TextChanged -= OnTextChanged;
        }

        private void OnTextChanged(object sender, RoutedEventArgs e)
        {
            // AssociatedObject is null while the behavior is detached, so such a call is ignored.
            if (AssociatedObject == null) return;

            // GetBindingExpression returns null when Text has no binding, which the next check
            // skips.
            BindingExpression be = AssociatedObject.GetBindingExpression(TextBox.TextProperty);

            if (be != null)
            {
                be.UpdateSource();
            }

        }
    }

    /// <summary>
    /// Same pattern as the text behavior, driven by PasswordChanged and bound to PasswordProperty.
    /// </summary>
    public class PasswordBoxUpdateBindingBehavior : Behavior<PasswordBox>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.PasswordChanged += OnPasswordChanged;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.PasswordChanged -= OnPasswordChanged;
        }

        private void OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            if (AssociatedObject == null) return;

            // Null when Password has no binding, in which case nothing is pushed.
            BindingExpression be = AssociatedObject.GetBindingExpression(PasswordBox.PasswordProperty);

            if (be != null)
            {
                be.UpdateSource();
            }
           
        }
    }
}
