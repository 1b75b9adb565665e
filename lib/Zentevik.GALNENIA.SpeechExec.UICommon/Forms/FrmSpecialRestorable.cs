using System.Windows.Forms;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.Forms
{
    /// <summary>A restorable window whose host decides whether the user may resize it.</summary>
    public class FrmSpecialRestorable : FrmBase
    {
        /// <summary>False while the window may not be resized.</summary>
        protected bool _sizeable = true;

        /// <summary>Lets the user resize the window or keeps it at its size.</summary>
        public virtual void SetSizable(bool sizeable)
        {
            _sizeable = sizeable;
            FormBorderStyle = sizeable ? FormBorderStyle.Sizable : FormBorderStyle.FixedSingle;
        }
    }
}
