/*
 * Root view model that pairs the audio view model and the layout view model; both are set once in
 * the constructor.
 */
using Zentevik.GALNENIA.SpeechExec;

using SpExec.Recorder.UI.Wpf.Mvvm.Layout;

using System.Windows;

namespace SpExec.Recorder.UI.Wpf.Mvvm
{
	public class RecorderVM
	{
		public AudioManagerVM AudioVM { get; private set; }
        public LayoutVM LayoutVM { get; private set; }

        public RecorderVM(AudioManagerVM audioVM, LayoutVM layoutVM)
        {
            Tracer.LogEnter();
            AudioVM = audioVM;
            LayoutVM = layoutVM;
        }
	}
	
}
