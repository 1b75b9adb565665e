/*
 * Holds the editable Dragon correction settings for a WPF view. The constructor copies a
 * DragonCorrectionOptions snapshot straight into backing fields, so loading raises no events and
 * leaves IsModified false. Each public setter stores only a changed value, raises PropertyChanged
 * with an argument cached in a static field, and then sets IsModified, which notifies only when it
 * first turns true. RestoreDefaultsCommand assigns fixed defaults through those setters on a Task,
 * so only values that differ from the current ones raise events and mark the page modified.
 */
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using Zentevik.GALNENIA.SpeechExec.Core.Threading;
using Zentevik.GALNENIA.SpeechExec.Recognition.Dragon;
using SpExec.Core.UI.Wpf.Mvvm.Foundation;

namespace Zentevik.GALNENIA.SpeechExec.Recognition.UI.ViewModel.DragonOptions
{
    public class CorrectionPageVM : ObservableObject
    {
        /// <summary>
        /// Built once, when the type is first used, and shared by all instances, so no setter
        /// allocates event arguments; each lambda names the property its setter announces.
        /// </summary>
        private static readonly PropertyChangedEventArgs _SelectCommandsShowCorrectionMenuChangedArgs = CreateArgs<CorrectionPageVM>(o => o.SelectCommandsShowCorrectionMenu);
        private static readonly PropertyChangedEventArgs _SelectCommandsSearchBackwardsChangedArgs = CreateArgs<CorrectionPageVM>(o => o.SelectCommandsSearchBackwards);
        private static readonly PropertyChangedEventArgs _CorrectCommandsShowSpellingWindowChangedArgs = CreateArgs<CorrectionPageVM>(o => o.CorrectCommandsShowSpellingWindow);
        private static readonly PropertyChangedEventArgs _SpellCommandsShowSpellingWindowChangedArgs = CreateArgs<CorrectionPageVM>(o => o.SpellCommandsShowSpellingWindow);
        private static readonly PropertyChangedEventArgs _AutoAddWordsToVocabularyChangedArgs = CreateArgs<CorrectionPageVM>(o => o.AutoAddWordsToVocabulary);

        private static readonly PropertyChangedEventArgs _CorrectionShowOnlyTheChoicesChangedArgs = CreateArgs<CorrectionPageVM>(o => o.CorrectionShowOnlyTheChoices);
        private static readonly PropertyChangedEventArgs _CorrectionIsAnchorUsedChangedArgs = CreateArgs<CorrectionPageVM>(o => o.CorrectionIsAnchorUsed);
        private static readonly PropertyChangedEventArgs _CorrectionEnableDoubleClickToCorrectChangedArgs = CreateArgs<CorrectionPageVM>(o => o.CorrectionEnableDoubleClickToCorrect);
        private static readonly PropertyChangedEventArgs _CorrectionNumberOfChoicesChangedArgs = CreateArgs<CorrectionPageVM>(o => o.CorrectionNumberOfChoices);
        private static readonly PropertyChangedEventArgs _IsModifiedChangedArgs = CreateArgs<CorrectionPageVM>(o => o.IsModified);

        /// <summary>
        /// FillOptionsValues writes these backing fields directly, and every edit after loading
        /// goes through the matching public setter.
        /// </summary>
        private bool _selectCommandsShowCorrectionMenu;
        private bool _selectCommandsSearchBackwards;
        private bool _correctCommandsShowSpellingWindow;
        private bool _spellCommandsShowSpellingWindow;
        private bool _autoAddWordsToVocabulary;

        private bool _correctionShowOnlyTheChoices;
        private bool _correctionIsAnchorUsed;
        private bool _correctionEnableDoubleClickToCorrect;
        private int _correctionNumberOfChoices;
        private bool _isModified;

        /// <summary>
        /// correctionOptionsValues must be non-null because FillOptionsValues reads it immediately.
        /// The restore command's can-execute delegate always returns true.
        /// </summary>
        public CorrectionPageVM(DragonCorrectionOptions correctionOptionsValues)
        {
            Trace.LogEnter("CorrectionPageVM", "CorrectionPageVM");

            FillOptionsValues(correctionOptionsValues);
            RestoreDefaultsCommand = new RelayCommand(() => RestoreDefaults(), () => true);
        }

        /// <summary>
        /// Every editable property here follows the same pattern: an equal value is ignored;
        /// otherwise the field changes, the view is notified and IsModified is set.
        /// </summary>
        public bool SelectCommandsShowCorrectionMenu
        {
            get { return _selectCommandsShowCorrectionMenu; }
            set
            {
                if (_selectCommandsShowCorrectionMenu != value)
                {
                    _selectCommandsShowCorrectionMenu = value;
                    RaisePropertyChanged(_SelectCommandsShowCorrectionMenuChangedArgs);

                    // Set after the notification. IsModified's setter suppresses repeats, so only
                    // the first edit raises its event.
                    IsModified = true;
                }
            }
        }

        public bool SelectCommandsSearchBackwards
        {
            get { return _selectCommandsSearchBackwards; }
            set
            {
                if (_selectCommandsSearchBackwards != value)
                {
                    _selectCommandsSearchBackwards = value;
                    RaisePropertyChanged(_SelectCommandsSearchBackwardsChangedArgs);

                    IsModified = true;
                }
            }
        }

        public bool CorrectCommandsShowSpellingWindow
        {
            get { return _correctCommandsShowSpellingWindow; }
            set
            {
                if (_correctCommandsShowSpellingWindow != value)
                {
                    _correctCommandsShowSpellingWindow = value;
                    RaisePropertyChanged(_CorrectCommandsShowSpellingWindowChangedArgs);

                    IsModified = true;
                }
            }
        }

