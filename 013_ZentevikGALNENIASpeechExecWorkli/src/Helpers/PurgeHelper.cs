/*
 * Deletes aged dictations from the user's archive and backup folders on a thread-pool worker while
 * a modal progress window is shown. startPurge builds a PurgeThreadParam with one entry per
 * selected folder and returns early when none of those folders exists; otherwise it queues Purge
 * and blocks in ShowDialog. Purge counts the progress steps, then dispatches each entry: archive
 * subfolders are judged by the date in their name, and the backup folder by the write times of
 * each dictation's files. Both paths end in deleteDictationDirectory, which recurses into
 * subfolders, deletes the dictation files and removes directories left empty.
 */
using System;
using System.IO;
using Zentevik.GALNENIA.SpeechExec.Common.Interfaces;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.DictController;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Helpers
{
	internal sealed class PurgeHelper
	{
		internal PurgeHelper()
		{ }

		///////////////////////////////////////////////////////////////////
		internal static void startPurge(bool bPurgeArchive, int iArchiveDays, bool bArchiveKeepDocs, bool bPurgeBackup, int iBackupDays, bool bBackupKeepDocs)
		{
			Trace.LogEnter("PurgeHelper", "startPurge");

			// prepare purge thread parameters
			PurgeThreadParam objThreadParam = new PurgeThreadParam();

			// The archive path depends on the role: authors purge the author archive folder,
			// everyone else the transcription archive folder.
			if (bPurgeArchive)
			{
				objThreadParam.Folders.Add(new PurgeThreadParam.PurgeFolderData()
				{
					FolderType = PurgeThreadParam.FolderType.Archive,
					FolderPath = UserSettController.QuickAccess.GetLocalFolderPathForType(RoleInfo.IsAuthor ? Common.IDs.FolderType.AUTH_ARCHIVE_FOLDER : Common.IDs.FolderType.TRAN_ARCHIVE_FOLDER),
					Days = iArchiveDays,
					KeepDocs = bArchiveKeepDocs,
				});
			}
			if (bPurgeBackup)
			{
				objThreadParam.Folders.Add(new PurgeThreadParam.PurgeFolderData()
				{
					FolderType = PurgeThreadParam.FolderType.Backup,
					FolderPath = UserSettController.QuickAccess.USER_BACKUP_PATH,
					Days = iBackupDays,
					KeepDocs = bBackupKeepDocs,
				});
			}

			// GUI
			bool bSomeFolderExists = false;
			// A missing folder only logs a warning and stays in the list; the purge methods skip
			// missing or null paths again on the worker thread.
			for (int i = 0; i < objThreadParam.Folders.Count; i++)
			{
				string folderPath = objThreadParam.Folders[i].FolderPath;
				if (folderPath == null || !DirectoryHelper.directoryExists(folderPath))
				{
					Trace.LogWarning(string.Format("PurgeHelper.startPurge: directory \"{0}\" doesn't exist!", folderPath));
				}
				else
				{
					bSomeFolderExists = true;
				}
			}
			// If neither folder exists, nothing is queued and no progress window is opened.
			if (!bSomeFolderExists)
			{
				// Not a single folder exists ... do not show the dialog with zero progress bar ...
				return;
			}

			Trace.Log("startPurge");
			using (FrmProgressWindow pw = new FrmProgressWindow())
			{
				pw.CancelButtonEnabled = true;
				pw.Text = WLStrings.PROGRESS_TITLE_PURGING;
				objThreadParam.CallbackObject = pw;

				// The work is queued before ShowDialog, so Purge runs while the modal window pumps
				// messages; the window is disposed when the using block ends, after the dialog
				// returns.
				System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(Purge), objThreadParam);

				pw.ShowDialog(WorklistMainClass.I.MainForm);
			}
		}
		///////////////////////////////////////////////////////////////////
		private static DateTime Parse(string a_sDate)
		{
			// Reads the first eight characters as four-digit year, two-digit month and two-digit
			// day; a shorter or non-numeric string or an impossible date throws, and
			// PurgeArchiveDirectory treats that as an undated folder that is kept.
			return new DateTime(System.Convert.ToInt32(a_sDate.Substring(0, 4)),
				System.Convert.ToInt32(a_sDate.Substring(4, 2)),
				System.Convert.ToInt32(a_sDate.Substring(6, 2)));
		}

		///////////////////////////////////////////////////////////////////
		private static void deleteDictationDirectory(
			string dirPath,
			bool deleteAttachedDocs,
			DateTime deleteBefore,
			bool deleteRootDirectory)
		{
			Trace.LogEnter("PurgeHelper", "deleteDictationDirectory");

			// Children are handled first, so a subfolder emptied by its own call is already gone
			// when this directory checks whether it is empty.
			string[] subDirectories = Directory.GetDirectories(dirPath);
			foreach (string subDirectory in subDirectories)
				deleteDictationDirectory(subDirectory, deleteAttachedDocs, deleteBefore, true);

			GetDictationPropertiesOfAllFilesResult objResult = DictContWrapper.DictPropController.GetDictationPropertiesOfAllFiles(dirPath, true/*bOnlyAttachedDoc*/, false/*bIncludeExtFileData*/, false/*bIncludeSintrVersion*/);

			if (objResult != null)
			{
				foreach (IDictationProperty dictProp in objResult.DictationProperties)
				{
					if (dictProp != null)
					{
						// DateTime.MaxValue means delete every dictation found without checking
						// file times; the archive path passes it because the folder's date has
						// already decided.
						if (deleteBefore != DateTime.MaxValue)
						{
							// Calculate the latest modification time of any relevant file/document in this dictation.
							// If this means that there have been no modifications for some days, delete the whole dictation:
							DateTime latestModificationTime = GetLatestModificationTimeOfDictation(dictProp, dirPath);
							// Any file of the dictation written on or after the cutoff keeps the
							// whole dictation, including its attached document.
							if (latestModificationTime >= deleteBefore)
								continue; // don't delete dictation/document if there have been some modifications during the period in question
						}

						{
							// First, delete the main dictation file and its XML property file:
							DirectoryHelper.deleteFileSafe(dictProp.DictationFileName);
							DirectoryHelper.deleteFileSafe(dictProp.XMLFileName);

							// Then delete the Special Instruction file if it exists:
							if (!string.IsNullOrEmpty(dictProp.SpecialInstructionFileName) && DirectoryHelper.CommonFastFileExists(dictProp.SpecialInstructionFileName))
								DirectoryHelper.deleteFileSafe(dictProp.SpecialInstructionFileName);

							// Finally, delete any attached document:
							if (deleteAttachedDocs && !string.IsNullOrEmpty(dictProp.MainDocumentFileName))
							{
								string mainDocumentFileSpec = Path.Combine(dirPath, dictProp.MainDocumentFileName);
								if (DirectoryHelper.CommonFastFileExists(mainDocumentFileSpec))
									DirectoryHelper.deleteFileSafe(mainDocumentFileSpec);
							}
						}
					}
				}
			}

			// Only a directory with no files and no subdirectories left is removed; the backup
			// path passes false, so the backup root itself is never deleted.
			if (deleteRootDirectory && Directory.GetFiles(dirPath).Length == 0 && Directory.GetDirectories(dirPath).Length == 0)
				Directory.Delete(dirPath);
		}
		///////////////////////////////////////////////////////////////////
		private static void Purge(object threadParam)
		{
			Trace.LogEnter("PurgeHelper", "Purge");
			PurgeThreadParam objThreadParam = threadParam as PurgeThreadParam;
			if (objThreadParam == null)
				return;

			try
			{
				// Both flags are reset so that a failure before counting leaves PurgeStarted
				// false, and an exception during deletion leaves PurgeFinished false.
				objThreadParam.PurgeStarted = false;
				objThreadParam.PurgeFinished = false;

				// set progress bar in Purge dialog
				int iTotalFolderCount = 0;
				foreach (PurgeThreadParam.PurgeFolderData folData in objThreadParam.Folders)
				{
					switch (folData.FolderType)
					{
					case PurgeThreadParam.FolderType.Archive:
						if (folData.FolderPath == null || !Directory.Exists(folData.FolderPath))
							break;
						// This uses the same pattern as PurgeArchiveDirectory, so there is one
						// step for each archive subfolder that will be visited.
						string[] dirArch = Directory.GetDirectories(folData.FolderPath, "ARCH_*.");
						iTotalFolderCount = iTotalFolderCount + dirArch.Length;
						break;
					case PurgeThreadParam.FolderType.Backup:
						// The whole backup folder is one progress step, matching the single
						// Increment in PurgeBackupDirectory.
						iTotalFolderCount = iTotalFolderCount + 1;
						break;
					}
				}

				// The range runs from zero to the summed count; for example, five ARCH_ subfolders
				// plus a backup folder give six steps.
				objThreadParam.ProgressCallback.Begin(0, iTotalFolderCount);
				objThreadParam.PurgeStarted = true;

				foreach (PurgeThreadParam.PurgeFolderData folData in objThreadParam.Folders)
				{
					switch (folData.FolderType)
					{
					case PurgeThreadParam.FolderType.Archive:
						PurgeArchiveDirectory(folData, objThreadParam.ProgressCallback);
						break;
					case PurgeThreadParam.FolderType.Backup:
						PurgeBackupDirectory(folData, objThreadParam.ProgressCallback);
						break;
					}
				}

				// Abort is only logged; the folders already processed stay deleted.
				if (objThreadParam.ProgressCallback.IsAborting)
					Trace.LogUsage("Purging has been aborted.");

				objThreadParam.PurgeFinished = true;
			}
			catch (System.Exception exc)
			{
				Trace.LogError(exc);
			}
			finally
			{
				// Runs whether purging succeeded, aborted or threw, so the progress window is told
				// to end in every case.
				objThreadParam.BeginEndCallback.End();
			}
		}
		///////////////////////////////////////////////////////////////////
		static void PurgeArchiveDirectory(PurgeThreadParam.PurgeFolderData folderData, object progressObject)
		{
			IProgressCallback progressCallback = progressObject as IProgressCallback;

			try
			{
				Trace.LogEnter("PurgeHelper", "PurgeArchiveDirectory");

				if (folderData == null || folderData.FolderType != PurgeThreadParam.FolderType.Archive)
					return;

				// See issue 2012-07-11 (SEPC-302): Empty archive folder causes application to crash
				if (folderData.FolderPath == null || !Directory.Exists(folderData.FolderPath))
					return;

				string[] dirArch = Directory.GetDirectories(folderData.FolderPath, "ARCH_*.");
				if (dirArch.Length == 0)
					return;

				DateTime objCurDate = DateTime.Today;

				foreach (string dir in dirArch)
				{
					try
					{
						// Abort is checked before each subfolder, so the subfolder being deleted
						// when cancel is pressed is still finished.
						if (progressCallback.IsAborting)
							break;

						progressCallback.SetProgressLabel(DirectoryHelper.getLastDirectoryName(dir));
						// The date text is whatever follows the last "ARCH_" in the path, matched
						// case-insensitively, and it goes to Parse.
						progressCallback.Increment(1);

						// extract date from directory name
						String sFileDate = dir.Substring(dir.LastIndexOf("ARCH_", StringComparison.CurrentCultureIgnoreCase) + 5);
						bool bDateOk = false;
						// MaxValue together with bDateOk false means a folder whose name cannot be
						// parsed is never deleted.
						DateTime jobDate = DateTime.MaxValue;
						try
						{
							jobDate = Parse(sFileDate);
							bDateOk = true;
						}
						catch
						{
						}

						// check if directories need to be deleted
						if (bDateOk && (jobDate.AddDays(folderData.Days) < objCurDate))
						{
							// A folder is removed when its date plus Days falls strictly before
							// today: with Days 30, a folder dated 31 days ago is deleted, but one
							// dated exactly 30 days ago is kept. KeepDocs is inverted into the
							// delete-documents flag.
							deleteDictationDirectory(dir, !folderData.KeepDocs, DateTime.MaxValue, true);
						}
					}
					catch (System.Exception exc)
					{
						// A failure in one subfolder is logged and the loop continues with the
						// next.
						Trace.LogError(exc);
					}
				}
			}
			catch (System.Exception exc)
			{
				Trace.LogError(exc);
			}
		}
		///////////////////////////////////////////////////////////////////
		static void PurgeBackupDirectory(PurgeThreadParam.PurgeFolderData folderData, IProgressCallback progressCallback)
		{
			try
			{
				Trace.LogEnter("PurgeHelper", "PurgeBackupDirectory");

				if (folderData == null || folderData.FolderType != PurgeThreadParam.FolderType.Backup)
					return;

				// See issue 2012-07-11 (SEPC-302): Empty archive folder causes application to crash
				if (folderData.FolderPath == null || !Directory.Exists(folderData.FolderPath))
					return;

				progressCallback.SetProgressLabel(DirectoryHelper.getLastDirectoryName(folderData.FolderPath));
				progressCallback.Increment(1);

				// The cutoff is midnight today minus Days; with Days 7, a dictation whose newest
				// file was written before midnight seven days ago is deleted.
				deleteDictationDirectory(folderData.FolderPath, !folderData.KeepDocs, DateTime.Today.AddDays(-folderData.Days), false);
			}
			catch (System.Exception exc)
			{
				Trace.LogError(exc);
			}
		}
		///////////////////////////////////////////////////////////////////
		private static DateTime GetLatestModificationTimeOfDictation(IDictationProperty dictProp, string dirPath)
		{
			Trace.LogEnter("PurgeHelper", "GetLatestModificationTimeOfDictation");

			// Starts from the dictation file's write time and raises it with the XML, special
			// instruction and main document times when those files exist.
			DateTime latestModificationTime = File.GetLastWriteTime(dictProp.DictationFileName);
			if (!string.IsNullOrEmpty(dictProp.XMLFileName) && DirectoryHelper.CommonFastFileExists(dictProp.XMLFileName))
				latestModificationTime = GetLatestModificationTime(latestModificationTime, File.GetLastWriteTime(dictProp.XMLFileName));
			if (!string.IsNullOrEmpty(dictProp.SpecialInstructionFileName) && DirectoryHelper.CommonFastFileExists(dictProp.SpecialInstructionFileName))
				latestModificationTime = GetLatestModificationTime(latestModificationTime, File.GetLastWriteTime(dictProp.SpecialInstructionFileName));
			if (!string.IsNullOrEmpty(dictProp.MainDocumentFileName))
			{
				string mainDocumentFileSpec = Path.Combine(dirPath, dictProp.MainDocumentFileName);
				if (DirectoryHelper.CommonFastFileExists(mainDocumentFileSpec))
					latestModificationTime = GetLatestModificationTime(latestModificationTime,
						File.GetLastWriteTime(mainDocumentFileSpec));
			}

			return latestModificationTime;
		}
		///////////////////////////////////////////////////////////////////
		private static DateTime GetLatestModificationTime(DateTime latestModificationTime, DateTime lastWriteTime)
		{
			// Returns the later of the two times; equal times keep the current value.
			if (lastWriteTime > latestModificationTime)
				latestModificationTime = lastWriteTime;

			return latestModificationTime;
		}
	}
}
