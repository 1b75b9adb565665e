using System;
using System.ComponentModel;
using System.Windows.Forms;
using SpeechExec.Recognition.Settings.UI.Enums;
using Zentevik.GALNENIA.SpeechExec.Recognition.Settings.UI.Enums;
using Zentevik.GALNENIA.SpeechExec.Common.EventHandling;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.Recognition.Enums;
using Zentevik.GALNENIA.SpeechExec.Recognition.Models;
using Zentevik.GALNENIA.SpeechExec.Recognition.UI.Controls;

namespace Zentevik.GALNENIA.SpeechExec.Recognition.UI.ViewModel
{
    /// <summary>
    /// The online recognition window's view model: it turns the toolbar's and the SpeechMike's recorder actions into
    /// the next recognition state (OnlineViewModelStateHelper's transition table), and takes the state the engine
    /// reports as its current state. Its action timer hands the requested state to the engine. It joins the engine to the
    /// recognition control: recognized text goes into the control's text box, the control's tools come here.
    /// </summary>
    public class OnlineViewModel : Component
    {
        private readonly OnlineViewModelStateHelper _stateHelper = new OnlineViewModelStateHelper();
        private readonly OnlineViewModelHelper _helper = ObjectFactory.GetInstance<OnlineViewModelHelper>();
        private readonly Timer _actionTimer = new Timer { Interval = 100 };
        private RecognitionControl _recognitionControl;
        private bool _isDraModified;

        public OnlineViewModel()
        {
            _actionTimer.Tick += (sender, args) => SendNextStateToEngine();
        }

        public event FormFinished FormFinish;
        public event CancelEventHandler PreviewCancel;
        public event EventHandler Stopped;
        public event EventHandler SMAOutOfRange;
        public event EventHandler SMAOutOfRangeHandled;

        public event EventHandler EnableSpeechMikeSupport;
        public event EventHandler DisableSpeechMikeSupport;
        public event EventHandler PreviewStopRecord;
        public event TemplatedVoidDelegate<bool> SpeechMikeLedOnOff;

        /// <summary>The state the recognition is in.</summary>
        public RecognitionState CurrentState { get; private set; } = RecognitionState.Stopped;

        /// <summary>The state asked for and not yet reported by the engine (None when there is none).</summary>
        public RecognitionState NextState { get; private set; } = RecognitionState.None;

        /// <summary>The state the engine last reported.</summary>
        public RecognitionState DragonState { get; private set; } = RecognitionState.Stopped;

        /// <summary>True when the document may not be dictated into.</summary>
        public bool IsReadOnly { get; set; }

        /// <summary>The recognition control the engine dictates into and whose tools this view model handles.</summary>
        public RecognitionControl RecognitionControl
        {
            get { return _recognitionControl; }
            set
            {
                _recognitionControl = value;
                value.ToolClicked += RecognitionControl_ToolClicked;
                value.RTFToolClicked += (item, checkedValue) => value.HandleRTFToolClick(item, checkedValue);
                value.AutoSaveNeeded += RecognitionControl_AutoSaveNeeded;
                OnlineRecognizerModel.I.StateChanged += OnDragonStateChanged;
                OnlineRecognizerModel.I.GetChanges += value.GetChanges;
                OnlineRecognizerModel.I.MakeChanges += Model_MakeChanges;
                value.Disposed += (sender, args) =>
                {
                    _actionTimer.Stop();
                    OnlineRecognizerModel.I.StateChanged -= OnDragonStateChanged;
                    OnlineRecognizerModel.I.GetChanges -= value.GetChanges;
                    OnlineRecognizerModel.I.MakeChanges -= Model_MakeChanges;
                };
            }
        }

        /// <summary>Starts handing the requested states to the engine.</summary>
        public void StartActionTimer()
        {
            Trace.LogEnter("OnlineViewModel", "StartActionTimer");
            _actionTimer.Start();
        }

        /// <summary>Stops the dictation; Stopped is raised once the engine has stopped.</summary>
        public void StopAsync()
        {
            Trace.LogEnter("OnlineViewModel", "StopAsync");
            RecognitionControl.BeginInvoke(new Action(() =>
            {
                if (OnlineRecognizerModel.I.RecognitionState == RecognitionState.Recording)
                    OnlineRecognizerModel.I.SetRecording(false);
                else
                    OnDragonStateChanged(RecognitionState.Stopped);
            }));
        }

