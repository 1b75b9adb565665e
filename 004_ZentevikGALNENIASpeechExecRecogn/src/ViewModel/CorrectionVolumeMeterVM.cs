/*
 * Feeds a volume meter in correction mode: it wraps a mixed-channel VolumeVM and turns the current
 * AudioState into an upper-case status caption from the toolbar resources. Setting State notifies
 * both State and LocalizedStateText. The caption is recomputed on every read by mapping the audio
 * state onto a RecognitionState name and looking up its resource text.
 */
using System;
using System.ComponentModel;
using Zentevik.GALNENIA.SpeechExec.Recognition.Enums;
using Zentevik.GALNENIA.SpeechExec.Recognition.Settings.UI.Resources;
using SpExec.Controls.Wpf.Common.ViewModels;
using SpExec.Core.UI.Wpf.Mvvm.Foundation;
using SpExec.Recorder.Types.Audio;

namespace Zentevik.GALNENIA.SpeechExec.Recognition.UI.ViewModel
{
    public class CorrectionVolumeMeterVM : SpExec.Core.UI.Wpf.Mvvm.Foundation.ObservableObject
    {
        #region Properties

        [NotNotifyProperty]
        public SpExec.Controls.Wpf.Common.ViewModels.VolumeVM VolumeVM { get; private set; }

        private AudioState _state;
        public AudioState State
        {
            get { return _state; }
            set
            {
                // Skipping equal values keeps the two notifications from firing when nothing
                // changed.
                if (_state != value)
                {
                    _state = value;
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
                // Constant false, whatever State holds.
                return false;
            }
        }

        #endregion

        #region Attributes

        /// <summary>
        /// Property changed event args for the State property
        /// </summary>
        private static readonly PropertyChangedEventArgs _StateChangedArgs = ObservableObject.CreateArgs<CorrectionVolumeMeterVM>(o => o.State);
        /// <summary>
        /// Property changed event args for the LocalizedStateText property
        /// </summary>
        private static readonly PropertyChangedEventArgs _LocalizedStateTextChangedArgs = ObservableObject.CreateArgs<CorrectionVolumeMeterVM>(o => o.LocalizedStateText);

        #endregion

        #region Constructors

        internal CorrectionVolumeMeterVM()
        {
            Trace.LogEnter();
            this.VolumeVM = new VolumeVM()
            {
                Channel = VolumeChannel.Mixed
            };

            // Registers IsRecordingState as dependent on State through the base class helper.
            this.AddPropertyDependecy(this, x => x.State, x => x.IsRecordingState);
        }

        #endregion

        #region Private methods

        private string GetLocalizedStateText()
        {
            Trace.LogEnter();

            // Stays Unknown for any AudioState the switch does not list, which makes the method
            // return an empty caption.
            var displayedState = Zentevik.GALNENIA.SpeechExec.Recognition.Enums.RecognitionState.Unknown;
            switch (this.State)
            {
                case AudioState.Stop:
                    displayedState = Zentevik.GALNENIA.SpeechExec.Recognition.Enums.RecognitionState.Stopped;
                    break;

                case AudioState.Pause:
                    displayedState = Zentevik.GALNENIA.SpeechExec.Recognition.Enums.RecognitionState.AudioPaused;
                    break;

                case AudioState.Unknown:
                    // An unknown audio state is shown as not initialized rather than Unknown, so
                    // it still gets a caption.
                    displayedState = RecognitionState.NotInitialized;
                    break;

                case AudioState.Record:
                    displayedState = Zentevik.GALNENIA.SpeechExec.Recognition.Enums.RecognitionState.Recording;
                    break;

                default:            
                    break;
            }

            if (displayedState == RecognitionState.Unknown)
            {
                // Something wrong with the state, no reason to show wrong text
                return string.Empty;
            }

            // The key is built from the enum name, e.g. Recording gives "AUDIO_STATE_RECORDING".
            string retStateText = ToolbarStrings.ResourceManager.GetString("AUDIO_STATE_" + displayedState.ToString().ToUpper());
            // Captions over 20 characters are swapped for the short variant, e.g.
            // "SHORT_AUDIO_STATE_RECORDING"; the length check runs on the text before
            // upper-casing.
            if (retStateText.Length > 20)
            {
                retStateText = ToolbarStrings.ResourceManager.GetString("SHORT_AUDIO_STATE_" + displayedState.ToString().ToUpper());
            }

            // ToUpper uses the current culture's casing rules.
            return retStateText.ToUpper();
        }

        #endregion
    }
}
