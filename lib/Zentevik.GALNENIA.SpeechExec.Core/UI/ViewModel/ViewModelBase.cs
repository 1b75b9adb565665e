using System.ComponentModel;

namespace Zentevik.GALNENIA.SpeechExec.Core.UI.ViewModel
{
    /// <summary>The base of view models: raises PropertyChanged by name.</summary>
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
