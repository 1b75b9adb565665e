/*
 * Describes an audio button for the layout. It holds the command it triggers, six images and a
 * visibility flag. Three images cover the idle states: normal, mouse over and pressed. The other
 * three are used while the command's action is ongoing. The shorter constructor chains into the
 * full one, so both paths run the same assignments and the same base call.
 */
using System.ComponentModel;
using System.Windows.Media;

using Zentevik.GALNENIA.SpeechExec;

using SpExec.Common.Tools;
using SpExec.Core.UI.Wpf.Mvvm.Foundation;
using SpExec.Core.UI.Wpf.Mvvm;
using SpExec.Functionality.Recorder;

namespace SpExec.Recorder.UI.Wpf.Mvvm.Layout
{
    public class AudioButtonTool : Tool
    {
        #region Constructor(s)

        /// <summary>
        /// Only three images are given here, so the ongoing images reuse them: ongoing and
        /// ongoing-pressed get the pressed image, and ongoing-over gets the mouse-over image. The
        /// chained constructor runs before this body, so its trace entry is logged before this one.
        /// </summary>
        internal AudioButtonTool(CommandTool commandTool, RecorderAudioFunctionalityImages imageSource, RecorderAudioFunctionalityImages imageMouseOverSource, RecorderAudioFunctionalityImages imageMousePressSource, 
                                string toolTipText) 
            : this (commandTool, imageSource, imageMouseOverSource, imageMousePressSource, imageMousePressSource, imageMouseOverSource, imageMousePressSource, toolTipText)
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("AudioButtonTool", "AudioButtonTool", "{0}", new object[]{toolTipText});
        }
        
        /// <summary>
        /// commandTool must not be null, because its ID is read for the base call before the body
        /// runs. All images are kept once, and their private setters make them fixed after
        /// construction.
        /// </summary>
        internal AudioButtonTool(CommandTool commandTool, RecorderAudioFunctionalityImages imageSource, RecorderAudioFunctionalityImages imageMouseOverSource, RecorderAudioFunctionalityImages imageMousePressSource, 
                                RecorderAudioFunctionalityImages imageMouseOnGoingSource, RecorderAudioFunctionalityImages imageMouseOnGoingOverSource, RecorderAudioFunctionalityImages imageMouseOnGoingPressSource,
                                string toolTipText)
            : base(commandTool.ID, toolTipText)
        {
            Tracer.LogEnter("{0}", toolTipText); 
            
            CommandTool = commandTool;
            ImageSource = imageSource;
            ImageMouseOverSource = imageMouseOverSource;
            ImageMousePressSource = imageMousePressSource;
            ImageMouseOnGoingSource = imageMouseOnGoingSource;
            ImageMouseOnGoingOverSource = imageMouseOnGoingOverSource;
            ImageMouseOnGoingPressSource = imageMouseOnGoingPressSource;
        }
        #endregion

        #region Properties

        public CommandTool CommandTool { get; private set; }        

        private bool _IsVisible;
        public bool IsVisible
        {
            get { return _IsVisible; }
            set
            {
                // Raising only on a real change keeps bound views from refreshing when the same
                // value is written again.
                if (_IsVisible != value)
                {
                    _IsVisible = value;
                    RaisePropertyChanged(_IsVisibleChangedArgs);
                }
            }
        }
        /// <summary>
        /// One args instance is built once per type and shared by every button, so raising the
        /// event allocates nothing.
        /// </summary>
        private static readonly PropertyChangedEventArgs _IsVisibleChangedArgs = ObservableObject.CreateArgs<AudioButtonTool>(o => o.IsVisible);

        public RecorderAudioFunctionalityImages ImageSource { get; private set; }
        public RecorderAudioFunctionalityImages ImageMouseOverSource { get; private set; }
        public RecorderAudioFunctionalityImages ImageMousePressSource { get; private set; }
        public RecorderAudioFunctionalityImages ImageMouseOnGoingSource { get; private set; }
        public RecorderAudioFunctionalityImages ImageMouseOnGoingOverSource { get; private set; }
        public RecorderAudioFunctionalityImages ImageMouseOnGoingPressSource { get; private set; }
    
        #endregion
    }    
}
