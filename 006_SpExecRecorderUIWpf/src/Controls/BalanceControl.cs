/*
 * Declares a template-only control; its static constructor overrides the default style key so WPF
 * picks the theme style keyed by this type for every instance.
 */
using System.Windows;
using System.Windows.Controls;
using Zentevik.GALNENIA.SpeechExec;
using SpExec.Recorder.Types.Audio;
using SpExec.Recorder.Types.UI;

namespace SpExec.Recorder.UI.Wpf.Controls
{
    public class BalanceControl : Control
    {
        #region Constructors

        static BalanceControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(BalanceControl),
            new FrameworkPropertyMetadata(typeof(BalanceControl)));
        }
        #endregion
    }
}
