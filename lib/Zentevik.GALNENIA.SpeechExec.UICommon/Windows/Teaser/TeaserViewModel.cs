using System;
using SpExec.Core.UI.Wpf.Mvvm.Foundation;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.Windows.Teaser
{
    /// <summary>The teaser's choices; a choice is kept in <see cref="TeaserResult"/> and handed to <see cref="Close"/>.</summary>
    public class TeaserViewModel
    {
        public TeaserViewModel(TeaserType teaserType, bool displayDoNotShowAgain)
        {
            TeaserType = teaserType;
            DisplayDoNotShowAgain = displayDoNotShowAgain;
            ChooseCommand = new RelayCommand<TeaserResult>(choose);
        }

        public TeaserType TeaserType { get; }

        public bool DisplayDoNotShowAgain { get; }

        /// <summary>What the user chose; Neither until a choice is made.</summary>
        public TeaserResult TeaserResult { get; private set; }

        /// <summary>Called with the choice; the caller closes the window there.</summary>
        public Action<TeaserResult> Close { get; set; }

        public RelayCommand<TeaserResult> ChooseCommand { get; }

        private void choose(TeaserResult result)
        {
            TeaserResult = result;
            Close?.Invoke(result);
        }
    }
}
