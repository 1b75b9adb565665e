/*
 * Each IProgressHandler call writes one property with a private setter, and every setter raises a
 * change notification by name so the bound window updates. The two finishing calls share end(),
 * which hides the progress bar, clears the indeterminate state, shows the result text and shows
 * the Close button. After that, success sets IsFinishedSuccessfully and failure shows Retry. No
 * code here sets these end flags back to false, so they stay set for the life of the instance.
 */
using System.ComponentModel;
using SpExec.Core.UI.Wpf.Mvvm.Foundation;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Interfaces;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.ViewModels
{
    /// <summary>
    /// The progress window of an activation or revocation that runs in the background: the licence controller reports
    /// its steps and its end (success, or the failure with the licence server's message) through <see cref="IProgressHandler"/>.
    /// The window can be closed, or the step retried, only once the work has ended.
    /// </summary>
    public class ProgressVM : ObservableObject, IProgressHandler
    {
        private string _progressText;
        private int _progressValue;
        private bool _isIndeterminate;
        private bool _isProgressVisible;
        private string _resultText;
        private string _advancedTitle;
        private bool _isAdvancedUI;
        private bool _isFinishedSuccessfully;
        private bool _isCloseVisible;
        private bool _isRetryVisible;

        /// <summary>
        /// Plain auto-properties with no change notification, so they must be set before the window
        /// binds for it to see them.
        /// </summary>
        public bool IsActivationDuringStartup { get; set; }

        public bool IsCommonDemoKey { get; set; }

        /// <summary>
        /// The setters are private, so these values change only through the IProgressHandler
        /// methods below.
        /// </summary>
        public string ProgressText { get { return _progressText; } private set { _progressText = value; changed(nameof(ProgressText)); } }

        public int ProgressValue { get { return _progressValue; } private set { _progressValue = value; changed(nameof(ProgressValue)); } }

        public bool IsIndeterminate { get { return _isIndeterminate; } private set { _isIndeterminate = value; changed(nameof(IsIndeterminate)); } }

        public bool IsProgressVisible { get { return _isProgressVisible; } private set { _isProgressVisible = value; changed(nameof(IsProgressVisible)); } }

        public string ResultText { get { return _resultText; } private set { _resultText = value; changed(nameof(ResultText)); } }

        public string AdvancedTitle { get { return _advancedTitle; } private set { _advancedTitle = value; changed(nameof(AdvancedTitle)); } }

        public bool IsAdvancedUI { get { return _isAdvancedUI; } private set { _isAdvancedUI = value; changed(nameof(IsAdvancedUI)); } }

        public bool IsFinishedSuccessfully { get { return _isFinishedSuccessfully; } private set { _isFinishedSuccessfully = value; changed(nameof(IsFinishedSuccessfully)); } }

        public bool IsCloseVisible { get { return _isCloseVisible; } private set { _isCloseVisible = value; changed(nameof(IsCloseVisible)); } }

        public bool IsRetryVisible { get { return _isRetryVisible; } private set { _isRetryVisible = value; changed(nameof(IsRetryVisible)); } }

        public void SetProgressText(string text) { ProgressText = text; }

        public void SetProgressValue(int value) { ProgressValue = value; }

        public void SetProgressIndeterminateState(bool isIndeterminate) { IsIndeterminate = isIndeterminate; }

        public void SetProgressVisibility(bool isVisibility) { IsProgressVisible = isVisibility; }

        public void SetProgressAdvancedTitle(string text) { AdvancedTitle = text; }

        public void SetAdvancedUI(bool mode) { IsAdvancedUI = mode; }

        public void SetProgressFinishedSuccessfully(string text)
        {
            // end() runs first, so the result text and the Close button are already set when
            // IsFinishedSuccessfully turns true.
            end(text);
            IsFinishedSuccessfully = true;
        }

        public void SetProgressFailed(string text)
        {
            end(text);
            // Close shows on both outcomes, but Retry shows only on failure.
            IsRetryVisible = true;
        }

        private void end(string text)
        {
            // Clearing IsIndeterminate here stops a looping bar even if the controller never reset
            // it before finishing.
            IsProgressVisible = false;
            IsIndeterminate = false;
            ResultText = text;
            IsCloseVisible = true;
        }

        private void changed(string propertyName)
        {
            // nameof at each call site keeps these strings in step with the property names when a
            // property is renamed.
            RaisePropertyChanged(new PropertyChangedEventArgs(propertyName));
        }
    }
}
