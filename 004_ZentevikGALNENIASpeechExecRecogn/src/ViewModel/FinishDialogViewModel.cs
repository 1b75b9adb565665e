/*
 * Holds the state of a dialog that offers a fixed set of export choices for a finished recognition
 * dictation, along with a path and a do-not-show-again flag. The constructor fills the option list
 * with four entries, each pairing a localized resource string with an SRFinishExportMode value,
 * and preselects the first. Only changes to the selected option are announced through
 * OnPropertyChanged; the other properties are plain storage.
 */
using Zentevik.GALNENIA.SpeechExec.Core.UI.ViewModel;
using Zentevik.GALNENIA.SpeechExec.Recognition.Enums;
using System.ComponentModel;
using UICommonStrings = Zentevik.GALNENIA.SpeechExec.UICommon.Resources.UICommonStrings;

namespace Zentevik.GALNENIA.SpeechExec.Recognition.UI.ViewModel
{
    public sealed class FinishDialogViewModel : ViewModelBase
    {
        #region Constructor
        public FinishDialogViewModel()
            : base()
        {
            Trace.LogEnter(nameof(FinishDialogViewModel), nameof(FinishDialogViewModel));
            // Entry order matters: index 0 is the None entry, which the constructor selects as the
            // default below.
            _exportOptionList = new BindingList<ExportOption>
            {
                new ExportOption
                {
                    Name = UICommonStrings.SR_ONLINE_DICTATION_FINISH_OPTION_DoNotExport,
                    ID = SRFinishExportMode.None
                },
                new ExportOption
                {
                    Name = UICommonStrings.SR_ONLINE_DICTATION_FINISH_OPTION_ExportToClipboard,
                    ID = SRFinishExportMode.Clipboard
                },
                new ExportOption
                {
                    Name = UICommonStrings.SR_ONLINE_DICTATION_FINISH_OPTION_ExportToRtf,
                    ID = SRFinishExportMode.Rtf
                },
                new ExportOption
                {
                    Name = UICommonStrings.SR_ONLINE_DICTATION_FINISH_OPTION_ExportToDoc,
                    ID = SRFinishExportMode.Doc
                }
            };

            // Choosing index 0 makes a new dialog start on the do-not-export choice, so
            // SelectedExportOption is not null after construction.
            SelectedExportOption = _exportOptionList[0];
        }
        #endregion

        #region Public Members
        public bool DoNotShowAgain { get; set; }

        public BindingList<ExportOption> ExportOptionList
        {
            get
            {
                return _exportOptionList;
            }
        }

        public ExportOption SelectedExportOption
        {
            get
            {
                return _selectedExportOption;
            }
            set
            {
                _selectedExportOption = value;
                // The event is raised after the field is stored, so a listener reads the new
                // value. Assigning the same instance again still raises it.
                OnPropertyChanged(nameof(SelectedExportOption));
            }
        }

        public string ExportPath
        {
            get
            {
                return _exportPath;
            }
            set
            {
                _exportPath = value;
            }
        }

        private BindingList<ExportOption> _exportOptionList;
        private ExportOption _selectedExportOption;
        /// <summary>
        /// Starts as an empty string rather than null. The setter accepts any value, including
        /// null.
        /// </summary>
        private string _exportPath = string.Empty;
        #endregion
    }

    public sealed class ExportOption
    {
        public ExportOption()
            : base()
        {
            Trace.LogEnter(nameof(ExportOption), nameof(ExportOption));
        }

        public SRFinishExportMode ID { get; set; }
        public string Name { get; set; }

        /// <summary>
        /// Returning Name lets a list control display the localized label when it renders the item
        /// itself.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
