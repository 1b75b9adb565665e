using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using Infragistics.Win.Misc;
using Zentevik.GALNENIA.SpeechExec.Internal;
using Zentevik.GALNENIA.SpeechExec.Recognition.UI.Controls;
using SpExec.Core.UI.Wpf.Mvvm.Foundation;
using SpExec.Controls.Wpf.Common.Controls;

namespace Zentevik.GALNENIA.SpeechExec.Recognition.UI.Helpers
{
  /// <summary>
  /// SR logic can use this interface to create volume widget controls.
  /// </summary>
  internal class SRControlHelper
  {
    public const int VOLUME_METER_WIDTH = 214;
    public const int VOLUME_METER_HEIGHT = 30;
    
    /// <summary>
    /// Creates a volume-meter control that can be hosted on an Infragistics Ultra toolbar.
    /// Showing/hiding and positioning of the created container is up to the caller.
    /// Data-binding is managed by the SR logic.
    /// </summary>
    /// <param name="borderColor">The color of the lines inside border for correction and edit window</param>
    /// <param name="volumeMeterVM">ViewModel for the VolumeMeterControl</param>
    /// <returns>The volume meter widget and its host container as an UltraPanel descriptor.</returns>
    public virtual VolumeMeterHostDescriptor CreateVolumeMeterHostControlForToolbar(Color borderColor, ObservableObject volumeMeterVM)
    {
      //only scale default size
      var scaleFactor = DpiHelper.GetScaleFactor(true); 
      var width = (int)(VOLUME_METER_WIDTH * scaleFactor); 
      var height = (int)(VOLUME_METER_HEIGHT * scaleFactor);

      // We need a canvas.
      var panelForVolumeMeter = new UltraPanel();
      panelForVolumeMeter.UseAppStyling = false;
      panelForVolumeMeter.Size = new Size(width, height);
      panelForVolumeMeter.BorderStyle = Infragistics.Win.UIElementBorderStyle.WindowsVista;
      panelForVolumeMeter.Appearance.BorderColor = borderColor;
      panelForVolumeMeter.Appearance.BorderAlpha = Infragistics.Win.Alpha.Transparent;
      panelForVolumeMeter.Appearance.BackColor = Color.Transparent;
      panelForVolumeMeter.Appearance.BackColorAlpha = Infragistics.Win.Alpha.Transparent;

      var result = new VolumeMeterHostDescriptor(panelForVolumeMeter);

      try
      {
        AddVolumeMeter(panelForVolumeMeter, volumeMeterVM, width, height);
      }
      catch (Exception ex) when (ex is FileNotFoundException || ex is TypeLoadException)
      {
        Trace.LogError(ex); // no WPF (Mono): the panel stays empty
      }
      return result; 
    }

    /// <summary>The WPF volume meter in an ElementHost, on the panel.</summary>
    private static void AddVolumeMeter(UltraPanel panelForVolumeMeter, ObservableObject volumeMeterVM, int width, int height)
    {
      // Create volume-meter control.
      var volumeMeterWpfControl = new VolumeMeterControl();
      volumeMeterWpfControl.DataContext = volumeMeterVM;
      var volumeMeter = new ElementHost();
      volumeMeter.Size = new Size(width, height);

      volumeMeter.BackColor = Color.Black;
      volumeMeter.BackColorTransparent = true;
      volumeMeter.Child = volumeMeterWpfControl;

      panelForVolumeMeter.SuspendLayout();
      panelForVolumeMeter.ClientArea.Controls.Add(volumeMeter);
      panelForVolumeMeter.ResumeLayout(false);
      panelForVolumeMeter.PerformLayout();
      volumeMeter.Dock = System.Windows.Forms.DockStyle.Fill;
    }

    /// <summary>
    /// The WPF dictation properties panel in an ElementHost. Where WPF is absent (Mono) an empty WinForms panel stands in
    /// its place, so that the recognition control runs.
    /// </summary>
    public static Control CreateDictationPropertiesHost()
    {
      try
      {
        return CreateDictationPropertiesElementHost();
      }
      catch (Exception ex) when (ex is FileNotFoundException || ex is TypeLoadException)
      {
        Trace.LogError(ex);
        return new Panel();
      }
    }

    private static Control CreateDictationPropertiesElementHost()
    {
      return new ElementHost { Child = new DictationPropertiesPanelControl() };
    }

    /// <summary>Binds the dictation properties panel (if WPF hosts it) to its view model.</summary>
    public static void SetDictationPropertiesPanelDataContext(Control host, object dictationPropertiesVM)
    {
      if (!(host is Panel))
        SetElementHostChildDataContext(host, dictationPropertiesVM);
    }

    private static void SetElementHostChildDataContext(Control host, object dictationPropertiesVM)
    {
      ((DictationPropertiesPanelControl)((ElementHost)host).Child).DataContext = dictationPropertiesVM;
    }

  }
  /// <summary>
  /// Describes the volume-meter host controls created by <see cref="SRControlHelper"/>s's interface methods.
  /// </summary>
  internal class VolumeMeterHostDescriptor
  {
    public UltraPanel ContainerPanel { get; private set; }

    public VolumeMeterHostDescriptor(UltraPanel containerPanel)
    {
      ContainerPanel = containerPanel;
    }
  }
}
