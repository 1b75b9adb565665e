/*
 * Lists the XML files in a folder. Web drive errors are shown only when the refresh was not
 * started from the background.
 */
using System;
using System.Linq;
using Zentevik.GALNENIA.SpeechExec.Common.Interfaces;
using static Zentevik.GALNENIA.SpeechExec.Worklist.Controllers.DictContWrapper;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms;
using SpExec.WebDrive.Client.Interfaces;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive.Views
{
    public class RefreshFolderView : 
        WebDriveViewBase,
        IRefreshFolderView
    {
        private bool _refreshedFromBackground;

        public RefreshFolderView(IProgressCallback progressForm, bool refreshedFromBackground = false) : base(progressForm)
        {
            _refreshedFromBackground = refreshedFromBackground;
        }

        public string[] GetXmlFilesInFolder(string path)
        {
            string[] fileList = null;
            // ReadFolder fills the array through the ref argument. The suffix test that follows is
            // case-sensitive, so names ending in ".XML" are left out.
            DictFileMan.ReadFolder(ref fileList, path, true);
            return fileList.Where(s => s.EndsWith(".xml")).ToArray();
        }

        protected override void ShowWebDriveErrorSafe(string message)
        {
            // Background refreshes drop the error silently instead of showing a message box.
            if (!_refreshedFromBackground)
            {
                FormManager.MsgBoxError(message);
            }
        }
    }
}
