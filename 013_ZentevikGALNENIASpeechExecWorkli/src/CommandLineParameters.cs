/*
 * Reads one command-line string into read-only settings: presence flags, an optional SELive
 * subscription paired with user info, a startup wait in seconds and a registry-update XML path.
 * ParseCommandLineString pads the line with blanks, then asks extractParamSection for each
 * option's text. Flags only test that this text is non-empty, while valued options cut their own
 * prefix and convert what remains. Callers must run ParseCommandLineString before reading the
 * properties, which otherwise hold their defaults.
 */
using System;

namespace Zentevik.GALNENIA.SpeechExec.Worklist
{
  /// <summary>
  /// Class to handle SEDict command line parameters
  /// </summary>
  internal sealed class CommandLineParameters
  {
    #region Fields

    private bool m_bSysAdmin;
    private bool m_bUserAdmin;
    private bool m_bHidden;
    private bool m_bDPMProtected;
    private bool m_bViewProtected;
    private bool m_bForcedHiddenMode;
    private bool m_bWaitAtStartup;
    private int m_iWaitAtStartupSeconds;
    private string m_sUpdateRegKeysXMLPath = "";
    private string m_sWaitAtStartupSection = "";

    #endregion Fields

    #region Properties

    /// <summary>
    /// UpdateRegKeys file
    /// </summary>
    internal string UpdateRegKeysXMLPath
    {
      get { return m_sUpdateRegKeysXMLPath; }
    }
    /// <summary>
    /// WaitAtStartup
    /// </summary>
    internal bool WaitAtStartup
    {
      get { return m_bWaitAtStartup; } 
    }

    /// <summary>
    /// WaitAtStartupSeconds
    /// </summary>
    internal int WaitAtStartupSeconds
    {
      get { return m_iWaitAtStartupSeconds; }
    }

    /// <summary>
    /// SysAdmin
    /// </summary>
    internal bool SysAdmin
    {
      get { return m_bSysAdmin; }
    }

    /// <summary>
    /// UserAdmin
    /// </summary>
    internal bool UserAdmin
    {
      get { return m_bUserAdmin; }
    }

    /// <summary>
    /// Hidden
    /// </summary>
    internal bool Hidden
    {
      get { return m_bHidden; }
    }

    /// <summary>
    /// DPMProtected
    /// </summary>
    internal bool DPMProtected
    {
      get { return m_bDPMProtected; }
    }

    /// <summary>
    /// ViewProtected
    /// </summary>
    internal bool ViewProtected
    {
      get { return m_bViewProtected; }
    }

    /// <summary>
    /// ForcedHiddenMode
    /// </summary>
    internal bool ForcedHiddenMode
    {
      get { return m_bForcedHiddenMode; }
    }

    /// <summary>
    /// ActivateSELive
    /// </summary>
    internal bool ActivateSELive { get; private set; }

    /// <summary>
    /// SELiveUserInfo
    /// </summary>
    internal string SELiveUserInfo { get; private set; }

    /// <summary>
    /// SELiveSubscriptionId
    /// </summary>
    internal int SELiveSubscriptionId { get; private set; }

    #endregion Properties

