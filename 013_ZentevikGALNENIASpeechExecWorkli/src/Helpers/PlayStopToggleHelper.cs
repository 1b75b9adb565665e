using System;
using System.Collections.Specialized;
using System.Windows.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement;
using LMP = Zentevik.GALNENIA.SpeechExec.Dictation;


namespace Zentevik.GALNENIA.SpeechExec.Worklist.Helpers
{
	////////////////////////////////////////////////////////////////
	// This is a helper class for the "Play/Stop dictation"
	// toolbar button.
	////////////////////////////////////////////////////////////////
	internal sealed class PlayStopToggleHelper
	{
		private PlayStopToggleHelper()
		{
		}
		internal static bool IsDraPlayEnabled()
		{
			return false;
		}
		////////////////////////////////////////////////////////
		static internal void stop()
		{
			// 23/4/2007: BatchSR: check needed as "stop" is also called when stopping batchSRing
			if (!_isPlaying)
				return;

			try
			{
				if (PlayRecController.I.Dictation != null &&
					PlayRecController.I.Dictation.State == LMP.enAudioState.PLAY)
				{
					removePlayStopToggleStopStateEvent();
				}
			}
			catch (System.Exception e)
			{
				Trace.LogError(e);
			}
			finally
			{
				_isPlaying = false;
			}
		}
		////////////////////////
		static internal void playSelectedDictation(bool isSpecialInstruction)
		{
			Trace.LogEnter("PlayStopToggleHelper", "playSelectedDictation");

			playSelectedDictation(null, isSpecialInstruction);
		}
		////////////////////////
		static internal void playSelectedDictation(string sDictFileSpec, bool isSpecialInstruction)
		{
			Trace.LogEnter("PlayStopToggleHelper", "playSelectedDictation");

			if (PlayRecController.I.IsPlayerVisible)
			{
				return;
			}

			// 19/4/2007: BatchSR: check needed for toolbar update
			m_bUpdateMainToolbar = (sDictFileSpec == null);

			// 24 apr 2007: BatchSR: In Batch_SR mode the user is allowed to press the stop button rather than playback the dictation ...
			// this is because whatever the button state is, it is toggled after the stop attempt,
			// thus having a button state which doesn't correspond to the actual state
			bool bCurrentPlayCheckState = false;
			bool bCurrentPlaySICheckState = false;
			if (m_bUpdateMainToolbar)
			{
				bCurrentPlayCheckState = MainToolbarController.getStateToolCheckedState(FunctionalityID.MNU_FILE_PLAY_STOP_DICT_TOGGLE.ID);
				bCurrentPlaySICheckState = MainToolbarController.getStateToolCheckedState(FunctionalityID.MNU_FILE_PLAY_SPEC_INSTR.ID);
			}

			// 27 apr 2007: If the normal player is open and playing, do not handle the play/stop button. 
			// This is for Batch_SR. The player controller sets this flag when playing back a file.
			bool bCanPlaybackDictation = false;
			if (!m_bUpdateMainToolbar && PlayRecController.I.IsFileOpen)
				bCanPlaybackDictation = true;

			// here we stop in any case so that we can play file ... but if toggle button was pressed, restore idle state
			stop();

			removePlayStopToggleStartStateEvent(true);
			removePlayStopToggleStopStateEvent();

			//19/4/2007 BatchSR: check needed
			if (m_bUpdateMainToolbar)
			{
				// 24 apr 2007: BatchSR: In Batch_SR mode the user is allowed to press the stop button rather than playback the dictation ...
				// this is because whatever the button state is, it is toggled after the stop attempt,
				// thus having a button state which doesn't correspond to the actual state
				if (isSpecialInstruction && bCurrentPlaySICheckState ||
						!isSpecialInstruction && bCurrentPlayCheckState)
				{
					return;
				}
			}

			if (bCanPlaybackDictation)
				return;

			try
			{
				if (sDictFileSpec == null)
				{
					FileListController oFileListCtrl = MainGridController.ActiveController as FileListController;
					if (oFileListCtrl == null)
					{
						System.Windows.Forms.MessageBox.Show("PlayStopToggleHelper.playSelectedDictation() problem");
						return;
					}
					sDictFileSpec = oFileListCtrl.SelectedDictationFileSpec;
				}

				if (String.IsNullOrEmpty(sDictFileSpec))
					return;

				if (!Common.Utility.DirectoryHelper.CommonFastFileExists(sDictFileSpec))
				{
					throw new System.IO.FileNotFoundException(string.Format(Common.Resources.CommonStrings.MESSAGE_ERROR_FILE_CANNOT_BE_FOUND, sDictFileSpec));
				}

				if (Core.ObjectFactory.GetInstance<SpExec.WebDrive.Client.WebDriveUtility>().IsWebDrivePath(sDictFileSpec))
				{
					// do download
					SpExec.WebDrive.Client.ThreadParams.SingleDictationOperationThreadParam threadParam = new SpExec.WebDrive.Client.ThreadParams.SingleDictationOperationThreadParam(sDictFileSpec);
					WebDrive.WebDriveProcess wdProcess = new WebDrive.WebDriveProcess();
					wdProcess.Start(PlaybackDictationOnWebDrive, threadParam, false, true);
					if (threadParam.IsAborted)
					{
						// we refresh dictation entry because it can be failed because the webdrive file path
						FolderManagement.FolderDSManager.I.refreshDictationEntry(sDictFileSpec);
						return;
					}
					sDictFileSpec = threadParam.DictationFileSpec;
				}
				if (Worklist.Workflow.WorkflowManager.isDictationEncrypted(sDictFileSpec))
				{
					Forms.FormManager.MsgBoxError(Resources.WLStrings.MESSAGE_ERROR_ENCRYPTED_DICTATION_CANNOT_BE_OPENED);
					return;
				}

				if (M4AConvertHelper.IsM4aFile(sDictFileSpec))
				{
					Common.Utility.DirectoryHelper.createDirectorySafe(Common.Utility.DirectoryHelper.M4aConversionTempPath);
					string sOutputWavFilePath = System.IO.Path.Combine(Common.Utility.DirectoryHelper.M4aConversionTempPath, System.IO.Path.GetFileNameWithoutExtension(sDictFileSpec) + ".wav");
					new M4AConvertHelper().ConvertM4AToWav(sDictFileSpec, sOutputWavFilePath);
					m_collTempFiles.Add(sOutputWavFilePath);
					sDictFileSpec = sOutputWavFilePath;
				}

				if (isSpecialInstruction)
					DictContWrapper.DictFileMan.GetSpecialInstructionFileName(ref sDictFileSpec, sDictFileSpec);

				if (Common.Utility.DirectoryHelper.CommonFastFileExists(sDictFileSpec))
				{
					_isPlaying = true;
					addPlayStopToggleStartStateEvent(isSpecialInstruction);
					PlayRecController.I.playFileHidden(sDictFileSpec);
				}
			}
			catch (Zentevik.GALNENIA.SpeechExec.Dictation.Licensing.DongleLicensing.Exceptions.DongleNotFoundException ex)
			{
				removePlayStopToggleStartStateEvent(true);
				stop();

				ErrorHelper.ShowErrorMessage(ex);
			}
			catch (ConvertM4AException ex)
			{
				removePlayStopToggleStartStateEvent(true);
				stop();

				new M4AConvertHelper().ShowHelp(ex.LocalizedMessage);
			}
			catch (System.Exception e)
			{
				removePlayStopToggleStartStateEvent(true);
				stop();
				if (string.Equals(System.IO.Path.GetExtension(sDictFileSpec), ".mp3", StringComparison.OrdinalIgnoreCase))
				{
					Forms.FormManager.MsgBoxError(Zentevik.GALNENIA.SpeechExec.Dictation.Resources.ErrorStrings.CannotPlayVBRMP3File);
				}
				else
				{
					ErrorHelper.ShowErrorMessage(e);
				}
			}
		}

