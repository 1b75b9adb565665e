/*
 * WPF user control with no logic of its own; the constructor logs entry, then InitializeComponent
 * builds its content from the paired XAML.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using SE_Core = Zentevik.GALNENIA.SpeechExec.Core;

namespace Zentevik.GALNENIA.SpeechExec.Recognition.UI.Controls
{
	/// <summary>
	/// Interaction logic for VolumeMeterControl.xaml
	/// </summary>
	public partial class VolumeMeterControl : UserControl
	{
		public VolumeMeterControl()
		{
		    Trace.LogEnter("VolumeMeterControl", "VolumeMeterControl");
			InitializeComponent();
		}
	}
}
