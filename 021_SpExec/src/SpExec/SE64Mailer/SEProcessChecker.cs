/*
 * Watches the calling application's process by id and name once a second and ends the helper when
 * that process is gone. Initialize must be called once to create the singleton; its constructor
 * starts the timer at once. Each tick pauses the timer while it checks, then re-arms it.
 */
using System;
using System.Diagnostics;
using System.Threading;

namespace SpExec.SE64Mailer
{
	class SEProcessChecker
	{
		delegate bool EnumWindowsProcType(IntPtr hWnd, ref IntPtr lParam);
		private const int CheckInterval = 1000;

		/// <summary>
		/// This static reference keeps the checker, and with it the timer, reachable.
		/// </summary>
		private static SEProcessChecker _instance;

		private int _processId;
		private string _processName;

		private Timer _timerCheck;

		internal static void Initialize(int processId, string processName)
		{
			_instance = new SEProcessChecker(processId, processName);
		}

		internal static SEProcessChecker Instance
		{
			get
			{
				return _instance;
			}
		}

		private SEProcessChecker(int processId, string processName)
		{
			Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("SEProcessChecker", "SEProcessChecker", "processId = {0}, processName = {1}", processId, processName);
			_processId   = processId;
			_processName = processName;
			// The timer is armed once assigned; a due time of 0 runs the first check immediately,
			// then every CheckInterval milliseconds.
			_timerCheck  = new Timer(CheckSEExistence, null, Timeout.Infinite, CheckInterval);
			_timerCheck.Change(0, CheckInterval);
		}

		private void CheckSEExistence(object state)
		{
			Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("SEProcessChecker", "CheckSEExistence");
			// The timer is stopped during the check so ticks cannot overlap.
			_timerCheck.Change(Timeout.Infinite, Timeout.Infinite);
			try
			{
				Process seProcess = Process.GetProcessById(_processId);
				// The name comparison catches the case where the id now belongs to a different
				// process.
				if (seProcess == null || seProcess.ProcessName != _processName)
				{
					Program.ExitApplication();
					return;
				}
			}
			catch (ArgumentException)
			{
				// GetProcessById throws ArgumentException when no process has that id.
				Program.ExitApplication();
				return;
			}
			catch {}
			// Other exceptions are ignored, and the timer resumes checking.
			_timerCheck.Change(CheckInterval, CheckInterval);
		} 
	}
}
