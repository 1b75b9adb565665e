/*
 * A single shared view model that works out which dictation states the selected files can be
 * changed to. Initialize records whether the user is an author and the state of the
 * IsDragonAvailableAndEnabled flag, and clears earlier paths and options. Assigning
 * DictationFilePaths then reads each file's speech-recognition flag and current state and hands
 * them to DictStateHelper, which supplies the option list. Call Initialize before assigning paths,
 * because the options are computed from the flags stored there. IsAvailable reports whether any
 * option resulted, and a failed lookup leaves the list empty.
 */
using System;
using System.Collections.Generic;
using Zentevik.GALNENIA.SpeechExec.Core.UI.ViewModel;
using Zentevik.GALNENIA.SpeechExec.DictController;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Helpers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Dictation;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.ViewModel
{
    public sealed class ChangeDictationStateVM : ViewModelBase
    {
        /// <summary>
        /// Backing field for I; the instance is created on first access and reused after that.
        /// </summary>
        private static ChangeDictationStateVM _i;

        private bool _isDragonAvailableAndEnabled;
        private bool _isAuthor;

        private string[] _dictationFilePaths;

        private List<DictationStateOption> _stateOptions;
        private DictationStateOption _selectedStateOption;

        public static ChangeDictationStateVM I => _i ?? (_i = new ChangeDictationStateVM());

        /// <summary>
        /// Starts with an empty list, so Clear and Count in the other members work before any paths
        /// are assigned.
        /// </summary>
        private ChangeDictationStateVM()
        {
            Trace.LogEnter("ChangeDictationStateVM","ChangeDictationStateVM");
            
            StateOptions = new List<DictationStateOption>();
        }

        public void Initialize(bool isAuthor, bool isDragonAvailableAndEnabled)
        {
            Trace.LogEnter("ChangeDictationStateVM", "Initialize", "{0}, {1}", isAuthor, isDragonAvailableAndEnabled);
            
            _isAuthor = isAuthor;
            _isDragonAvailableAndEnabled = isDragonAvailableAndEnabled;

            // Going through the property setter runs UpdateStateOptions, whose null branch clears
            // the options. SelectedStateOption is not reset here.
            DictationFilePaths = null;
            StateOptions.Clear();
        }

        public void Deinitialize()
        {
            Trace.LogEnter("ChangeDictationStateVM", "Deinitialize");

            DictationFilePaths = null;
            StateOptions.Clear();
        }

        private void UpdateStateOptions()
        {
            Trace.LogEnter("ChangeDictationStateVM", "UpdateStateOptions");

            // A null array yields null from ?.Length, and null > 0 is false, so null and empty
            // arrays both take the clearing branch.
            if (DictationFilePaths?.Length > 0)
            {
                // Parallel arrays share the index of DictationFilePaths. With two paths, index 1
                // of each array describes the second file.
                bool[] isSpeechRecognized = new bool[DictationFilePaths.Length];
                enDictationState[] dictationStates = new enDictationState[DictationFilePaths.Length];
                for (int i = 0; i < DictationFilePaths.Length; ++i)
                {
                    // One property lookup per file. An exception here reaches the catch in the
                    // DictationFilePaths setter.
                    IDictationProperty dictProps = DictContWrapper.getDictationPropertyObject(DictationFilePaths[i]);
                    isSpeechRecognized[i] = dictProps.IsSrDictation;
                    dictationStates[i] = dictProps.State;
                }
                // Replaces the list instance rather than refilling it, so a reference to the old
                // list keeps its old contents.
                StateOptions = DictStateHelper.GetStateOptions(_isAuthor, isSpeechRecognized,
                    IsDragonAvailableAndEnabled, dictationStates, DictationFilePaths);
            }
            else
            {
                StateOptions.Clear();
            }
        }

        public bool IsAvailable => StateOptions.Count > 0;
        public string[] DictationFilePaths
        {
            get => _dictationFilePaths;
            set
            {
                try
                {
                    // The paths are stored before the update, so they stay assigned even when
                    // computing the options fails.
                    _dictationFilePaths = value;
                    UpdateStateOptions();
                }
                catch (Exception ex)
                {
                    Trace.LogError(ex);
                    StateOptions.Clear();
                }
            }
        }
        public bool IsDragonAvailableAndEnabled => _isDragonAvailableAndEnabled;
        /// <summary>
        /// The setter only stores the value and does not check it against StateOptions.
        /// </summary>
        public DictationStateOption SelectedStateOption
        {
            get => _selectedStateOption;
            set => _selectedStateOption = value;
        }

        public List<DictationStateOption> StateOptions
        {
            get => _stateOptions;
            private set => _stateOptions = value;
        }
    }
}
