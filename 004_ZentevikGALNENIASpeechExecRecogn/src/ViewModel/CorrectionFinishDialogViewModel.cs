/*
 * Holds the choices of the correction finish dialog: two adaptation flags, the export option list
 * with its current selection, an export path and a do-not-show-again flag. Only the adaptation
 * flags and the selection raise change notifications, so bindings refresh for those alone.
 */
using Zentevik.GALNENIA.SpeechExec.Core.UI.ViewModel;
using Zentevik.GALNENIA.SpeechExec.Recognition.UI.Resources;
using System.ComponentModel;
using System.Reflection;

namespace Zentevik.GALNENIA.SpeechExec.Recognition.UI.ViewModel
{
    /// <summary>
    /// ViewModel for the correction finish dialog
    /// </summary>
    public sealed class CorrectionFinishDialogViewModel: ViewModelBase
    {
        #region Fields

        private bool _acousticAdaptation;
        private bool _lexiconAdaptation;
        /// <summary>
        /// Starts empty, not null, until a caller sets a path.
        /// </summary>
        private string _exportPath = string.Empty;
        private BindingList<ExportOption> _exportOptionList;
        private ExportOption _selectedExportOption;

        #endregion

        /// <summary>
        /// Constructor for the CorrectionFinishDialogViewModel
        /// </summary>
        public CorrectionFinishDialogViewModel()
        {
            Trace.LogEnter(MethodBase.GetCurrentMethod());
            // List order is display order; each ID tells consumers which export mode was picked,
            // independent of the localized Name.
            _exportOptionList = new BindingList<ExportOption>() {
                new ExportOption() { Name = SRUIStrings.TEXT_DO_NOT_EXPORT, ID = Enums.SRFinishExportMode.NoExport },
                new ExportOption() { Name = SRUIStrings.TEXT_PUT_DOCUMENT_CONTENT_TO_THE_CLIPBOARD, ID = Enums.SRFinishExportMode.ClipBoard },
                new ExportOption() { Name = SRUIStrings.TEXT_SAVE_AS_AN_RTF_FILE, ID = Enums.SRFinishExportMode.RtfFile },
                new ExportOption() { Name = SRUIStrings.TEXT_SAVE_AS_A_DOC_FILE, ID = Enums.SRFinishExportMode.DocFile }
            };
            // Defaults the selection to the first entry, NoExport, so SelectedExportOption is set
            // from construction on.
            this.SelectedExportOption = _exportOptionList[0];
        }        

        public bool AcousticAdaptation
        {
            get
            {
                return _acousticAdaptation;
            }
            set
            {
                _acousticAdaptation = value;
                // Raised on every set, even when the value is unchanged; the other notifying
                // setters behave the same way.
                OnPropertyChanged("AcousticAdaptation");
            }
        }

        public bool LexiconAdaptation
        {
            get
            {
                return _lexiconAdaptation;
            }
            set
            {
                _lexiconAdaptation = value;
                OnPropertyChanged("LexiconAdaptation");
            }
        }

        /// <summary>
        /// Binding list to list the supported export modes.
        /// </summary>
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
                OnPropertyChanged("SelectedExportOption");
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
                // No notification here, so a view bound to ExportPath does not see changes made in
                // code.
                _exportPath = value;
            }
        }

        /// <summary>
        /// Auto-property without change notification, like ExportPath.
        /// </summary>
        public bool DoNotShowAgain
        {
            get;
            set;
        }
    }
}
