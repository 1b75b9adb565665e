/*
 * Opens compiled HTML help topics by starting hh.exe with a -mapid topic number and a help file
 * path built from a directory and a file name. The public Help overloads all lead to the private
 * Help, which rejects topic 0 and missing files with a message box before calling
 * StartHelpProcess. StartHelpProcess first closes the previously tracked help window and then
 * stores the new process id. The Exited handler clears that id when the process ends. Subclasses
 * can change the file name or override the two error dialogs.
 */
using System;
using System.Windows.Forms;
using Zentevik.GALNENIA.SpeechExec;
using SpExec.Core.UI.Resources;

namespace SpeechExec.Core.UI.Help
{
    public class HelpWrapper
    {
        public const string RecognitionWindowHelpFileName = "SpeechExecRecognizer.chm";
        protected string m_sHelpFileName = "";
        private readonly string m_sHelpFileDir;
        /// <summary>
        /// Id of the last started hh.exe process, or 0 when none is tracked; set in
        /// StartHelpProcess and cleared on exit or when a lookup fails.
        /// </summary>
        private int m_helpProcHandle;

        public HelpWrapper(string sHelpFileDirectory, string sHelpFileName)
        {
            Trace.LogEnter("HelpWrapper", "HelpWrapper", "{0}, {1}", new object[] { sHelpFileDirectory, sHelpFileName });
            this.m_sHelpFileDir = sHelpFileDirectory;
            this.m_sHelpFileName = sHelpFileName;
        }

        public void KillHelpProcessIfExists()
        {
            Trace.LogEnter("HelpWrapper", "KillHelpProcessIfExists");
            System.Diagnostics.Process proc = null;

            if (m_helpProcHandle != 0)
            {
                try
                {
                    // GetProcessById throws when no process with that id is running, and the catch
                    // then resets the id to 0.
                    proc = System.Diagnostics.Process.GetProcessById(m_helpProcHandle);
                    if (proc != null)
                    {
                        proc.Exited -= helpProc_Exited;
                        // CloseMainWindow asks the help window to close rather than killing the
                        // process; the exit handler is detached first.
                        proc.CloseMainWindow();
                    }
                }
                catch (Exception)
                {
                    //in case of System.ArgumentException -> process is not running
                    m_helpProcHandle = 0;
                }
                finally
                {
                    // The looked-up Process object is disposed on every path, including after an
                    // exception.
                    if (proc != null)
                    {
                        proc.Dispose();
                    }
                }
            }
        }

        public void Help(int helpID, string sHelpFileDirectory)
        {
            // The directory argument replaces the stored one, while the file name still comes from
            // m_sHelpFileName.
            Help(sHelpFileDirectory, m_sHelpFileName, helpID);
        }

        public virtual void Help(int helpID)
        {
            Help(helpID, m_sHelpFileDir);
        }


        [System.Runtime.InteropServices.DllImport("hhctrl.ocx")]
        static extern bool HtmlHelp(int hWndMain, string lpszHelp, int uCommand, int dwData);


        private void Help(string sDirectory, string sHelpFileName, int iHelpTopic)
        {
            Trace.LogEnter("HelpWrapper", "Help", "{0}, {1}, {2}", new object[] { sDirectory, sHelpFileName, iHelpTopic });

            // Topic 0 counts as missing, so Help(0) shows the warning and starts nothing.
            if (iHelpTopic == 0)
            {
                ShowHelpIDMissingError();
            }
            else
            {
                // For example, directory C:\Help and SpeechExecRecognizer.chm give
                // C:\Help\SpeechExecRecognizer.chm, which must exist before launching.
                string sHelpFilePath = System.IO.Path.Combine(sDirectory, sHelpFileName);
                if (!System.IO.File.Exists(sHelpFilePath))
                {
                    ShowHelpFileNotFoundError(sHelpFilePath);
                }
                else
                {
                    StartHelpProcess(iHelpTopic, sHelpFilePath);
                }
            }
        }

        protected void SetHelpFileName(string newHelpFileName)
        {
            Trace.LogEnter("HelpWrapper", "SetHelpFileName", "{0}", new object[] { newHelpFileName });
            m_sHelpFileName = newHelpFileName;
        }

        protected virtual void ShowHelpFileNotFoundError(string helpFileName)
        {
            Trace.LogEnter("HelpWrapper", "ShowHelpFileNotFoundError", "{0}", new object[] { helpFileName });
            MessageBox.Show(String.Format(Strings.ERROR_HELP_FILE_X_CANNOT_BE_FOUND, helpFileName),
                Strings.ERROR_GENERIC_TITLE, MessageBoxButtons.OK,
                MessageBoxIcon.Exclamation);
        }

        protected virtual void ShowHelpIDMissingError()
        {
            Trace.LogEnter("HelpWrapper", "ShowHelpIDMissingError");
            MessageBox.Show("Topic ID missing?", "Warning", MessageBoxButtons.OK);
        }

        private void helpProc_Exited(object sender, EventArgs e)
        {
            Trace.LogEnter("HelpWrapper", "helpProc_Exited");
            System.Diagnostics.Process exitedProc = (System.Diagnostics.Process)sender;
            // The id is cleared only when it matches the exited process, so an older help process
            // exiting does not erase the id of a newer one.
            if (exitedProc.Id == m_helpProcHandle)
            {
                m_helpProcHandle = 0;
            }
            exitedProc.Dispose();
        }

        private void StartHelpProcess(int helpTopic, string helpFile)
        {
            Trace.LogEnter("HelpWrapper", "StartHelpProcess", "{0}, {1}", new object[] { helpTopic, helpFile });
            KillHelpProcessIfExists();
            // For example, topic 42 and path P give the arguments -mapid 42 "P"; the quotes keep a
            // path with spaces as one argument.
            System.Diagnostics.Process hwTopic = System.Diagnostics.Process.Start("hh.exe",  "-mapid " + helpTopic.ToString() + " \"" + helpFile + "\"");
            m_helpProcHandle = hwTopic.Id;
            hwTopic.Exited += new EventHandler(helpProc_Exited);
            // Exited is raised only when EnableRaisingEvents is true.
            hwTopic.EnableRaisingEvents = true;
        }
    }
}
