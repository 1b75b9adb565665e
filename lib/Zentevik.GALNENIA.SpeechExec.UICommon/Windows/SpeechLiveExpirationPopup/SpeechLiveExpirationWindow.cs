/*
 * Builds the expiry notice in code over a SpeechLiveExpirationVM set as DataContext. It binds the
 * title and shows two wrapped text lines, for Text and ExpirationDate. Three buttons all run
 * ChooseCommand with their own result as parameter. When a view model arrives as DataContext, the
 * window gives it its Close method, so choosing a button records the result and closes the window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using SpExec.Core.UI.Wpf.Windows;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.Windows.SpeechLiveExpirationPopup
{
    /// <summary>The subscription-expiry notice (WPF) over a <see cref="SpeechLiveExpirationVM"/>: text, date and a button per choice.</summary>
    public class SpeechLiveExpirationWindow : WndBase
    {
        public SpeechLiveExpirationWindow()
        {
            Width = 420;
            SizeToContent = SizeToContent.Height;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            SetBinding(TitleProperty, nameof(SpeechLiveExpirationVM.Title));
            DataContextChanged += (s, e) =>
            {
                var viewModel = e.NewValue as SpeechLiveExpirationVM;
                if (viewModel != null)
                    viewModel.Close = Close;
            };
            var panel = new StackPanel { Margin = new Thickness(16) };
            foreach (string path in new[] { nameof(SpeechLiveExpirationVM.Text), nameof(SpeechLiveExpirationVM.ExpirationDate) })
            {
                var text = new TextBlock { TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 0, 0, 8) };
                text.SetBinding(TextBlock.TextProperty, path);
                panel.Children.Add(text);
            }
            // Buttons appear top to bottom in this order, labelled with the enum names.
            foreach (SpeechLiveExpirationResult result in new[] { SpeechLiveExpirationResult.VisitWebSite, SpeechLiveExpirationResult.DoNotShowAgain, SpeechLiveExpirationResult.OK })
            {
                var button = new Button { Content = result.ToString(), Margin = new Thickness(0, 4, 0, 0), CommandParameter = result };
                button.SetBinding(Button.CommandProperty, nameof(SpeechLiveExpirationVM.ChooseCommand));
                if (result == SpeechLiveExpirationResult.DoNotShowAgain)
                    button.SetBinding(VisibilityProperty, new Binding(nameof(SpeechLiveExpirationVM.CanHideWarnings)) { Converter = new BooleanToVisibilityConverter() });
                panel.Children.Add(button);
            }
            Content = panel;
        }
    }
}
