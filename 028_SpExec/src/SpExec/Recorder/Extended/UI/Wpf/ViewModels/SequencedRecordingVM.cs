using System;
using Zentevik.GALNENIA.SpeechExec;
using Zentevik.GALNENIA.SpeechExec.Core;
using SpExec.Common.Utility;
using SpExec.Core.UI.Wpf.Mvvm.Foundation;
using Zentevik.GALNENIA.SpeechExec.Dictation;

namespace SpExec.Recorder.Extended.UI.Wpf.ViewModels
{
    /// <summary>
    /// Contains all settings related to dictation sequences.
    /// Sequences are dictations containing more dictations which are set automatically.
    /// E.g. for long transcriptions it could be helpful to start new dictation files at specific points of time or new files in order
    /// to distribute speaker / transcriptionist parts.
    /// </summary>
    public class SequencedRecordingVM : ObservableObject
    {
        #region Properties

        /// <summary>
        /// Sometimes necessary to start a new sequence manually (e.g. after a customer or a patient has been announced).
        /// It is raised internally when <see cref="CreateSequencesAutomatically"/> is active and the defined <see cref="AutomaticSequenceLength"/> is reached.
        /// </summary>
        public virtual event EventHandler StartNewSequence;

        private static readonly System.ComponentModel.PropertyChangedEventArgs _NumberOfSequencesChangedArgs = CreateArgs<SequencedRecordingVM>(o => o.NumberOfSequences);
        /// <summary>
        /// We have to increment this value when starting a new sequence command is performed.
        /// </summary>
        private int _NumberOfSequences;
        public virtual int NumberOfSequences
        {
            get { return _NumberOfSequences; }
            set
            {
                if (_NumberOfSequences != value)
                {
                    _NumberOfSequences = value;
                    RaisePropertyChanged(_NumberOfSequencesChangedArgs);
                }
            }
        }

        /// <summary>
        /// Needed to show the correct total dictation length in the GUI
        /// </summary>
        [NotNotifyProperty]
        public int PreviousDictationLength { get; set; }

        /// <summary>
        /// Checkbox corresponding to this property is ActionBarControl
        /// </summary>
        private bool _CreateSequencesAutomatically;
        [NotNotifyProperty]
        public bool CreateSequencesAutomatically
        {
            get { return _CreateSequencesAutomatically; }
            set
            {
                if (_CreateSequencesAutomatically != value)
                {
                    _CreateSequencesAutomatically = value;
                }
            }
        }

        private static readonly System.ComponentModel.PropertyChangedEventArgs _TotalLengthOfDictationChangedArgs = CreateArgs<SequencedRecordingVM>(o => o.TotalLengthOfDictation);
        /// <summary>
        /// Converts or gets the length of the dictation sequence in ms.
        /// </summary>
        public virtual int TotalLengthOfDictation
        {
            get { return _TotalLengthOfDictation; }
            set
            {
                if (_TotalLengthOfDictation != value)
                {
                    _TotalLengthOfDictation = value;
                    RaisePropertyChanged(_TotalLengthOfDictationChangedArgs);
                    FormatTotalDictationLength();
                }
            }
        }
        private int _TotalLengthOfDictation;

        private static readonly System.ComponentModel.PropertyChangedEventArgs _TotalLengthOfDictationFormattedChangedArgs = CreateArgs<SequencedRecordingVM>(o => o.TotalLengthOfDictationFormatted);
        public string TotalLengthOfDictationFormatted
        {
            get { return _TotalLengthOfDictationFormatted; }
            set
            {
                if (_TotalLengthOfDictationFormatted != value)
                {
                    _TotalLengthOfDictationFormatted = value;
                    RaisePropertyChanged(_TotalLengthOfDictationFormattedChangedArgs);
                }
            }
        }
        private string _TotalLengthOfDictationFormatted;

        private static readonly System.ComponentModel.PropertyChangedEventArgs _SecondsBeforeNewSequenceChangedArgs = CreateArgs<SequencedRecordingVM>(o => o.SecondsBeforeNewSequence);
        /// <summary>
        /// Converts or gets the seconds left before a new sequence is started.
        /// A remaining time in ms below 10 seconds is rounded up to full seconds, otherwise 0 is stored.
        /// </summary>
        public virtual int SecondsBeforeNewSequence
        {
            get { return _SecondsBeforeNewSequence; }
            set
            {
                if (_SecondsBeforeNewSequence != value)
                {
                    if (value < 10000)
                    {
                        _SecondsBeforeNewSequence = (int) Math.Ceiling(Convert.ToDouble(value) / 1000);
                    }
                    else
                    {
                        _SecondsBeforeNewSequence = 0;
                    }

                    RaisePropertyChanged(_SecondsBeforeNewSequenceChangedArgs);
                    RaisePropertyChanged(_IsNewSequenceDictationWarningVisibleChangedArgs);
                }
            }
        }
        private int _SecondsBeforeNewSequence;

