using System;
using SpExec.WebDrive.Client.WebDriveServer;

namespace SpExec.WebDrive.Client.ErrorHandling
{
	/// <summary>
	/// This class is introduced to provide SpeechExec generic FaultDetails to client.
	/// </summary>
	public class GenericFaultDetail
    {
		/// <summary>
		/// Source Exception
		/// </summary>
		public Exception Exception { get; set; }

		/// <summary>
		/// Dictation File Path
		/// </summary>
		public string DictationFilePath { get; set; }

		/// <summary>
		/// Help link
		/// </summary>
		public HelpReference HelpReference { get; set; }

		/// <summary>
		/// Optional actions
		/// </summary>
		public ActionsToProvide ActionsToProvide { get; set; }
	}
}
