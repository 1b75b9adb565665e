/*
 * Builds the teaser's WPF dialog in code. It has four buttons, each passing its own TeaserResult
 * as the command parameter, and their Command binds by name to ChooseCommand of the window's
 * DataContext. Until a TeaserViewModel is the DataContext, the bindings find no command and the
 * buttons do nothing. The DoNotShowAgain button's visibility follows DisplayDoNotShowAgain.
 * ShowDialog(IntPtr) lets a non-WPF window own the dialog.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Interop;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.Windows.Teaser
{
    /// <summary>The teaser (WPF): a button per choice of its <see cref="TeaserViewModel"/>; closing it without a choice leaves Neither.</summary>
    public class TeaserWindow : Window
    {
        public TeaserWindow()
        {
            Width = 420;
            SizeToContent = SizeToContent.Height;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            var panel = new StackPanel { Margin = new Thickness(16) };
            foreach (TeaserResult result in new[] { TeaserResult.CreateSpeechLive, TeaserResult.TryNow, TeaserResult.BuyNow, TeaserResult.DoNotShowAgain })
            {
                var button = new Button { Content = result.ToString(), Margin = new Thickness(0, 4, 0, 4), CommandParameter = result };
                button.SetBinding(Button.CommandProperty, new Binding(nameof(TeaserViewModel.ChooseCommand)));
                if (result == TeaserResult.DoNotShowAgain)
                    button.SetBinding(VisibilityProperty, new Binding(nameof(TeaserViewModel.DisplayDoNotShowAgain)) { Converter = new BooleanToVisibilityConverter() });
                panel.Children.Add(button);
            }
            Content = panel;
        }

        /// <summary>The window's handle, as owner of the windows it opens.</summary>
        public IntPtr Handle
        {
            get { return new WindowInteropHelper(this).Handle; }
        }

        public bool? ShowDialog(IntPtr owner)
        {
            // The owner is set by handle before ShowDialog, so CenterOwner places the dialog over
            // that window.
            new WindowInteropHelper(this).Owner = owner;
            return ShowDialog();
        }
    }
}
