using System.Windows.Forms;
using SpeechExec.Core.UI.WinForms.Forms;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.Forms
{
    /// <summary>The base of the program's windows. A window that places itself turns off the restoring of its stored position and size on its first paint.</summary>
    public class FrmBase : FrmCoreBase
    {
        public bool RestorePositionInFirstPaint { get; set; } = true;

        public bool RestoreSizeInFirstPaint { get; set; } = true;

        /// <summary>The window's class name, as the trace names it.</summary>
        protected string ClassName
        {
            get { return GetType().Name; }
        }

        /// <summary>Clears the data bindings of the control and of all controls in it.</summary>
        protected void clearChildBindings(Control c)
        {
            if (c.IsDisposed)
                return;
            c.DataBindings.Clear();
            foreach (Control child in c.Controls)
                clearChildBindings(child);
        }
    }
}