    /// <summary>
    /// Parses the command line parameter string
    /// </summary>
    /// <param name="sCmdLine">The command line</param>
    internal void ParseCommandLineString(string sCmdLine)
    {
      Trace.LogEnter("CommandLineParameters", "ParseCommandLineString", "{0}", sCmdLine);

      // A null line becomes two blanks and sets no option.
      sCmdLine = " " + sCmdLine + " "; // Add blank at beginning and end to be sure that all params start with a blank

      #region Fixed parameters

      // Matching ignores case and needs a blank on both sides, so /H matches but /hx does not.
      m_bHidden = isCommandLineParamPresent(sCmdLine, " /h ");
      m_bDPMProtected = isCommandLineParamPresent(sCmdLine, " /p ");
      m_bViewProtected = isCommandLineParamPresent(sCmdLine, " /v ");
      m_bForcedHiddenMode = isCommandLineParamPresent(sCmdLine, " /forcedhidden ");

      #endregion Fixed parameters

      #region Parameters with value

      // Each result runs from the prefix up to the next blank. For example, " /subscription:42
      // /extra1:abc " yields " /subscription:42", and cutting the 15-character prefix leaves "42".
      string sSELiveSubscriptionId = extractParamSection(sCmdLine, " /subscription:");
      string sSELiveUserInfo   = extractParamSection(sCmdLine, " /extra1:");

      string sSELiveSubscriptionIdWithTags = sSELiveSubscriptionId.Length > 0 ? sSELiveSubscriptionId.Substring(" /subscription:".Length) : "";
      string sSELiveUserInfoWithTags = sSELiveUserInfo.Length > 0 ? sSELiveUserInfo.Substring(" /extra1:".Length) : "";
      int iSELiveSubscriptionId;
      // SELive is activated only when the id parses as an int and the user info is non-empty;
      // otherwise the id and user info keep their earlier values.
      if (int.TryParse(sSELiveSubscriptionIdWithTags, out iSELiveSubscriptionId) && !string.IsNullOrEmpty(sSELiveUserInfoWithTags))
      {
        SELiveSubscriptionId = iSELiveSubscriptionId;
        SELiveUserInfo = sSELiveUserInfoWithTags;
        ActivateSELive = true;
      }
      else
      {
        ActivateSELive = false;
      }

      // This matches the first token that begins with /w, such as /w90. Trimming drops the leading
      // blank so that the two-character prefix can be cut, leaving "90".
      m_sWaitAtStartupSection = extractParamSection(sCmdLine, " /w").Trim();

      if (m_sWaitAtStartupSection != "")
      {
        m_sWaitAtStartupSection = m_sWaitAtStartupSection.Substring(" /w".Trim().Length);

        if (m_sWaitAtStartupSection != "")
        {
          int iSeconds = 0;
          // Values above 60 are capped at 60, so 90 becomes 60, and text that is not a number
          // counts as 0.
          try
          {
            iSeconds = int.Parse(m_sWaitAtStartupSection);
            if (iSeconds > 60)
              iSeconds = 60;
          }
          catch
          {
            iSeconds = 0;
          }
          // A wait of zero or less leaves the wait fields unchanged, so they keep their earlier
          // values.
          if (iSeconds > 0)
          {
            m_iWaitAtStartupSeconds = iSeconds;
            m_bWaitAtStartup = true;
          }
        }
      }

      // Ending at the next " /" rather than at a blank lets the path contain spaces. For example,
      // " /update_regkeys=C:\My Docs\k.xml /h " yields "C:\My Docs\k.xml" once the 16-character
      // prefix is cut.
      m_sUpdateRegKeysXMLPath = extractParamSection(sCmdLine, " /update_regkeys=", " /").Trim();
      if (m_sUpdateRegKeysXMLPath != "")
      {
        m_sUpdateRegKeysXMLPath = m_sUpdateRegKeysXMLPath.Substring(" /update_regkeys=".Trim().Length);
      }

      #endregion Parameters with value
    }

    private bool isCommandLineParamPresent(string sCmdLine, string sParam)
    {
      return extractParamSection(sCmdLine, sParam) != "";
    }

    /// <summary>
    /// Returns the text from the start of sParam up to, but not including, the first sParamEnd
    /// found after it, or an empty string if sParam is absent.
    /// </summary>
    private string extractParamSection(string sCmdLine, string sParam, string sParamEnd = " ")
    {
      if (sCmdLine.Length == 0)
        return "";

      int iParamStart = sCmdLine.IndexOf(sParam, StringComparison.InvariantCultureIgnoreCase);
      if (iParamStart == -1)
        return "";

      // Searching from one past the match start skips the blank that begins sParam. With no end
      // marker, the cut stops before the last character, which is the padding blank when called
      // from ParseCommandLineString.
      int iParamEnd = sCmdLine.IndexOf(sParamEnd, iParamStart + 1, StringComparison.InvariantCultureIgnoreCase);
      if (iParamEnd == -1)
        iParamEnd = sCmdLine.Length - 1;

      return sCmdLine.Substring(iParamStart, iParamEnd - iParamStart);
    }
  }

}
