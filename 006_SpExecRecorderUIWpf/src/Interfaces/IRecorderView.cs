using System.Windows.Interop;

namespace SpExec.Recorder.UI.Wpf.Interfaces
{
    /// <summary>The recorder window as the layout view model sees it: the handle that dialogs opened from it are owned by.</summary>
    public interface IRecorderView
    {
        WindowInteropHelper WindowInteropHelper { get; }
    }
}