        /// <summary>The window is to be closed without finishing: the host may cancel that (true), else the dictation stops.</summary>
        public bool PerformCancel()
        {
            Trace.LogEnter("OnlineViewModel", "PerformCancel");
            var args = new CancelEventArgs();
            PreviewCancel?.Invoke(this, args);
            if (args.Cancel)
                return true;
            StopRecording();
            return false;
        }

        /// <summary>Windows ends the session: the dictation stops and the document and dictation are saved.</summary>
        public void Shutdown()
        {
            Trace.LogEnter("OnlineViewModel", "Shutdown");
            StopRecording();
            SaveDictation();
        }

        /// <summary>Saves the document alone (for the engine's language model adaptation).</summary>
        public void SaveOnlyRTFDocument()
        {
            Trace.LogEnter("OnlineViewModel", "SaveOnlyRTFDocument");
            RecognitionControl.StoreText();
            _helper.SaveOnlyRTFDocument(RecognitionControl);
        }

        /// <summary>A recorder action from the SpeechMike.</summary>
        public void ProcessSpeechMikeAction(RecorderToolbarItems action, bool isRecordStandbyEnabled)
        {
            Trace.LogEnter("OnlineViewModel", "ProcessSpeechMikeAction", "{0}, {1}", action, isRecordStandbyEnabled);
            RequestState(_stateHelper.GetNextState(action, this, DragonState, true, isRecordStandbyEnabled));
        }

        /// <summary>False while the SpeechMike's out-of-range message is up; the device's next button press ends it.</summary>
        public bool IsSMAOutOfRangeHandled { get; private set; } = true;

        /// <summary>The SpeechMike is out of its base station's range: the host shows that (once at a time).</summary>
        public void OnSMAOutOfRange()
        {
            Trace.LogEnter("OnlineViewModel", "OnSMAOutOfRange");
            if (!IsSMAOutOfRangeHandled)
                return;
            IsSMAOutOfRangeHandled = false;
            if (SMAOutOfRange != null)
            {
                SMAOutOfRange(this, EventArgs.Empty);
                IsSMAOutOfRangeHandled = true;
            }
        }

