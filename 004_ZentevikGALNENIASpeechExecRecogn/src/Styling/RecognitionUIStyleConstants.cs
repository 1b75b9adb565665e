using System.Drawing;

namespace Zentevik.GALNENIA.SpeechExec.Recognition.UI.Styling
{
  /// <summary>
  /// This class has collection of style constants for all the controls at Recognition UI module level
  /// </summary>
  class RecognitionUIStyleConstants
  {
    ///Constant for the key defined at theme-UI.xml for PanelForCorrectionMenuX.
    internal const string CORRED_MENUBKGRPANEL = "CORRED_MENUBKGRPANEL";

    /// <summary>
    /// Background color for the correction and edit window
    /// </summary>
    internal static readonly Color CorrEdWindowBackgroundColor = Color.FromArgb(245, 243, 244);

    /// Constant for the key defined at theme-UI.xml for Ultra Tool bar manager of CorrEd.
    internal static string ULTRATOOLBARMAN_CORRED_TRANSPARENT_MENU = "ULTRATOOLBARMAN_CORRED_TRANSPARENT_MENU";

    /// <summary>
    /// Constant for the key defined at theme-UI.xml for Ultra status bar of CorrEd.
    /// </summary>
    internal static string CORRED_ULTRASTATUSBAR = "CORRED_ULTRASTATUSBAR";
  }
}
