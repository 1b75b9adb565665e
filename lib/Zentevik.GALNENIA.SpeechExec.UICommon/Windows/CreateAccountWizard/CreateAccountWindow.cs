/*
 * Builds the wizard's window in code as a fixed-width stack that sizes its height to the content.
 * It holds error text, an e-mail box, a password box and two buttons, all bound by path to a
 * DataContext expected to be a CreateAccountVM. Email is written back on every keystroke, not only
 * when the box loses focus.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using SpExec.Core.UI.Wpf.Windows;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.Windows.CreateAccountWizard
{
    /// <summary>The account wizard's window (WPF) over a <see cref="CreateAccountVM"/>: e-mail, password, create and cancel.</summary>
    public class CreateAccountWindow : WndBase
    {
        public CreateAccountWindow()
        {
            Width = 380;
            SizeToContent = SizeToContent.Height;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            var panel = new StackPanel { Margin = new Thickness(16) };
            var error = new TextBlock { TextWrapping = TextWrapping.Wrap };
            // Updates whenever the view model raises its ErrorMessage change, so a refusal shows
            // without reopening the window.
            error.SetBinding(TextBlock.TextProperty, nameof(CreateAccountVM.ErrorMessage));
            var email = new TextBox();
            email.SetBinding(TextBox.TextProperty, new Binding(nameof(CreateAccountVM.Email)) { UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            var password = new PasswordBox();
            // PasswordBox.Password is not a bindable property, so each change is copied into the
            // view model by hand. The cast throws if DataContext is not a CreateAccountVM.
            password.PasswordChanged += (s, e) => ((CreateAccountVM)DataContext).Password = password.Password;
            var create = new Button { Content = "Create account", Margin = new Thickness(0, 8, 0, 0) };
            create.SetBinding(Button.CommandProperty, nameof(CreateAccountVM.CreateCommand));
            var cancel = new Button { Content = "Cancel", Margin = new Thickness(0, 4, 0, 0) };
            cancel.SetBinding(Button.CommandProperty, nameof(CreateAccountVM.CancelCommand));
            foreach (UIElement element in new UIElement[] { error, new Label { Content = "E-mail" }, email, new Label { Content = "Password" }, password, create, cancel })
                panel.Children.Add(element);
            Content = panel;
        }
    }
}
