using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using SpExec.Core.UI.Wpf.Mvvm.Foundation;
using SpExec.Recorder.Resources.Properties;
using SpExec.Recorder.Types.Audio;
using SpExec.Recorder.Types.UI;
using SpExec.Recorder.UI;
using SpExec.Recorder.UI.Wpf.Mvvm;
using Zentevik.GALNENIA.SpeechExec.Common.Interfaces;
using Zentevik.GALNENIA.SpeechExec.Dictation;
using Zentevik.GALNENIA.SpeechExec.Shared.Exceptions;
using Engine = Zentevik.GALNENIA.SpeechExec.AudioManager.AudioManager;

namespace Zentevik.GALNENIA.SpeechExec.RecorderController
{
    /// <summary>
    /// The host of the recorder window (006's WndRecorder): it opens the window over the view models of the
    /// dictation's audio engine, hands the window's buttons, barcode scans and the session end on to the dictation's
    /// events, closes the window when the dictation closes, and shows the recorder's errors.
    /// </summary>
    public class RecorderWindowController : IErrorDisplayer
    {
        /// <summary>
        /// Creates the recorder window. The WPF window is made in this member alone, so that a program without WPF
        /// can put another window in its place.
        /// </summary>
        public static Func<IRecorderWindow> CreateWindow = () => new WpfRecorderWindow();

        private readonly SpeechExecDictation _dictation;
        private readonly Engine _engine;
        private IRecorderWindow _window;

        internal RecorderWindowController(SpeechExecDictation dictation, Engine engine)
        {
            _dictation = dictation;
            _engine = engine;
            _engine.AudioStateChanged += state =>
            {
                if (state == AudioState.Close)
                    Close();
            };
            AudioVM = new AudioManagerVM(_engine, this);
            AudioVM.CommandExecuting += OnCommandExecuting;
        }

        /// <summary>The view model of the audio engine that the window binds.</summary>
        public AudioManagerVM AudioVM { get; private set; }

        public bool IsOpen
        {
            get { return _window != null; }
        }

        internal void ShowDialog(BarcodeScanArgs barcodeScanArgs)
        {
            AudioVM.TitleBarTextStyle = _dictation.TitleBarText == enTitleBarText.UserText ? TitleBarTextStyle.CustomText : TitleBarTextStyle.FileName;
            AudioVM.CustomTitleBarText = _dictation.TitleBarTextString;

            IRecorderWindow window = CreateWindow();
            window.BarcodeScanned += OnBarcodeScanned;
            window.SystemShutdownInitiated += OnSystemShutdownInitiated;
            window.KeyDown += OnKeyDown;
            _window = window;
            try
            {
                window.ShowDialog(AudioVM, _dictation, barcodeScanArgs);
            }
            finally
            {
                window.BarcodeScanned -= OnBarcodeScanned;
                window.SystemShutdownInitiated -= OnSystemShutdownInitiated;
                window.KeyDown -= OnKeyDown;
                if (_window == window)
                    _window = null;
            }
        }

        internal void UpdateLayout()
        {
            _window?.UpdateLayout(_dictation);
        }

        internal void Close()
        {
            IRecorderWindow window = _window;
            _window = null;
            window?.Close();
        }

        /// <summary>Presses the window's button for the event; false when no window is open or it has no such button.</summary>
        internal bool Press(enUIControlEvent eventType)
        {
            if (!IsOpen)
                return false;
            RelayCommand command;
            switch (eventType)
            {
                case enUIControlEvent.FINISH: command = AudioVM.FinishCommand; break;
                case enUIControlEvent.SUSPEND: command = AudioVM.SuspendCommand; break;
                case enUIControlEvent.CANCEL: command = AudioVM.CloseCommand; break;
                case enUIControlEvent.CLOSE: command = AudioVM.ExitCommand; break;
                case enUIControlEvent.MARK_BEGIN_OF_SELECTION: command = AudioVM.MarkBeginCommand; break;
                case enUIControlEvent.MARK_END_OF_SELECTION: command = AudioVM.MarkEndCommand; break;
                case enUIControlEvent.DELETE_MARKED_SECTION: command = AudioVM.DeleteSelectionCommand; break;
                case enUIControlEvent.UNDO_LAST_DELETION: command = AudioVM.UndoDeleteSelectionCommand; break;
                default: return false;
            }
            command.ExecuteIfEnabled();
            return true;
        }

        /// <summary>A button of the window (finish, suspend, cancel, close, dictation properties) reaches the host.</summary>
        private void OnCommandExecuting(UIControlEvent uiControlEvent)
        {
            foreach (enUIControlEvent eventType in Enum.GetValues(typeof(enUIControlEvent)))
            {
                if (SpeechExecDictation.ToUIControlEvent(eventType) == uiControlEvent)
                {
                    _dictation.NotifyUIControlEvent(eventType);
                    return;
                }
            }
        }

        private void OnBarcodeScanned(BarcodeScanArgs args)
        {
            _dictation.RaiseBarcodeScanned(args);
        }

        private void OnKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            e.Handled = _dictation.AnswerHotkey(e.KeyData);
        }

        private void OnSystemShutdownInitiated(object sender, CancelEventArgs e)
        {
            _dictation.RaiseSystemShutdownInitiated(e);
        }

        void IErrorDisplayer.ShowErrorMessage(string errorMessage)
        {
            System.Windows.Forms.MessageBox.Show(errorMessage);
        }

        string IErrorDisplayer.ConvertExecBaseExceptionMessage(ExecBaseException ex)
        {
            return ex.Message;
        }

        void IErrorDisplayer.SendUIErrorEvent(ExecBaseException execBaseEx)
        {
            _dictation.RaiseError(enError.FILE_ERROR);
        }

        ExecBaseException IErrorDisplayer.ConvertComExceptionToExecBaseException(COMException ex)
        {
            return new ExecBaseException(ex.Message, ex);
        }

        ExecBaseException IErrorDisplayer.HandleDeviceOpenErrorDuringPlayback(COMException ex)
        {
            return new ExecBaseException(Strings.ErrorCurrentDeviceUsedDuringPlayback, ex);
        }

        ExecBaseException IErrorDisplayer.HandleDeviceOpenErrorDuringRecording(COMException ex)
        {
            return new ExecBaseException(Strings.ErrorCurrentDeviceUsedDuringRecording, ex);
        }
    }
}