		//Webdrive download progress before playing
		private static void PlaybackDictationOnWebDrive(object threadParam)
		{
			Trace.LogEnter("PlayStopToggleHelper", "PlaybackDictationOnWebDrive");
			var userParam = (SpExec.WebDrive.Client.ThreadParams.SingleDictationOperationThreadParam)threadParam;
			try
			{
				userParam.ProgressForm.Begin();
				var webDriveView = new WebDrive.Views.WebDriveViewBase(userParam.ProgressForm);
				var downloadDictationVM = new SpExec.WebDrive.Client.ViewModels.SingleDictationOperations.PlaybackDictationVM(webDriveView);
				var result = downloadDictationVM.Playback(userParam.DictationFileSpec);
				webDriveView.InterruptBackgroundSynchronizationAndWaitForExitIfRunning();
				if (!string.IsNullOrEmpty(webDriveView.DictationFileSpec))
					userParam.DictationFileSpec = webDriveView.DictationFileSpec;
				if (!result)
					userParam.IsAborted = true;
			}
			finally
			{
				userParam.ProgressForm.End();
			}
		}


		////////////////
		static internal void deleteTempFiles()
		{
			StringCollection newCollTempFiles = new StringCollection();
			string sTempFile = "";

			for (int i = 0; i < m_collTempFiles.Count; i++)
			{
				sTempFile = m_collTempFiles[i];
				try
				{
					DictContWrapper.deleteDictation(sTempFile);
				}
				catch (System.Exception)
				{
					if (Common.Utility.DirectoryHelper.CommonFastFileExists(sTempFile))
					{
						newCollTempFiles.Add(sTempFile);
					}
				}
			}

			m_collTempFiles = newCollTempFiles;
		}


