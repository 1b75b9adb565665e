using System;
using SpExec.Core.UI.Wpf.Mvvm.Foundation;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.Windows.SpeechLiveExpirationPopup
{
    /// <summary>The subscription-expiry notice: its kind, title, text and date; the button chosen is kept in <see cref="Result"/>.</summary>
    public class SpeechLiveExpirationVM
    {
        public SpeechLiveExpirationVM(SpeechLiveExpirationType expirationType, string title, string text, string expirationDate)
        {
            ExpirationType = expirationType;
            Title = title;
            Text = text;
            ExpirationDate = expirationDate;
            ChooseCommand = new RelayCommand<SpeechLiveExpirationResult>(result =>
            {
                Result = result;
                Close?.Invoke();
            });
        }

        public SpeechLiveExpirationType ExpirationType { get; }

        public string Title { get; }

        public string Text { get; }

        public string ExpirationDate { get; }

        /// <summary>Do-not-show-again is offered for a warning only.</summary>
        public bool CanHideWarnings
        {
            get { return ExpirationType == SpeechLiveExpirationType.Warning; }
        }

        /// <summary>OK until another button is chosen (closing the window is OK too).</summary>
        public SpeechLiveExpirationResult Result { get; private set; }

        /// <summary>Set by the window: closes it.</summary>
        public Action Close { get; set; }

        public RelayCommand<SpeechLiveExpirationResult> ChooseCommand { get; }
    }
}
