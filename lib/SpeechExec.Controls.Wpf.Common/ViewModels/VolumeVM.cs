using System.ComponentModel;
using SpExec.Core.UI.Wpf.Mvvm.Foundation;

namespace SpExec.Controls.Wpf.Common.ViewModels
{
    /// <summary>The level one volume meter shows for its channel.</summary>
    public class VolumeVM : ObservableObject
    {
        public static readonly PropertyChangedEventArgs _ValueChangedArgs = CreateArgs<VolumeVM>(o => o.Value);
        private static readonly PropertyChangedEventArgs _ChannelChangedArgs = CreateArgs<VolumeVM>(o => o.Channel);

        private int _value;
        private VolumeChannel _channel;

        public int Value
        {
            get { return _value; }
            set
            {
                if (_value != value)
                {
                    _value = value;
                    RaisePropertyChanged(_ValueChangedArgs);
                }
            }
        }

        public VolumeChannel Channel
        {
            get { return _channel; }
            set
            {
                if (_channel != value)
                {
                    _channel = value;
                    RaisePropertyChanged(_ChannelChangedArgs);
                }
            }
        }
    }
}
