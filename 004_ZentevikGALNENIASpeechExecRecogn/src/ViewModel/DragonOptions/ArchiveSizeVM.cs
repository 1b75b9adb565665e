/*
 * Holds the archive size limit while it is edited in a modal dialog. The caller seeds the value
 * through the constructor, the view edits ArchiveSizeLimitInMinutes, and OKCommand sets the
 * window's dialog result to true so the caller copies the value back.
 */
using System.ComponentModel;
using System.Windows;
using SpExec.Core.UI.Wpf.Mvvm.Foundation;

namespace Zentevik.GALNENIA.SpeechExec.Recognition.UI.ViewModel.DragonOptions
{
    public class ArchiveSizeVM : ObservableObject
    {
        private static readonly PropertyChangedEventArgs _ArchiveSizeLimitInMinutesChangedArgs = CreateArgs<ArchiveSizeVM>(o => o.ArchiveSizeLimitInMinutes);

        private int _archiveSizeLimitInMinutes;

        public ArchiveSizeVM(int archiveSizeLimitInMinutes)
        {
            Trace.LogEnter("ArchiveSizeVM", "ArchiveSizeVM");

            _archiveSizeLimitInMinutes = archiveSizeLimitInMinutes;

            // Assign commands...
            OKCommand = new RelayCommand<Window>(window => Close(window), w => true);
        }

        public int ArchiveSizeLimitInMinutes
        {
            get { return _archiveSizeLimitInMinutes; }
            set
            {
                if (_archiveSizeLimitInMinutes != value)
                {
                    _archiveSizeLimitInMinutes = value;
                    RaisePropertyChanged(_ArchiveSizeLimitInMinutesChangedArgs);
                }
            }
        }

        public RelayCommand<Window> OKCommand { get; set; }

        /// <summary>
        /// A null window is ignored and the dialog result stays unset. In WPF, setting DialogResult
        /// on a window shown modally closes it.
        /// </summary>
        private void Close(Window window)
        {
            Trace.LogEnter("ArchiveSizeVM", "Close");

            if (window != null)
            {
                window.DialogResult = true;
            }
        }
    }
}
