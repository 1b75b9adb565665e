/*
 * Web drive view for editing dictation properties. It holds the list of opened dictations and lets
 * the caller force the property UI into its locked display.
 */
using Zentevik.GALNENIA.SpeechExec.Common.Interfaces;
using static Zentevik.GALNENIA.SpeechExec.Worklist.Controllers.DictContWrapper;
using SpExec.WebDrive.Client.Interfaces;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive.Views
{
    public class EditDictationPropertiesView :
        WebDriveViewBase,
        IEditDictationPropertiesView
    {
        public string[] OpenedDictations { get; set; }

        public EditDictationPropertiesView()
        {
            
        }

        public EditDictationPropertiesView(IProgressCallback progressForm) :
            base(progressForm)
        { }

        public void SetDictationPropertiesReadOnly()
        {
            // The flag is set on the property UI reached through the static wrapper, so it affects
            // that UI, not only this view.
            Controllers.DictContWrapper.DictPropUI.ShowAsLocked = true;
        }
    }
}
