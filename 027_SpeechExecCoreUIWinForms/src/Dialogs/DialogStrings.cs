using System.Resources;

namespace SpeechExec.Core.UI.WinForms.Dialogs
{
    /// <summary>The texts of the dialogs (DialogStrings.resx).</summary>
    internal static class DialogStrings
    {
        private static ResourceManager s_resourceManager;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (s_resourceManager == null)
                {
                    s_resourceManager = new ResourceManager("SpeechExec.Core.UI.WinForms.Dialogs.DialogStrings", typeof(DialogStrings).Assembly);
                }
                return s_resourceManager;
            }
        }

        internal static string LabelPuk
        {
            get { return ResourceManager.GetString("LabelPuk"); }
        }

        internal static string LabelNewCode
        {
            get { return ResourceManager.GetString("LabelNewCode"); }
        }

        internal static string LabelConfirmCode
        {
            get { return ResourceManager.GetString("LabelConfirmCode"); }
        }

        internal static string MessageCodesDiffer
        {
            get { return ResourceManager.GetString("MessageCodesDiffer"); }
        }

        internal static string MessageWrongPuk
        {
            get { return ResourceManager.GetString("MessageWrongPuk"); }
        }

        internal static string ButtonOK
        {
            get { return ResourceManager.GetString("ButtonOK"); }
        }

        internal static string ButtonCancel
        {
            get { return ResourceManager.GetString("ButtonCancel"); }
        }
    }
}
