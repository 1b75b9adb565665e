using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using SpeechExec.Core.UI.Help;


namespace Zentevik.GALNENIA.SpeechExec.Worklist
{
   internal sealed class Help : HelpWrapper
   {
      #region Static Fields

      private static Help m_I;
      #endregion // Static Fields

      #region Static Methods
      internal static string HELP_FILE_NAME = WorklistMainClass.CommandLineInfo.SysAdmin? "SpeechExecSystemConfiguration.chm" :
                                            WorklistMainClass.CommandLineInfo.UserAdmin? "SpeechExecUserConfiguration.chm":
                                            RoleInfo.IsAuthor ? "SpeechExecWorklistDictate.chm" :"SpeechExecWorklistTranscribe.chm";

      internal static void SetHelpFileType(HelpFileType helpType)
      {
          Trace.LogEnter("Help", "SetHelpFileType");

          switch (helpType)
          {
              case HelpFileType.WorklistDictate:
                  HELP_FILE_NAME = "SpeechExecWorklistDictate.chm";
                  break;

              case HelpFileType.WorklistTranscribe:
                  HELP_FILE_NAME = "SpeechExecWorklistTranscribe.chm";
                  break;

              case HelpFileType.SystemManagementCenter:
                  HELP_FILE_NAME = "SpeechExecSystemConfigurationCenter.chm";
                  break;
          }

          I.SetHelpFileName(HELP_FILE_NAME);
      }
      #endregion // Static Methods

      #region Static Properties

      internal static Help I
      {
         get
         {
            if (m_I == null)
            {
                string helpFilePath = DirectoryHelper.addMissingBackslash(DirectoryHelper.getSpeechExecAppDirectoryForActualLanguage());
                Trace.Log("Helpfile directory:" + helpFilePath);
                m_I = new Help(helpFilePath, HELP_FILE_NAME);
            }

            return m_I;
         }
      }
      #endregion // Static Properties

      #region Ctor

      /// <summary>
      /// constructor, logs on trace
      /// set up help environment
      /// </summary>
      /// <param name="sHelpFileDirectory">directory where the help file resides</param>
      /// <param name="sHelpFileName">file name of the help file for the entire program or for this class</param>
      /// <returns>void</returns>
      private Help(string sHelpFileDirectory, string sHelpFileName):base(sHelpFileDirectory, sHelpFileName)
      {
         Trace.LogEnter("Help", "Help", "{0}, {1}", sHelpFileDirectory, sHelpFileName);
      }
      #endregion // Ctor

      #region Public Functions

      /// <summary>
      /// opens the builtin help or launches the program to display a help file with
      /// the given context id 
      /// also logs on trace
      /// </summary>
      /// <param name="helpID">Context specific help id</param>
      /// <returns>void</returns>
      internal void Show(int helpID)
      {
         Trace.LogEnter("Help", "Show", "{0}", helpID);
         this.Help(helpID);
      }
      #endregion // Functions
   }
}
