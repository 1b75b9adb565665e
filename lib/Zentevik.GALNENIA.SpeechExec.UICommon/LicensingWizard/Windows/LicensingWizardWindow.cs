/*
 * Builds the wizard's window in code as one vertical panel. initialize adds the shared log-in
 * controls, and each constructor then appends its own buttons below them. The view model closes
 * the window through RequestClose, which sets DialogResult.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using SpExec.Core.UI.Wpf.Windows;
using Zentevik.GALNENIA.SpeechExec.Common.Enums;
using Zentevik.GALNENIA.SpeechExec.UICommon.LicensingWizard.ViewModels;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.LicensingWizard.Windows
{
    /// <summary>
    /// The licensing wizard's window (WPF): the log-in page, and for a new licence the product key, trial, account
    /// and proxy buttons. It closes with the result its view model hands to RequestClose.
    /// </summary>
    public class LicensingWizardWindow : WndBase
    {
        /// <summary>
        /// Controls appear top to bottom in the order they are added to this panel.
        /// </summary>
        private readonly StackPanel m_panel = new StackPanel { Margin = new Thickness(16) };

        public LicensingWizardWindow(LicensingWizardVM viewModel)
        {
            initialize(viewModel);
            // Only the new-licence view model is given a reference to the window.
            viewModel.Window = this;
            addTextBox("Product key", nameof(LicensingWizardVM.ProductKey));
            addButton("Activate", viewModel.ActivateCommand);
            addButton("Start trial", viewModel.TrialCommand);
            addButton("Create account", viewModel.CreateAccountCommand);
            addButton("Forgot password", viewModel.ResetPasswordCommand);
            addButton("Proxy settings", viewModel.ProxySettingsCommand);
            addButton("Cancel", viewModel.CancelCommand);
        }

        public LicensingWizardWindow(UpdateRegistrationVM viewModel)
        {
            initialize(viewModel);
            addButton("Cancel", viewModel.CancelCommand);
        }

        private void initialize(LicensingWizardVMBase viewModel)
        {
            Width = 420;
            SizeToContent = SizeToContent.Height;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // Set before the bindings below, because their string paths resolve against this view
            // model.
            DataContext = viewModel;
            // Setting DialogResult closes a window shown with ShowDialog. The result is true only
            // for a granted request and false from Cancel.
            viewModel.RequestClose = result => DialogResult = result;

            var error = new TextBlock { TextWrapping = TextWrapping.Wrap };
            // The text follows ErrorMessage, which raises PropertyChanged; a null message leaves
            // the block empty.
            error.SetBinding(TextBlock.TextProperty, nameof(LicensingWizardVMBase.ErrorMessage));
            m_panel.Children.Add(error);
            addTextBox("E-mail", "LoginPageVM.EmailAddress.Value");
            // PasswordBox.Password cannot be bound, so the box is filled once from the view model
            // and each change is copied back by hand.
            var password = new PasswordBox { Password = viewModel.LoginPageVM.Password.Value };
            password.PasswordChanged += (s, e) => viewModel.LoginPageVM.Password.Value = password.Password;
            m_panel.Children.Add(new Label { Content = "Password" });
            m_panel.Children.Add(password);
            // Only these two licence types can be picked; the selection writes back to
            // SelectedLicenseType.
            var licenseType = new ComboBox { ItemsSource = new[] { SpeechExecLicenseType.SpeechLive, SpeechExecLicenseType.SpeechProfile } };
            licenseType.SetBinding(Selector.SelectedItemProperty, "LoginPageVM.SelectedLicenseType");
            m_panel.Children.Add(licenseType);
            var autoLogin = new CheckBox { Content = "Log in automatically" };
            autoLogin.SetBinding(ToggleButton.IsCheckedProperty, "LoginPageVM.AutoLogin");
            m_panel.Children.Add(autoLogin);
            addButton("Log in", viewModel.LoginCommand);
            // The panel becomes the window's content here. Buttons that the constructors add
            // afterwards still appear, because they go into the same panel.
            Content = m_panel;
        }

        private void addTextBox(string label, string path)
        {
            var box = new TextBox();
            // With PropertyChanged, each keystroke reaches the view model at once, instead of only
            // when the box loses focus.
            box.SetBinding(TextBox.TextProperty, new Binding(path) { UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            m_panel.Children.Add(new Label { Content = label });
            m_panel.Children.Add(box);
        }

        private void addButton(string text, ICommand command)
        {
            m_panel.Children.Add(new Button { Content = text, Command = command, Margin = new Thickness(0, 4, 0, 0) });
        }
    }
}