		////////////////////////////////////////////////////////
		static private void removePlayStopToggleStartStateEvent(bool bChangeButtonState)
		{
			try
			{
				// start event remover
				PlayRecController.I.StateEvent -= new LMP.StateDelegate(onPlayStopToggleStartDictStateEvent);
			}
			catch
			{
			}
			try
			{
				// start event remover
				PlayRecController.I.StateEvent -= new LMP.StateDelegate(onPlayStopToggleStartSpecInstrStateEvent);
			}
			catch
			{
			}
			if (bChangeButtonState && m_bUpdateMainToolbar)
			{
				// button was maybe changed to the play state, so we reset it
				MainToolbarController.setStateToolCheckedState(FunctionalityID.MNU_FILE_PLAY_STOP_DICT_TOGGLE.ID, false, false);
				MainToolbarController.setStateToolCheckedState(FunctionalityID.MNU_FILE_PLAY_SPEC_INSTR.ID, false, false);
			}
		}
		////////////////////////////////////////////////////////
		static private void addPlayStopToggleStartStateEvent(bool bPlaySpecInstr)
		{
			if (bPlaySpecInstr)
				PlayRecController.I.StateEvent += new LMP.StateDelegate(onPlayStopToggleStartSpecInstrStateEvent);
			else
				PlayRecController.I.StateEvent += new LMP.StateDelegate(onPlayStopToggleStartDictStateEvent);
		}
		////////////////////////////////////////////////////////
		static private void onPlayStopToggleStartDictStateEvent(LMP.enAudioState enState)
		{
			onPlayStopToggleStartCommon(enState, FunctionalityID.MNU_FILE_PLAY_STOP_DICT_TOGGLE);
		}
		////////////////////////////////////////////////////////
		static private void onPlayStopToggleStartSpecInstrStateEvent(LMP.enAudioState enState)
		{
			onPlayStopToggleStartCommon(enState, FunctionalityID.MNU_FILE_PLAY_SPEC_INSTR);
		}
		////////////////////////////////////////////////////////
		static private void onPlayStopToggleStartCommon(LMP.enAudioState enState, FunctionalityID triggeringFuncID)
		{
			if (enState == LMP.enAudioState.PLAY)
			{
				if (m_bUpdateMainToolbar)
				{
					MainToolbarController.setStateToolCheckedState(triggeringFuncID.ID, true, false);
				}

				removePlayStopToggleStartStateEvent(false);
				addPlayStopToggleStopStateEvent();
			}
		}
		////////////////////////////////////////////////////////
		static private void removePlayStopToggleStopStateEvent()
		{
			if (m_bUpdateMainToolbar)
			{
				MainToolbarController.setStateToolCheckedState(FunctionalityID.MNU_FILE_PLAY_STOP_DICT_TOGGLE.ID, false, false);
				MainToolbarController.setStateToolCheckedState(FunctionalityID.MNU_FILE_PLAY_SPEC_INSTR.ID, false, false);
			}
			// stop player as well
			try
			{
				// stop event remover
				PlayRecController.I.StateEvent -= new LMP.StateDelegate(onPlayStopToggleStopStateEvent);
			}
			catch
			{
			}

			PlayRecController.I.stop();
			PlayRecController.I.close();
			deleteTempFiles();
		}
		////////////////////////////////////////////////////////
		static private void addPlayStopToggleStopStateEvent()
		{
			try
			{
				// stop event adder
				PlayRecController.I.StateEvent += new LMP.StateDelegate(onPlayStopToggleStopStateEvent);
			}
			catch
			{
			}
		}
		////////////////////////////////////////////////////////
		static private void onPlayStopToggleStopStateEvent(LMP.enAudioState enState)
		{
			if (enState == LMP.enAudioState.STOP || enState == LMP.enAudioState.FULL_STOP)
			{
				// at some point the state is reset to STOP
				removePlayStopToggleStopStateEvent();
			}
		}
		//initialization
		static private System.Collections.Specialized.StringCollection m_collTempFiles = new System.Collections.Specialized.StringCollection();

		static private bool m_bUpdateMainToolbar = true;

		//check if file is playing
		static private bool _isPlaying = false;
	}
}
