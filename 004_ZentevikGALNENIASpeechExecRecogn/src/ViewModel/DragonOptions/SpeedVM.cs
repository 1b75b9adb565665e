/*
 * View model for a dialog that edits a mouse movement speed: the value starts from the constructor
 * argument, changes raise a property-changed notification, and the OK command closes the window
 * with a true result.
 */
using SpExec.Core.UI.Wpf.Mvvm.Foundation;
using System;
using System.Windows;
using System.ComponentModel;
using System.Linq.Expressions;

namespace Zentevik.GALNENIA.SpeechExec.Recognition.UI.ViewModel.DragonOptions
{
  public class SpeedVM : ObservableObject
  {
    private int _mouseMovementSpeedValue;

    /// <summary>
    /// PropertyChangedEventArgs object to avoid any GC overhead at the Raise event
    /// </summary>
    private static readonly PropertyChangedEventArgs _MouseMovementSpeedValueChangedArgs = CreateArgs<SpeedVM>(o => o.MouseMovementSpeedValue);

    public SpeedVM(int mouseMovementSpeedValue)
    {
      Trace.LogEnter(nameof(SpeedVM), nameof(SpeedVM));
      _mouseMovementSpeedValue = mouseMovementSpeedValue;
      OKCommand = new RelayCommand<Window>(window => { Close(window); });
      
    }

    public int MouseMovementSpeedValue
    {
      get { return _mouseMovementSpeedValue; }
      set
      {
        // Notifies only on a real change, reusing one cached event args object.
        if (_mouseMovementSpeedValue != value)
        {
          _mouseMovementSpeedValue = value;
          RaisePropertyChanged(_MouseMovementSpeedValueChangedArgs);
        }
      }
    }

    public RelayCommand<Window> OKCommand { get; set; }

    private void Close(Window window)
    {
      Trace.LogEnter(nameof(SpeedVM), nameof(Close));
      // A null window is ignored, so the command can run without a bound window.
      if (window!=null)
      window.DialogResult = true;
    } 
  }
}
