using System.Windows.Forms;

namespace Zentevik.GALNENIA.SpeechExec.Updater
{
    /// <summary>Finds the window the updater's dialogs belong to.</summary>
    public static class WindowHelpers
    {
        public static OpenForms GetFormManager()
        {
            return new OpenForms();
        }

        /// <summary>The application's open forms.</summary>
        public class OpenForms
        {
            /// <summary>The active form, else the last opened one (null when none is open).</summary>
            public IWin32Window TopMostForm
            {
                get
                {
                    if (Form.ActiveForm != null)
                    {
                        return Form.ActiveForm;
                    }
                    int count = Application.OpenForms.Count;
                    return count > 0 ? Application.OpenForms[count - 1] : null;
                }
            }
        }
    }
}