        private static readonly System.ComponentModel.PropertyChangedEventArgs _ActualDictationPartLengthChangedArgs = CreateArgs<SequencedRecordingVM>(o => o.ActualDictationPartLength);
        /// <summary>
        /// Stores the length of the actual dictated part
        /// </summary>
        public virtual int ActualDictationPartLength
        {
            get { return _ActualDictationPartLength; }
            set
            {
                if (_ActualDictationPartLength != value)
                {
                    _ActualDictationPartLength = value;
                    RaisePropertyChanged(_ActualDictationPartLengthChangedArgs);
                    SecondsBeforeNewSequence = AutomaticSequenceLength - _ActualDictationPartLength;
                }
            }
        }
        private int _ActualDictationPartLength;

        private int _AutomaticSequenceLength;
        [NotNotifyProperty]
        public virtual int AutomaticSequenceLength
        {
            get { return _AutomaticSequenceLength; }
            set
            {
                if (_AutomaticSequenceLength != value)
                {
                    _AutomaticSequenceLength = value;
                }
            }
        }

        private static readonly System.ComponentModel.PropertyChangedEventArgs _IsNewSequenceDictationWarningVisibleChangedArgs = CreateArgs<SequencedRecordingVM>(o => o.IsNewSequenceDictationWarningVisible);
        [NotNotifyProperty]
        public virtual bool IsNewSequenceDictationWarningVisible
        {
            get { return SecondsBeforeNewSequence > 0; }
        }

        public virtual RelayCommand StartNewSequenceCommand { get; private set; }

        #endregion

        #region Class code

        private SpeechExecDictation _SpeechExecDictation;

        private bool _EventIgnored;

        #region Construction

        public SequencedRecordingVM(SpeechExecDictation speechExecDictation)
        {
            Trace.LogEnter("SequencedRecordingVM", "SequencedRecordingVM");

            Initialize(speechExecDictation);
        }

        protected virtual void Initialize(SpeechExecDictation speechExecDictation)
        {
            Trace.LogEnter("SequencedRecordingVM", "Initialize");

            _SpeechExecDictation = speechExecDictation;
            _SpeechExecDictation.FileLengthEvent += SpeechExecDictation_FileLengthChanged;

            InitializeCommands();
        }

        public virtual void Deinitialize()
        {
            Trace.LogEnter("SequencedRecordingVM", "Deinitialize");

            try
            {
                _SpeechExecDictation.FileLengthEvent -= SpeechExecDictation_FileLengthChanged;
            }
            catch
            {
                // ignored
            }

            _SpeechExecDictation = null;
        }

        private void InitializeCommands()
        {
            Trace.LogEnter("SequencedRecordingVM", "InitializeCommands");

            StartNewSequenceCommand = new RelayCommand(StartNewSequenceInvoked, CanStartNewSequenceExecute)
                .ListenOn(this, x => x.ActualDictationPartLength);
        }

        #endregion

        #region Event Handlers
        
        private void StartNewSequenceInvoked()
        {
            Trace.LogEnter("SequencedRecordingVM", "StartNewSequenceInvoked");

            if (StartNewSequence != null)
            {
                StartNewSequence(this, EventArgs.Empty);
            }
        }

        private bool CanStartNewSequenceExecute()
        {
            Trace.LogEnter("SequencedRecordingVM", "CanStartNewSequenceExecute");

            return ActualDictationPartLength >= 5000;
        }

        #endregion

        #region Helper Methods

        private void FormatTotalDictationLength()
        {
            Trace.LogEnter("SequencedRecordingVM", "FormatTotalDictationLength");

            TotalLengthOfDictationFormatted = ObjectFactory.GetInstance<Formatter>(true).FormatSoundLength(TotalLengthOfDictation);
        }

        #endregion

        #region Notification Handlers

        /// <summary>
        /// Called to notify of the length currently recorded.
        /// </summary>
        /// <param name="fileLength">length of recording in <b>ms</b></param>
        private void SpeechExecDictation_FileLengthChanged(int fileLength)
        {
            Trace.LogEnter("SequencedRecordingVM", "SpeechExecDictation_FileLengthChanged", "{0}", fileLength);

            // Save the length of audio for Next Sequence calculations
            ActualDictationPartLength = fileLength;

            TotalLengthOfDictation = PreviousDictationLength + fileLength;

            // Reset the ignore flag while the limit is not reached
            if (fileLength < AutomaticSequenceLength)
            {
                // Nothing to do if there´s no audio data.
                _EventIgnored = fileLength == 0;
            }

            if (!_EventIgnored && CreateSequencesAutomatically && fileLength >= AutomaticSequenceLength)
            {
                // We won’t handle this event again until the length drops below the limit
                _EventIgnored = true;

                // Prompt to initiate a new Dictation (end recording, start new one)
                StartNewSequenceInvoked();
            }
        }

        #endregion

        #endregion
    }
}
