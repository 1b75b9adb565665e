/*
 * Provides an items control that carries an integer SoundLength alongside its items and keeps the
 * default ItemsControl look, as it sets no style key of its own. A change to SoundLength passes
 * from the static callback to the instance handler and then to UpdateSpokenInstructions, which
 * only writes a trace entry.
 */
namespace SpExec.Recorder.UI.Wpf.Controls
{
    using System.Windows;
    using System.Windows.Controls;

    using SpExec.Recorder.Types;

    using Zentevik.GALNENIA.SpeechExec;

    public class SpokenInstructionDisplayer : ItemsControl
    {
        /// <summary>
        /// Defaults to 0; the callback fires only when the value actually changes.
        /// </summary>
        public static readonly DependencyProperty SoundLengthProperty;

        /// <summary>
        /// Initializes static members of the <see cref="SpokenInstructionDisplayer"/> class.
        /// </summary>
        static SpokenInstructionDisplayer()
        {
            SoundLengthProperty = DependencyProperty.Register(
                "SoundLength",
                typeof(int),
                typeof(SpokenInstructionDisplayer),
                new UIPropertyMetadata(0, SoundLengthChangeStatic));
        }

        private void UpdateSpokenInstructions()
        {
            Trace.LogEnter("SpokenInstructionDisplayer", "UpdateSpokenInstructions");
        }

        public int SoundLength
        {
            get { return (int)GetValue(SoundLengthProperty); }
            set { SetValue(SoundLengthProperty, value); }
        }

        /// <summary>
        /// Casts the sender to this type and forwards to the instance handler.
        /// </summary>
        private static void SoundLengthChangeStatic(
            DependencyObject sender,
            DependencyPropertyChangedEventArgs args)
        {
            Trace.LogEnter("SpokenInstructionDisplayer", "SoundLengthChangeStatic");
            (sender as SpokenInstructionDisplayer).SoundLengthChange(args);
        }

        private void SoundLengthChange(DependencyPropertyChangedEventArgs args)
        {
            Trace.LogEnter("SpokenInstructionDisplayer", "SoundLengthChange");
            UpdateSpokenInstructions();
        }
    }
}
