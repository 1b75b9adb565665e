using System;

using Zentevik.GALNENIA.SpeechExec.Shared.Exceptions;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Helpers
{
  /// <summary>
  /// Base class for file copy performers
  /// </summary>
  internal abstract class FileCopyPerformerBase
  {

    #region Private data

    private const int FAKE_COPY_TIMER_DEFAULT_INTERVAL_MILLISEC = 300;

    protected String[] m_arrFileSpecs;

    protected FileOpThreadParam m_threadParam;
    protected System.Threading.Timer m_fakeTimer;

    protected string m_sProgressLabelBase = "";
    protected int m_iLastProgressPercent = -1;
    #endregion

    #region Constructor, Destructor

    /// <summary>
    /// Ctor
    /// </summary>
    /// <param name="arrFileSpecs">Full file specs</param>
    /// <param name="threadParam">Thread param</param>
    internal FileCopyPerformerBase(String[] arrFileSpecs, FileOpThreadParam threadParam)
    {
      m_arrFileSpecs = arrFileSpecs;
      m_threadParam = threadParam;
    } // Ctor

    #endregion 

    #region Fake timer related

    /// <summary>
    /// Fake timer callback
    /// </summary>
    protected void copyTimerCallback(object timerStateInfo)
    {
      if (null == m_threadParam || null == m_threadParam.ProgressCallback)
        return;

      if (m_iLastProgressPercent < 100)
        m_iLastProgressPercent++;

      m_threadParam.ProgressCallback.SetProgressLabel(m_sProgressLabelBase + String.Format(" {0}%", m_iLastProgressPercent));

      if (1 == m_threadParam.FileSpecs.Length)
        m_threadParam.ProgressCallback.StepTo(m_iLastProgressPercent);
    } // copyTimerCallback

    /// <summary>
    /// Pause fake timer
    /// </summary>
    protected void pauseFakeTimer()
    {
      if (null != m_fakeTimer)
        m_fakeTimer.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
    } // pauseFakeTimer

    /// <summary>
    /// Restart fake timer
    /// </summary>
    protected void restartFakeTimer()
    {
      if (null != m_fakeTimer)
        m_fakeTimer.Change(0, FAKE_COPY_TIMER_DEFAULT_INTERVAL_MILLISEC);
    } // restartFakeTimer


    /// <summary>
    /// Restart fake timer
    /// </summary>
    protected void restartFakeTimer(int fakeCopyTimerIntervalMillisec)
    {
      if (null != m_fakeTimer)
        m_fakeTimer.Change(0, fakeCopyTimerIntervalMillisec);
    } // restartFakeTimer
    
    #endregion

    #region Properties

    /// <summary>
    /// Thread parameter in which we can recognize what was copied, if user aborted, etc.
    /// </summary>
    public FileOpThreadParam ThreadParam
    {
      get { return m_threadParam; }
    } // ThreadParam
    #endregion

  } // class FileCopyPerformerBase
  
} // namespace Zentevik.GALNENIA.SpeechExec.Worklist.Helpers