        public void OnSMAOutOfRangeHandled()
        {
            Trace.LogEnter("OnlineViewModel", "OnSMAOutOfRangeHandled");
            IsSMAOutOfRangeHandled = true;
            SMAOutOfRangeHandled?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Dragon takes the command (bound to a device button) as if it had heard it.</summary>
        public void Mimic(string command)
        {
            Trace.LogEnter("OnlineViewModel", "Mimic", "{0}", command);
            OnlineRecognizerModel.I.Engine?.Dictate(command);
        }

        /// <summary>A text tool (from a device button) on the recognition control.</summary>
        public void ExecuteFunctionality(RTFToolbarItems item, bool value)
        {
            Trace.LogEnter("OnlineViewModel", "ExecuteFunctionality", "{0}, {1}", item, value);
            RecognitionControl.HandleRTFToolClick(item, value);
        }

        /// <summary>A recorder action from the toolbar.</summary>
        public void ProcessToolbarAction(RecorderToolbarItems action)
        {
            Trace.LogEnter("OnlineViewModel", "ProcessToolbarAction", "{0}", action);
            RequestState(_stateHelper.GetNextState(action, this, DragonState, false, false));
        }

        /// <summary>The engine reports its state; an accepted one becomes the current state.</summary>
        public void OnDragonStateChanged(RecognitionState dragonState)
        {
            Trace.LogEnter("OnlineViewModel", "OnDragonStateChanged", "{0}", dragonState);
            DragonState = dragonState;
            RecognitionState accepted = _stateHelper.GetNextStateForDragonEvent(dragonState);
            if (accepted == RecognitionState.None)
                return;
            // Record standby is the view model's own state: it is taken once the engine has stopped.
            ChangeState(accepted == RecognitionState.Stopped && NextState == RecognitionState.RecStandby ? RecognitionState.RecStandby : accepted);
            if (accepted == RecognitionState.Stopped)
                Stopped?.Invoke(this, EventArgs.Empty);
        }

        private void RecognitionControl_ToolClicked(RecorderToolbarItems item)
        {
            Trace.LogEnter("OnlineViewModel", "RecognitionControl_ToolClicked", "{0}", item);
            switch (item)
            {
                case RecorderToolbarItems.Finish:
                    Finish(FormFinishReason.Finish);
                    break;
                case RecorderToolbarItems.Suspend:
                    Finish(FormFinishReason.Suspend);
                    break;
                case RecorderToolbarItems.Close:
                    if (!PerformCancel())
                        FormFinish?.Invoke(FormFinishReason.Cancel);
                    break;
                case RecorderToolbarItems.SaveDocument:
                    SaveDictation();
                    break;
                case RecorderToolbarItems.SaveDocumentAs:
                    RecognitionControl.SaveDocumentAs();
                    break;
                case RecorderToolbarItems.CorrectionDialog:
                    _helper.ShowCorrectionDialog(RecognitionControl);
                    break;
                default:
                    ProcessToolbarAction(item);
                    break;
            }
        }

        /// <summary>The dictation stops, the dictation and its document are saved, and the host learns why the window ends.</summary>
        private void Finish(FormFinishReason reason)
        {
            StopRecording();
            SaveDictation();
            FormFinish?.Invoke(reason);
        }

        private void StopRecording()
        {
            if (OnlineRecognizerModel.I.RecognitionState == RecognitionState.Recording)
                OnlineRecognizerModel.I.SetRecording(false);
        }

        private void SaveDictation()
        {
            RecognitionControl.StoreText();
            _helper.SaveDictation(RecognitionControl, true, true);
            RecognitionControl.IsDocumentModified = false;
            _isDraModified = false;
        }

        private bool RecognitionControl_AutoSaveNeeded(bool autoSaveAtStartup)
        {
            _helper.SaveDictation(RecognitionControl, RecognitionControl.IsDocumentModified || _isDraModified, _isDraModified);
            RecognitionControl.IsDocumentModified = false;
            _isDraModified = false;
            return true;
        }

        private void Model_MakeChanges(ref int start, ref int numChars, ref string text, ref int selStart, ref int selNumChars)
        {
            RecognitionControl.MakeChanges(ref start, ref numChars, ref text, ref selStart, ref selNumChars);
            _isDraModified = true;
        }

        /// <summary>The action timer: the engine dictates when Recording is asked for and stops when Stopped is.</summary>
        private void SendNextStateToEngine()
        {
            if (!OnlineRecognizerModel.I.IsInitialized)
                return;
            if (NextState == RecognitionState.Recording && DragonState != RecognitionState.Recording)
                OnlineRecognizerModel.I.SetRecording(true);
            else if (NextState == RecognitionState.Stopped && DragonState == RecognitionState.Recording)
                OnlineRecognizerModel.I.SetRecording(false);
        }

        private void RequestState(RecognitionState newState)
        {
            if (newState == RecognitionState.None || newState == CurrentState)
                return;

            if (_stateHelper.IsStopNeeded(CurrentState, newState, DragonState))
                PreviewStopRecord?.Invoke(this, EventArgs.Empty);

            NextState = newState;
            // Stopped <-> RecStandby: the engine stays stopped and reports nothing, so the state changes now.
            if (_stateHelper.IsOnlyUIStateChange(CurrentState, newState))
                ChangeState(newState);
        }

        private void ChangeState(RecognitionState newState)
        {
            ActionsBeforeViewModelStateChange actions = _stateHelper.GetActionsBeforeViewModelStateChange(CurrentState, newState);
            if ((actions & ActionsBeforeViewModelStateChange.EnableSpeechMikeSupport) != 0)
                EnableSpeechMikeSupport?.Invoke(this, EventArgs.Empty);
            if (newState == RecognitionState.Rewinding || newState == RecognitionState.FastForwarding)
                DisableSpeechMikeSupport?.Invoke(this, EventArgs.Empty);

            CurrentState = newState;
            if (NextState == newState)
                NextState = RecognitionState.None;
            SpeechMikeLedOnOff?.Invoke(newState == RecognitionState.Recording);
            if (RecognitionControl != null)
            {
                RecognitionControl.RefreshToolbarItems(newState);
                RecognitionControl.SetStatusbarText(newState);
            }
        }
    }
}
