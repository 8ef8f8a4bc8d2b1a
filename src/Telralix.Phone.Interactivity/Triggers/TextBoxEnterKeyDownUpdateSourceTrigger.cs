/*
 * Fires a trigger's actions when Enter is pressed on the associated element. The TextBox and
 * PasswordBox variants first push the bound text or password to its source, then invoke the
 * actions. Actions such as commands therefore read the value just typed rather than a stale one.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;

// ReSharper disable CheckNamespace

namespace Telralix.Phone.Interactivity
{
    public class EnterKeyDownUpdateSourceTrigger<T> : TriggerBase<T> where T : FrameworkElement
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.KeyDown += OnKeyDown;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.KeyDown -= OnKeyDown;
        }

        protected virtual void Trigger()
        {
            // Passes null as the parameter to each attached action.
            base.InvokeActions(null);
        }

        /// <summary>
        /// Every other key is ignored; only Enter fires the trigger.
        /// </summary>
        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                Trigger();
            }
        }
    }

    public class TextBoxEnterKeyDownUpdateSourceTrigger<T> : EnterKeyDownUpdateSourceTrigger<T>
        where T : TextBox
    {
        protected override void Trigger()
        {
            var be = AssociatedObject.GetBindingExpression(TextBox.TextProperty);

            if (be != null)
            {
                be.UpdateSource();
            }
            // The source update must come before the actions run, otherwise they would see the
            // value from before the edit.
            base.Trigger();
        }
    }

    /// <summary>
    /// Non-generic closed type, because XAML cannot name a generic type argument.
    /// </summary>
    public class TextBoxEnterKeyDownUpdateSourceTrigger:TextBoxEnterKeyDownUpdateSourceTrigger<TextBox>
    {
        
    }

    public class PasswordBoxEnterKeyDownUpdateSourceTrigger : EnterKeyDownUpdateSourceTrigger<PasswordBox>
    {
        protected override void Trigger()
        {
            var be = AssociatedObject.GetBindingExpression(PasswordBox.PasswordProperty);

            if (be != null)
            {
                be.UpdateSource();
            }
            // As with text, the password reaches the source before any action runs.
            base.Trigger();
        }
    }
}
