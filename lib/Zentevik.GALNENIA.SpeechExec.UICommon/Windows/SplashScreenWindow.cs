/*
 * Shows the splash view model as a borderless, fixed, centred window of six wrapped text lines.
 * Each line binds one property path and has its own font size. The view model is set as
 * DataContext before the lines are built. The lines for its three notifying properties update as
 * start-up goes on, and values that are not strings show as their text form.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Zentevik.GALNENIA.SpeechExec.UICommon.ViewModel;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.Windows
{
    /// <summary>The start-up splash screen (WPF): product and version, role, licence type, copyright and the current start-up step.</summary>
    public class SplashScreenWindow : Window
    {
        public SplashScreenWindow(SplashScreenVM viewModel)
        {
            DataContext = viewModel;
            Width = 480;
            Height = 260;
            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            ShowInTaskbar = false;
            var panel = new StackPanel { Margin = new Thickness(24) };
            panel.Children.Add(line(nameof(SplashScreenVM.ProductNameAndVersion), 20));
            panel.Children.Add(line(nameof(SplashScreenVM.Role), 12));
            panel.Children.Add(line(nameof(SplashScreenVM.LicenseType), 12));
            panel.Children.Add(line(nameof(SplashScreenVM.EnterpriseLicenseInfo), 12));
            panel.Children.Add(line(nameof(SplashScreenVM.StartupProgressText), 12));
            panel.Children.Add(line(nameof(SplashScreenVM.CopyrightText), 10));
            Content = panel;
        }

        /// <summary>
        /// Builds one line bound by path to the DataContext; the margin spaces the lines four units
        /// apart on each side.
        /// </summary>
        private static TextBlock line(string property, double fontSize)
        {
            var text = new TextBlock { FontSize = fontSize, Margin = new Thickness(0, 4, 0, 4), TextWrapping = TextWrapping.Wrap };
            text.SetBinding(TextBlock.TextProperty, new Binding(property));
            return text;
        }
    }
}
