/*
 * Drives the dictation volume meter and status caption from a RecognitionState. The meter level is
 * held at zero unless the state is Recording, both when State changes and whenever the wrapped
 * VolumeVM reports a new Value. The caption comes from toolbar resources keyed by the state name,
 * with Stopped as the fallback. IsRecordingState groups three states, so it can be true while the
 * meter is held at zero.
 */
using SpExec.Controls.Wpf.Common.ViewModels;
using SpExec.Core.UI.Wpf.Mvvm.Foundation;
using Zentevik.GALNENIA.SpeechExec.Recognition.Enums;
using Zentevik.GALNENIA.SpeechExec.Recognition.Settings.UI.Resources;
using System.ComponentModel;
using System.Linq.Expressions;

namespace Zentevik.GALNENIA.SpeechExec.Recognition.UI.ViewModel
{
    public class RecognitionVolumeMeterVM : SpExec.Core.UI.Wpf.Mvvm.Foundation.ObservableObject
    {
        #region Attributes

        private Zentevik.GALNENIA.SpeechExec.Recognition.Enums.RecognitionState _state;

        /// <summary>
        /// Property changed event args for the State property
        /// </summary>
        private static readonly PropertyChangedEventArgs _StateChangedArgs = ObservableObject.CreateArgs<RecognitionVolumeMeterVM>(o => o.State);
        /// <summary>
        /// Property changed event args for the LocalizedStateText property
        /// </summary>
        private static readonly PropertyChangedEventArgs _LocalizedStateTextChangedArgs = ObservableObject.CreateArgs<RecognitionVolumeMeterVM>(o => o.LocalizedStateText);

        #endregion

        #region Constructors

        public RecognitionVolumeMeterVM()
        {
            Trace.LogEnter();
            // Initialize is virtual and runs here, so an override executes before a derived
            // class's own constructor body.
            this.Initialize();
        }

        // Note: No private constructor since the default one is ok

        #endregion

        #region Initialization methods

        protected virtual void Initialize()
        {
            // VolumeVM must exist before State is ever set, since the State setter writes to it.
            Trace.LogEnter();

            this.VolumeVM = new VolumeVM()
            {
                Channel = VolumeChannel.Mixed
            };

            this.VolumeVM.PropertyChanged += (s, e) =>
                {
                    // Resets any level that arrives while not recording, e.g. a meter update
                    // during Stopped is zeroed.
                    if (e.PropertyName == VolumeVM._ValueChangedArgs.PropertyName && this.State != RecognitionState.Recording)
                    {
                        this.VolumeVM.Value = 0;
                    }
                };
            this.AddPropertyDependecy(this, x => x.State, x => x.IsRecordingState);
        }

        #endregion

        #region Private methods

        private string GetLocalizedStateText()
        {
            Trace.LogEnter();

            RecognitionState displayedState = this.State;

            string retStateText = ToolbarStrings.ResourceManager.GetString("AUDIO_STATE_" + displayedState.ToString().ToUpper());
            // A state with no caption resource falls back to the Stopped text, and displayedState
            // is switched too, so the short-text lookup below also uses Stopped.
            if (string.IsNullOrEmpty(retStateText))
            {
                displayedState = RecognitionState.Stopped;
                retStateText = ToolbarStrings.ResourceManager.GetString("AUDIO_STATE_" + displayedState.ToString().ToUpper());
            }

            // Over 20 characters, the SHORT_AUDIO_STATE_ variant of the same state name replaces
            // it.
            if (retStateText.Length > 20)
            {
                retStateText = ToolbarStrings.ResourceManager.GetString("SHORT_AUDIO_STATE_" + displayedState.ToString().ToUpper());
            }

            return retStateText.ToUpper();
        }

        #endregion

        #region Properties

        [NotNotifyProperty]
        public virtual SpExec.Controls.Wpf.Common.ViewModels.VolumeVM VolumeVM { get; set; }

        public virtual RecognitionState State
        {
            get { return _state; }
            set
            {
                if (_state != value)
                {
                    _state = value;
                    // Zeroes the meter as soon as the state leaves Recording; the PropertyChanged
                    // handler set up in Initialize keeps it at zero afterwards.
                    if (_state != RecognitionState.Recording)
                    {
                        this.VolumeVM.Value = 0;
                    }
                    this.RaisePropertyChanged(_StateChangedArgs);
                    this.RaisePropertyChanged(_LocalizedStateTextChangedArgs);
                }
            }
        }

        [NotNotifyProperty]
        public string LocalizedStateText
        {
            get
            {
                return this.GetLocalizedStateText();
            }
        }

        [NotNotifyProperty]
        public bool IsRecordingState
        {
            get
            {
                // True for CorrectionMode, Recording and CorrectionCommandNotPossible, while only
                // Recording lets the meter show a level.
                return (this.State == RecognitionState.CorrectionMode
                    || this.State == RecognitionState.Recording
                    || this.State == RecognitionState.CorrectionCommandNotPossible);
            }
        }
        
        #endregion
    }
}