        public bool SpellCommandsShowSpellingWindow
        {
            get { return _spellCommandsShowSpellingWindow; }
            set
            {
                if (_spellCommandsShowSpellingWindow != value)
                {
                    _spellCommandsShowSpellingWindow = value;
                    RaisePropertyChanged(_SpellCommandsShowSpellingWindowChangedArgs);

                    IsModified = true;
                }
            }
        }

        public bool AutoAddWordsToVocabulary
        {
            get { return _autoAddWordsToVocabulary; }
            set
            {
                if (_autoAddWordsToVocabulary != value)
                {
                    _autoAddWordsToVocabulary = value;
                    RaisePropertyChanged(_AutoAddWordsToVocabularyChangedArgs);

                    IsModified = true;
                }
            }
        }

        public bool CorrectionShowOnlyTheChoices
        {
            get { return _correctionShowOnlyTheChoices; }
            set
            {
                if (_correctionShowOnlyTheChoices != value)
                {
                    _correctionShowOnlyTheChoices = value;
                    RaisePropertyChanged(_CorrectionShowOnlyTheChoicesChangedArgs);

                    IsModified = true;
                }
            }
        }

        public bool CorrectionIsAnchorUsed
        {
            get { return _correctionIsAnchorUsed; }
            set
            {
                if (_correctionIsAnchorUsed != value)
                {
                    _correctionIsAnchorUsed = value;
                    RaisePropertyChanged(_CorrectionIsAnchorUsedChangedArgs);

                    IsModified = true;
                }
            }
        }

        public bool CorrectionEnableDoubleClickToCorrect
        {
            get { return _correctionEnableDoubleClickToCorrect; }
            set
            {
                if (_correctionEnableDoubleClickToCorrect != value)
                {
                    _correctionEnableDoubleClickToCorrect = value;
                    RaisePropertyChanged(_CorrectionEnableDoubleClickToCorrectChangedArgs);

                    IsModified = true;
                }
            }
        }

        /// <summary>
        /// No range check is made here, so any value that differs from the current one is stored,
        /// including zero or a negative number.
        /// </summary>
        public int CorrectionNumberOfChoices
        {
            get { return _correctionNumberOfChoices; }
            set
            {
                if (_correctionNumberOfChoices != value)
                {
                    _correctionNumberOfChoices = value;
                    RaisePropertyChanged(_CorrectionNumberOfChoicesChangedArgs);

                    IsModified = true;
                }
            }
        }

        /// <summary>
        /// Nothing in this class sets it back to false, but its public setter lets other code reset
        /// it.
        /// </summary>
        public bool IsModified
        {
            get { return _isModified; }
            set
            {
                if (_isModified != value)
                {
                    _isModified = value;
                    RaisePropertyChanged(_IsModifiedChangedArgs);
                }
            }
        }

        public RelayCommand RestoreDefaultsCommand { get; set; }

        /// <summary>
        /// Writes fields, not properties, so loading raises no PropertyChanged and IsModified stays
        /// false. Each field takes one DragonCorrectionOptions member with no conversion.
        /// </summary>
        private void FillOptionsValues(DragonCorrectionOptions correctionOptionsValues)
        {
            Trace.LogEnter("CorrectionPageVM", "FillOptionsValues");

            _selectCommandsShowCorrectionMenu = correctionOptionsValues.SelectBringsUpCorrectionMenu;
            _selectCommandsSearchBackwards = correctionOptionsValues.SelectSearchesBackwards;
            _correctCommandsShowSpellingWindow = correctionOptionsValues.CorrectBringsUpSpellDialog;
            _spellCommandsShowSpellingWindow = correctionOptionsValues.SpellBringsUpSpellDialog;
            _autoAddWordsToVocabulary = correctionOptionsValues.AutomaticallyAddWordsToVocabulary;
            _correctionShowOnlyTheChoices = correctionOptionsValues.ShowOnlyChoicesOnCorrection;
            _correctionIsAnchorUsed = correctionOptionsValues.AnchorCorrectionMenu;
            _correctionEnableDoubleClickToCorrect = correctionOptionsValues.DoubleClickForCorrection;
            _correctionNumberOfChoices = correctionOptionsValues.MaxCorrectionMenuChoices;
        }

        /// <summary>
        /// Runs the assignments on a new Task and returns once the task is started, so the defaults
        /// may not be in place when the command finishes executing. Because it goes through the
        /// setters, a value already at its default raises nothing, and if every value already
        /// matches, IsModified is not touched.
        /// </summary>
        private void RestoreDefaults()
        {
            Trace.LogEnter("CorrectionPageVM", "RestoreDefaults");

            var task = new Task(() =>
            {
                SelectCommandsShowCorrectionMenu = true;
                SelectCommandsSearchBackwards = false;
                CorrectCommandsShowSpellingWindow = false;
                SpellCommandsShowSpellingWindow = false;
                AutoAddWordsToVocabulary = true;

                CorrectionShowOnlyTheChoices = false;
                CorrectionIsAnchorUsed = false;
                CorrectionEnableDoubleClickToCorrect = false;
                // Example: a current value of 9 stays as it is and raises nothing, while 5 becomes
                // 9 and marks the page modified.
                CorrectionNumberOfChoices = 9;
            }
            );
            task.IgnoreExceptions();
            task.Start();
        }
    }
}
