using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolTip;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.Controls
{
    /// <summary>The program's tooltip manager: the tooltips of the controls of one containing control.</summary>
    public class ExecToolTipManager : UltraToolTipManager
    {
        public ExecToolTipManager(IContainer container) : base(container)
        {
        }

        public Control ContainingControl { get; set; }

        /// <summary>The longest tooltip text, in characters.</summary>
        public int MaxLength { get; set; }
    }
}
