using System.ComponentModel;
using System.Windows.Forms;
using SpExec.Recorder.UI.Wpf.Mvvm;
using Zentevik.GALNENIA.SpeechExec.Common.Interfaces;
using Zentevik.GALNENIA.SpeechExec.Dictation;

namespace Zentevik.GALNENIA.SpeechExec.RecorderController
{
    /// <summary>The recorder window as its controller drives it.</summary>
    public interface IRecorderWindow
    {
        /// <summary>A barcode was scanned while the window was open (or the scan it was opened with was replayed).</summary>
        event BarcodeScanEventHandler BarcodeScanned;

        /// <summary>The session ends while the window is open; a handler may refuse it.</summary>
        event CancelEventHandler SystemShutdownInitiated;

        /// <summary>A key was pressed in the window; a handler that answers it (one of the user's hotkeys) marks it handled.</summary>
        event KeyEventHandler KeyDown;

        /// <summary>Shows the window over the recorder's view model and the dictation's layout until it is closed.</summary>
        void ShowDialog(AudioManagerVM audioVM, SpeechExecDictation dictation, BarcodeScanArgs barcodeScanArgs);

        /// <summary>Applies what the host changed of the dictation's layout while the window is open.</summary>
        void UpdateLayout(SpeechExecDictation dictation);

        void Close();
    }
}
