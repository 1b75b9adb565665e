/*
 * Declares a control with no logic of its own: the static constructor makes WPF look up its
 * default style by this type, so the theme supplies its whole template.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using Zentevik.GALNENIA.SpeechExec;
using SpExec.Recorder.UI.Wpf.Mvvm.Layout;

namespace SpExec.Recorder.UI.Wpf.Controls
{
    public class AudioButtonGroup : Control
    {
        #region Constructors

        static AudioButtonGroup()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(AudioButtonGroup),
            new FrameworkPropertyMetadata(typeof(AudioButtonGroup)));
        }

        #endregion
    }
}
