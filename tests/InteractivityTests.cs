/*
 * Tests the Enter-key triggers, the update-binding behaviors, the auto-scroll behavior and the
 * focus action on text and password boxes. Each test binds a control to an Account and attaches
 * the piece under test. It then drives text, keys or height and checks the source, the scroll
 * offset or the focused element. Two tests also check that nothing more happens after Detach.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Interactivity;
using Telralix.Phone.Interactivity;
using Xunit;

namespace Tests
{
    public class InteractivityTests
    {
        /// <summary>
        /// When the source is updated, the binding paths Name and Password are looked up on this
        /// class by reflection. So these must stay public properties with those names and setters.
        /// </summary>
        public class Account
        {
            public string Name { get; set; }

            public string Password { get; set; }
        }

        /// <summary>
        /// Notes what the source holds when it runs.
        /// </summary>
        private sealed class NoteAction : TriggerAction<FrameworkElement>
        {
            private readonly Account _account;

            public NoteAction(Account account)
            {
                _account = account;
            }

            public string Noted { get; private set; }

            /// <summary>
            /// Reads the account only when invoked, so Noted shows whether the source was updated
            /// before the actions ran. A null part shows as empty, so with only Name bound the
            /// result is "ana/".
            /// </summary>
            protected override void Invoke(object parameter)
            {
                Noted = _account.Name + "/" + _account.Password;
            }
        }

        [Fact]
        public void EnterInATextBoxUpdatesTheSourceThenRunsTheActions()
        {
            var account = new Account();
            var textBox = new TextBox();
            textBox.SetBinding(TextBox.TextProperty, new Binding("Name") { Source = account });
            var action = new NoteAction(account);
            var trigger = new TextBoxEnterKeyDownUpdateSourceTrigger();
            trigger.Actions.Add(action);
            trigger.Attach(textBox);

            // Neither a text change nor a key other than Enter may push the text to the source.
            textBox.Text = "ana";
            textBox.PressKey(Key.A);
            Assert.Null(account.Name);
            Assert.Null(action.Noted);

            textBox.PressKey(Key.Enter);
            Assert.Equal("ana", account.Name);
            Assert.Equal("ana/", action.Noted);
        }

        [Fact]
        public void EnterInAPasswordBoxUpdatesTheSourceThenRunsTheActionsUntilDetached()
        {
            var account = new Account();
            var passwordBox = new PasswordBox();
            passwordBox.SetBinding(PasswordBox.PasswordProperty, new Binding("Password") { Source = account });
            var action = new NoteAction(account);
            var trigger = new PasswordBoxEnterKeyDownUpdateSourceTrigger();
            trigger.Actions.Add(action);
            trigger.Attach(passwordBox);

            passwordBox.Password = "secret";
            passwordBox.PressKey(Key.Enter);
            Assert.Equal("/secret", action.Noted);

            // After Detach, Enter must no longer push the new password, so the source keeps the
            // earlier one.
            trigger.Detach();
            passwordBox.Password = "other";
            passwordBox.PressKey(Key.Enter);
            Assert.Equal("secret", account.Password);
        }

        [Fact]
        public void UpdateBindingBehaviorsPushEachChangeUntilDetached()
        {
            var account = new Account();
            var textBox = new TextBox();
            var passwordBox = new PasswordBox();
            textBox.SetBinding(TextBox.TextProperty, new Binding("Name") { Source = account });
            passwordBox.SetBinding(PasswordBox.PasswordProperty, new Binding("Password") { Source = account });
            var textBehavior = new TextBoxUpdateBindingBehavior();
            var passwordBehavior = new PasswordBoxUpdateBindingBehavior();
            textBehavior.Attach(textBox);
            passwordBehavior.Attach(passwordBox);

            textBox.Text = "a";
            passwordBox.Password = "p";
            Assert.Equal("a", account.Name);
            Assert.Equal("p", account.Password);

            // Detached behaviors must stop pushing, so later edits leave the first values in the
            // source.
            textBehavior.Detach();
            passwordBehavior.Detach();
            textBox.Text = "ab";
            passwordBox.Password = "pq";
            Assert.Equal("a", account.Name);
            Assert.Equal("p", account.Password);
        }

        [Fact]
        public void AGrowingTextBoxScrollsTheScrollViewerAboveIt()
        {
            var textBox = new TextBox();
            // A ContentControl sits between the viewer and the box, so the behavior must find the
            // viewer further up the parent chain.
            var viewer = new ScrollViewer { Content = new ContentControl { Content = textBox } };
            new AutoScrollTextBoxBehavior().Attach(textBox);

            textBox.Height = 120;
            Assert.Equal(120, viewer.VerticalOffset);
            // Once the viewer is scrolled past the box's new height, growing to 200 must leave the
            // offset at 500.
            viewer.ScrollToVerticalOffset(500);
            textBox.Height = 200;
            Assert.Equal(500, viewer.VerticalOffset);

            // A box with no ScrollViewer above it must still grow without throwing.
            var alone = new TextBox();
            new AutoScrollTextBoxBehavior().Attach(alone);
            alone.Height = 50;
        }

        [Fact]
        public void EnterInAnUnboundTextBoxStillFocusesTheActionsControl()
        {
            // With no binding, Enter must still run the actions; the focus action focuses its own
            // control, which the static focused element then shows.
            var textBox = new TextBox();
            var trigger = new TextBoxEnterKeyDownUpdateSourceTrigger();
            trigger.Actions.Add(new ControlSetFocusAction());
            trigger.Attach(textBox);

            textBox.PressKey(Key.Enter);

            Assert.Same(textBox, FocusManager.GetFocusedElement());
        }
    }
}
