/*
 * Changes the workflow state of a batch of dictation files on a thread-pool worker while a modal
 * progress window is shown, and works out which target states can be offered for one or more
 * dictations. ChangeDictationState packs its arguments into a ChangeDictationStateThreadParam,
 * queues doChangeDictationState and then blocks in ShowDialog. The worker walks the files, handles
 * the WebDrive upload-queue and login cases, and sets each state through ChangeDictationStateVM.
 * It reports exceptions back to the UI thread only through the static _hadError flag. The
 * GetStateOptions overloads build the options for each file, intersect them across a selection and
 * order them with CompareDictationStateOptions.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Zentevik.GALNENIA.SpeechExec.DictController;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Dictation;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;
using Zentevik.GALNENIA.SpeechExec.Worklist.FolderManagement;
using SpExec.Core.UI.Resources;
using SpExec.WebDrive.Client;
using SpExec.WebDrive.Client.Controllers;
using SpExec.WebDrive.Client.ViewModels.MultipleDictationOperations;
using Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement;
using Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive.UploadQueue;
using Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive.Views;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Helpers
{
	/// <summary>
	/// The DictStateHelper class provides methods for dictation state functionality.
	/// </summary>
	public sealed class DictStateHelper
	{
		#region Fields
		/// <summary>
		/// Cleared together with _hadError at the start of every worker run.
		/// </summary>
		private static Exception _threadException;
		/// <summary>
		/// Written by the worker thread and read by the calling thread once the progress dialog has
		/// closed. Because it is static, every call shares it, and each worker run resets it.
		/// </summary>
		private static bool _hadError;
		#endregion

		#region Constructor
		/// <summary>
		/// Every member is static, so the private constructor keeps the class from being
		/// instantiated.
		/// </summary>
		private DictStateHelper()
		{
		}
		#endregion

		#region Public/Internal Methods
		/// <summary>
		/// Runs the state change for all given files and blocks until the progress dialog closes.
		/// After that it shows a single generic error box if the worker caught an exception.
		/// exitAtFirstSpeechDriveError decides whether a WebDrive login failure or a failed state
		/// change stops the whole batch or only skips files.
		/// </summary>
		internal static void ChangeDictationState(string[] arrDictationFiles, enDictationState newState, bool resetPosition,
			bool exitAtFirstSpeechDriveError = true)
		{
			Trace.LogEnter("DictStateHelper", "ChangeDictationState");

			// All inputs travel to the worker in this one object, since QueueUserWorkItem passes a
			// single state argument.
			ChangeDictationStateThreadParam par = new ChangeDictationStateThreadParam();
			par.FileSpecs = arrDictationFiles;
			par.NewState = newState;
			par.ResetDictationPosition = resetPosition;
			par.ExitAtFirstSpeechDriveError = exitAtFirstSpeechDriveError;

			// The using block disposes the progress window only after ShowDialog returns.
			using (FrmProgressWindow frm = new FrmProgressWindow())
			{
				frm.Text = WLStrings.MESSAGE_TITLE_CHANGING_DICT_STATES;
				par.CallbackObject = frm;

				// The work item is queued before ShowDialog, so the files are processed while the
				// modal dialog's message loop keeps the main form responsive.
				System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(doChangeDictationState), par);

				frm.ShowDialog(WorklistMainClass.I.MainForm);
			}
			// Only an exception that escapes the worker's try block sets this flag. Skipped files,
			// login failures and a false result from SetDictationState return or continue without
			// setting it, so they raise no box here.
			if (_hadError)
				FormManager.MsgBox(WLStrings.MESSAGE_ERROR_CHANGING_DICT_STATE,
					Strings.ERROR_GENERIC_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		/// <summary>
		/// Thread-pool body for ChangeDictationState. It reports progress through
		/// par.ProgressCallback, and whichever way it leaves the loop, its finally block refreshes
		/// the entries and calls par.BeginEndCallback.End().
		/// </summary>
		private static void doChangeDictationState(object state)
		{
			Trace.LogEnter("DictStateHelper", "doChangeDictationState");

			ChangeDictationStateThreadParam par = state as ChangeDictationStateThreadParam;
			if (state == null)
				return;

			// Progress runs on a 0 to 100 scale, whatever the number of files.
			par.ProgressCallback.Begin(0, 100);
			string[] fileSpecs = par.FileSpecs;
			ChangeDictationStateView view = new ChangeDictationStateView(par);

			try
			{
				_hadError = false;
				_threadException = null;
				FolderDSManager.I.DictationEventsEnabled = false;
				FormManager.I.WLMain.SetCursor(Cursors.WaitCursor);

				bool loginChecked = false;
				WebDriveUtility webDriveUtility = ObjectFactory.GetInstance<WebDriveUtility>(false);
				ChangeDictationStateVM vm = new ChangeDictationStateVM(view);

				// Worked example: with 4 files, step is 25, so the file at index 2 moves the bar
				// to 50. With an empty array the loop body never runs, and the finally block still
				// refreshes and ends.
				double step = 100d / fileSpecs.Length;

				for (int i = 0; i < fileSpecs.Length; i++)
				{
					// Abort is checked only between files, so a file already being processed is
					// finished first.
					if (par.ProgressCallback.IsAborting)
						break;

					string filePath = fileSpecs[i];
					// Cancelling the read-only prompt skips only this file. The third argument is
					// false for the first file and true for every file after it.
					if (FunctionalityHandlers.showRemoveReadOnlyFlagOfDictation(filePath,
						WLStrings.MESSAGE_CONFIRM_REMOVE_READONLY_FLAG_OF_DICT_BEFORE_CHANGE_STATE, i != 0).UserCanceled)
						continue;

					// Progress and the label are updated before the editability check, so files
					// skipped below still advance the bar.
					par.ProgressCallback.StepTo((int)(i * step));
					par.ProgressCallback.SetProgressLabel(filePath);

					if (!DictContWrapper.isDictPropEditableByUser(filePath))
						continue;

					// Records whether the file was taken out of the WebDrive upload queue; this is
					// passed on to SetDictationState.
					bool dequeued = false;
					if (webDriveUtility.IsWebDrivePath(filePath))
					{
						DequeueResult result = WebDriveQueueUploader.I.DequeueDictationIfInQueue(filePath);
						// With a single file, any blocking queue result ends the whole run. With
						// several files, such results only skip that file.
						if (fileSpecs.Length == 1)
						{
							switch (result)
							{
								case DequeueResult.NotInQueue:
									// A failed login ends the run; the finally block still
									// refreshes the entries and ends the progress window.
									if (!vm.TryLoginToWebDriveIfNeeded(fileSpecs, ErrorHandlingType.AlwaysShowErrors))
										return;
									break;
								case DequeueResult.Dequeued:
									dequeued = true;
									break;
								// ExistsOnServer and the conflict state end the run without a
								// message, while the two upload cases explain themselves to the
								// user first.
								case DequeueResult.ExistsOnServer:
									return;
								case DequeueResult.CannotDequeueIsUploading:
									FormManager.MsgBox(WLStrings.MESSAGE_ERROR_DICTATION_OPERATION_FAILED_BECAUSE_IT_IS_BEING_UPLOADED_TO_SPEECHDRIVE,
										WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
									return;
								case DequeueResult.CannotDequeueIsUploaded:
									FormManager.MsgBox(WLStrings.MESSAGE_ERROR_DICTATION_OPERATION_FAILED_BECAUSE_IT_HAS_BEEN_UPLOADED_TO_SPEECHDRIVE,
										WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
									return;
								case DequeueResult.CannotDequeueIsInConflictState:
									return;
							}
						}
						else
						{
							switch (result)
							{
								// In a batch, files the queue cannot release, or that already
								// exist on the server, are skipped silently.
								case DequeueResult.ExistsOnServer:
								case DequeueResult.CannotDequeueIsUploading:
								case DequeueResult.CannotDequeueIsUploaded:
								case DequeueResult.CannotDequeueIsInConflictState:
									continue;
								case DequeueResult.NotInQueue:
									// Login is attempted only at the first NotInQueue file of the
									// batch. Later NotInQueue files only check whether the
									// ConnectionManager is offline and are skipped if it is.
									if (!loginChecked)
									{
										loginChecked = true;
										// With the exit flag set, a login failure shows all errors
										// and stops the batch. Otherwise only connection errors
										// are shown, and just this file is skipped.
										if (par.ExitAtFirstSpeechDriveError)
										{
											if (!vm.TryLoginToWebDriveIfNeeded(fileSpecs, ErrorHandlingType.AlwaysShowErrors))
												return;
										}
										else if (!vm.TryLoginToWebDriveIfNeeded(fileSpecs, ErrorHandlingType.ShowOnlyConnectionErrors))
										{
											continue;
										}
									}
									else if (ObjectFactory.GetInstance<ConnectionManager>(false).IsOffline)
									{
										continue;
									}
									break;
								case DequeueResult.Dequeued:
									dequeued = true;
									break;
							}
						}
					}

					// A failed state change stops the batch only when ExitAtFirstSpeechDriveError
					// is set. Otherwise the loop goes on to the next file.
					if (!vm.SetDictationState(filePath, dequeued) && par.ExitAtFirstSpeechDriveError)
						return;
				}
			}
			catch (Exception ex)
			{
				// Any exception ends the loop; the flag makes ChangeDictationState show its error
				// box once the dialog closes.
				_hadError = true;
				Trace.LogError(ex);
			}
			finally
			{
				// This block also runs after the early returns inside the try block, so cleanup
				// happens on every exit path.
				par.ProgressCallback.SetProgressLabel(WLStrings.MESSAGE_TEXT_REFRESHING_DICTATION_ENTRIES);
				// Refreshes every requested file, including the skipped ones. Dictation events are
				// switched back on only after the refresh has run.
				FolderDSManager.I.refreshDictationEntries(fileSpecs, false);
				FolderDSManager.I.DictationEventsEnabled = true;
				FormManager.I.WLMain.SetCursor(Cursors.Default);
				// Signals the end of the run through BeginEndCallback; this is the last step of
				// the worker.
				par.BeginEndCallback.End();
			}
		}

		private static void ExtractDraToWav(string draFilePath, string documentName)
		{
			Trace.LogEnter("DictStateHelper", "ExtractDraToWav");
		}

		/// <summary>
		/// Returns the options shared by all selected dictations. isSR, currStates and filePaths
		/// are read by the same index, so each must be at least as long as filePaths. With no
		/// paths, states stays null and SortStateOptions passes null to the List constructor, which
		/// throws ArgumentNullException.
		/// </summary>
		public static List<DictationStateOption> GetStateOptions(bool isAuthor, bool[] isSR, bool dragonAvailableAndEnabled,
			enDictationState[] currStates, string[] filePaths)
		{
			Trace.LogEnter("DictStateHelper", "GetStateOptions");

			List<DictationStateOption> states = null;

			for (int i = 0; i < filePaths.Length; i++)
			{
				// The first file's list becomes the base; each later file can only remove entries
				// from it.
				List<DictationStateOption> curr = GetStateOptions(isAuthor, isSR[i], dragonAvailableAndEnabled, currStates[i], filePaths[i]);
				if (i == 0)
				{
					states = curr;
					continue;
				}

				// Walking backwards lets RemoveAt drop entries without shifting the indices still
				// to be checked.
				for (int j = states.Count - 1; j >= 0; j--)
				{
					bool found = false;
					foreach (DictationStateOption ss in curr)
					{
						if (ss.Equals(states[j]))
						{
							// When both lists hold a matching option, a non-empty warning from the
							// later file replaces the stored one. A pair with two non-empty
							// warnings therefore ends up with the last file's text.
							if (!string.IsNullOrEmpty(ss.WarningMessage))
								states[j].WarningMessage = ss.WarningMessage;
							found = true;
							break;
						}
					}
					if (found)
						continue;

					//There are dictations, that don't support all state options
					states.RemoveAt(j);
					// Once nothing is common, the loop stops early and returns the empty list
					// unsorted.
					if (states.Count == 0)
						return states;
				}
			}

			// Example: for an author, a TranscriptionPending non-IsDragonDictation file offers
			// four states. An IsDragonDictation file with dragonAvailableAndEnabled false offers
			// only DictationInProgress and TranscriptionFinished, so for both files only those two
			// remain, matched by DictationStateOption.Equals.
			return SortStateOptions(states);
		}

		/// <summary>
		/// Builds the options for one file from its current state, the author role, whether
		/// DirectoryHelper.IsDragonDictation is true for the path and dragonAvailableAndEnabled.
		/// The warning text is attached to CorrectionSuspended and SpeechRecognitionPending only
		/// for IsDragonDictation files that have dragonAvailableAndEnabled.
		/// </summary>
		public static List<DictationStateOption> GetStateOptions(bool isAuthor, bool isSR, bool dragonAvailableAndEnabled, enDictationState currState, string filePath)
		{
			Trace.LogEnter("DictStateHelper", "GetStateOptions");

			List<DictationStateOption> stateOptions = new List<DictationStateOption>();
			bool isDragon = DirectoryHelper.IsDragonDictation(filePath);

			// Any current state without a case here yields an empty list.
			switch (currState)
			{
				case enDictationState.TranscriptionPending:
					if (isAuthor)
					{
						if (!isDragon)
						{
							stateOptions.Add(new DictationStateOption(enDictationState.DictationInProgress));
							stateOptions.Add(new DictationStateOption(enDictationState.DictationSuspended));//not as in dictcontroller explanation, but SE does it like that
							stateOptions.Add(new DictationStateOption(enDictationState.TranscriptionSuspended));
							stateOptions.Add(new DictationStateOption(enDictationState.TranscriptionFinished));
						}
						else
						{
							if (dragonAvailableAndEnabled)
							{
								stateOptions.Add(new DictationStateOption(enDictationState.DictationInProgress));
								stateOptions.Add(new DictationStateOption(enDictationState.CorrectionSuspended, WLStrings.MESSAGE_WARNING_CHANGING_STATE_WILL_CONVERT_DRA_TO_WAV));
								stateOptions.Add(new DictationStateOption(enDictationState.SpeechRecognitionPending, WLStrings.MESSAGE_WARNING_CHANGING_STATE_WILL_CONVERT_DRA_TO_WAV));
								stateOptions.Add(new DictationStateOption(enDictationState.TranscriptionFinished));
							}
							else//if not available or not enabled, only allow revert to NEW, no extraction
							{
								stateOptions.Add(new DictationStateOption(enDictationState.DictationInProgress));
								stateOptions.Add(new DictationStateOption(enDictationState.TranscriptionFinished));
							}
						}
					}
					else
					{
						if (!isDragon)
						{
							stateOptions.Add(new DictationStateOption(enDictationState.DictationSuspended));
							stateOptions.Add(new DictationStateOption(enDictationState.TranscriptionSuspended));//not as in dictcontroller explanation, but SE does it like that
							stateOptions.Add(new DictationStateOption(enDictationState.TranscriptionFinished));
						}
						else
						{
							//It has been discussed not to convert DRA if the dictation was moved to In progress
							stateOptions.Add(new DictationStateOption(enDictationState.TranscriptionFinished));
						}
					}
					break;
				case enDictationState.DictationInProgress://on resetall, move to In work new
					if (isAuthor)
					{
						if (!isDragon)
						{
							stateOptions.Add(new DictationStateOption(enDictationState.DictationInProgress));
							stateOptions.Add(new DictationStateOption(enDictationState.DictationSuspended));
							stateOptions.Add(new DictationStateOption(enDictationState.TranscriptionSuspended));
							stateOptions.Add(new DictationStateOption(enDictationState.TranscriptionFinished));
						}
						else//we can not get back desktop recording, because most likely it is deleted on file system level
						{
							if (dragonAvailableAndEnabled)
							{
								stateOptions.Add(new DictationStateOption(enDictationState.TranscriptionFinished));
								stateOptions.Add(new DictationStateOption(enDictationState.DictationInProgress));
								stateOptions.Add(new DictationStateOption(enDictationState.CorrectionSuspended, WLStrings.MESSAGE_WARNING_CHANGING_STATE_WILL_CONVERT_DRA_TO_WAV));
								stateOptions.Add(new DictationStateOption(enDictationState.SpeechRecognitionPending, WLStrings.MESSAGE_WARNING_CHANGING_STATE_WILL_CONVERT_DRA_TO_WAV));
							}
							else
							{
								stateOptions.Add(new DictationStateOption(enDictationState.DictationInProgress));
								stateOptions.Add(new DictationStateOption(enDictationState.TranscriptionFinished));
							}
						}
					}
					else
					{
						if (!isDragon)
						{
							stateOptions.Add(new DictationStateOption(enDictationState.DictationSuspended));
							stateOptions.Add(new DictationStateOption(enDictationState.TranscriptionSuspended));
							stateOptions.Add(new DictationStateOption(enDictationState.TranscriptionFinished));
						}
						else//we can not get back desktop recording, because most likely it is deleted on file system level
						{
							stateOptions.Add(new DictationStateOption(enDictationState.TranscriptionFinished));
						}
					}
					break;
				// For these three states an IsDragonDictation file gets no options at all, whether
				// or not the user is the author.
				case enDictationState.DictationFinished:
				case enDictationState.DictationSuspended:
				case enDictationState.TranscriptionSuspended:
					if (isAuthor)
					{
						if (!isDragon)
						{
							stateOptions.Add(new DictationStateOption(enDictationState.DictationInProgress));
							stateOptions.Add(new DictationStateOption(enDictationState.DictationSuspended));
							stateOptions.Add(new DictationStateOption(enDictationState.TranscriptionSuspended));
							stateOptions.Add(new DictationStateOption(enDictationState.TranscriptionFinished));
						}
					}
					else
					{
						if (!isDragon)
						{
							stateOptions.Add(new DictationStateOption(enDictationState.DictationSuspended));
							stateOptions.Add(new DictationStateOption(enDictationState.TranscriptionSuspended));
							stateOptions.Add(new DictationStateOption(enDictationState.TranscriptionFinished));
						}
					}
					break;
				// These three correction and recognition states give the same three options,
				// regardless of role or file type.
				case enDictationState.CorrectionSuspended:
				case enDictationState.CorrectionInProgress:
				case enDictationState.SpeechRecognitionPending:
					stateOptions.Add(new DictationStateOption(enDictationState.TranscriptionFinished));
					stateOptions.Add(new DictationStateOption(enDictationState.CorrectionSuspended));
					stateOptions.Add(new DictationStateOption(enDictationState.SpeechRecognitionPending));
					break;
				// isSR is read only in this case; for a non-IsDragonDictation file it swaps the
				// dictation states for the correction and recognition states.
				case enDictationState.TranscriptionFinished:
					if (isAuthor)
					{
						if (!isDragon)
						{
							if (!isSR)
							{
								stateOptions.Add(new DictationStateOption(enDictationState.DictationInProgress));
								stateOptions.Add(new DictationStateOption(enDictationState.DictationSuspended));
								stateOptions.Add(new DictationStateOption(enDictationState.TranscriptionSuspended));
								stateOptions.Add(new DictationStateOption(enDictationState.TranscriptionFinished));
							}
							else
							{
								stateOptions.Add(new DictationStateOption(enDictationState.CorrectionSuspended));
								stateOptions.Add(new DictationStateOption(enDictationState.SpeechRecognitionPending));
								stateOptions.Add(new DictationStateOption(enDictationState.TranscriptionFinished));
							}
						}
						else
						{
							if (dragonAvailableAndEnabled)
							{
								stateOptions.Add(new DictationStateOption(enDictationState.DictationInProgress));
								stateOptions.Add(new DictationStateOption(enDictationState.CorrectionSuspended, WLStrings.MESSAGE_WARNING_CHANGING_STATE_WILL_CONVERT_DRA_TO_WAV));
								stateOptions.Add(new DictationStateOption(enDictationState.SpeechRecognitionPending, WLStrings.MESSAGE_WARNING_CHANGING_STATE_WILL_CONVERT_DRA_TO_WAV));
								stateOptions.Add(new DictationStateOption(enDictationState.TranscriptionFinished));
							}
							else
							{
								stateOptions.Add(new DictationStateOption(enDictationState.DictationInProgress));
								stateOptions.Add(new DictationStateOption(enDictationState.TranscriptionFinished));
							}
						}
					}
					else
					{
						if (!isDragon)
						{
							if (!isSR)
							{
								stateOptions.Add(new DictationStateOption(enDictationState.DictationSuspended));
								stateOptions.Add(new DictationStateOption(enDictationState.TranscriptionSuspended));
								stateOptions.Add(new DictationStateOption(enDictationState.TranscriptionFinished));
							}
							else
							{
								stateOptions.Add(new DictationStateOption(enDictationState.CorrectionSuspended));
								stateOptions.Add(new DictationStateOption(enDictationState.SpeechRecognitionPending));
								stateOptions.Add(new DictationStateOption(enDictationState.TranscriptionFinished));
							}
						}
						else
						{
							//It has been discussed not to convert DRA if the dictation was moved to In progress
							stateOptions.Add(new DictationStateOption(enDictationState.TranscriptionFinished));
						}
					}
					break;
			}

			return SortStateOptions(stateOptions);
		}

		/// <summary>
		/// Sorts a copy, so the caller's list is left unchanged.
		/// </summary>
		public static List<DictationStateOption> SortStateOptions(List<DictationStateOption> inStates)
		{
			List<DictationStateOption> ret = new List<DictationStateOption>(inStates);
			ret.Sort(CompareDictationStateOptions);
			return ret;
		}
		#endregion

		#region Private Static methods
		/// <summary>
		/// Orders options by the integer value of State, except that TranscriptionFinished always
		/// comes after every other state apart from TranscriptionPending, which it precedes.
		/// </summary>
		private static int CompareDictationStateOptions(DictationStateOption s1, DictationStateOption s2)
		{
			int i1 = (int)s1.State;
			int i2 = (int)s2.State;

			if (i1 == i2)
			{
				return 0;
			}

			// Example: comparing TranscriptionFinished with DictationInProgress returns 1, so
			// DictationInProgress is listed first.
			if (s1.State == enDictationState.TranscriptionFinished)
			{
				if (s2.State == enDictationState.TranscriptionPending)
				{
					return -1; // edited first, then new
				}

				return 1;// edited last but new
			}

			if (s2.State == enDictationState.TranscriptionFinished)
			{
				if (s1.State == enDictationState.TranscriptionPending)
				{
					return 1; //edited first, then new
				}

				return -1; // edited last but new
			}

			if (i1 < i2)
			{
				return -1;
			}
			else
			{
				return 1;
			}
		}
		#endregion
	}
}
