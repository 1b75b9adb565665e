/*
 * Chooses which window or action the worklist should open for a dictation, returning a
 * WorkflowDetails that carries an action and sometimes a user message. The two short overloads
 * collect the same inputs, one from an IDictationProperty and one from a DICTATIONRow: the global
 * app type, the author role, whether an attached document exists, and whether the last user
 * matches the active author profile. They then delegate to the nine-parameter overload. That
 * overload first rejects in-use and None states, derives Dragon and WebDrive flags from the path,
 * and then branches on state, app type, role, Dragon, SR flag, attachment and last-user match.
 * Both short overloads pass false for Dragon availability and for the correction-disabled flag, so
 * calls through them never return OnlineRecognizer or Player_LockFile.
 */
using System;

using Zentevik.GALNENIA.SpeechExec.Common;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.DictController;
using Zentevik.GALNENIA.SpeechExec.Dictation;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using static Zentevik.GALNENIA.SpeechExec.Worklist.Controllers.DSFILELIST;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;
using SpExec.WebDrive.Client;
using static Zentevik.GALNENIA.SpeechExec.Common.Utility.DirectoryHelper;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Helpers.Workflow
{
    /// <summary>
    /// Helper class, used to pick a target window to open for a given dictation/extension
    /// </summary>
    public sealed class WorkflowHelper
    {

        /// <summary>
        /// Builds the decision inputs from a property object. A non-zero AppType counts as
        /// standard, and the author role counts as dictate. The path passed on is
        /// DictationFileName, or XMLFileName when DictationFileName is null or empty.
        /// </summary>
        public static WorkflowDetails GetWorkflowDetails(IDictationProperty dictProp)
        {
            bool isStandard = WorklistMainClass.AppType != 0;
            bool isDictate = RoleInfo.IsAuthor;
            bool hasExistingAttachedDocument = DictContWrapper.HasExistingAttachedDocument(dictProp);
            // Defaults to true, so a dictation with no recorded last user is treated as belonging
            // to the current user and passes every last-user check below.
            bool lastUserMatchesCurrentUser = true;
            // Trimming before the emptiness test means a whitespace-only name counts as empty and
            // keeps the default of true.
            string lastUserName = dictProp.LastUserName.Trim();
            if (!string.IsNullOrEmpty(lastUserName))
            {
                // The last user counts as a match only when this comparison with the active author
                // profile name succeeds; a mismatch later yields messages such as "suspended by
                // other user".
                lastUserMatchesCurrentUser = StringHelper.compare(lastUserName, UserSettController.QuickAccess.Rules_ActiveAuthorProfileName, true);
            }
            return GetWorkflowDetails
            (
                isStandard,
                isDictate,
                string.IsNullOrEmpty(dictProp.DictationFileName) ? dictProp.XMLFileName : dictProp.DictationFileName,
                dictProp.IsSrDictation,
                hasExistingAttachedDocument,
                dictProp.State,
                false,
                lastUserMatchesCurrentUser,
                false
            );
        }

        /// <summary>
        /// Row-based variant of the overload above. It reads FILESPEC as the path with no fallback,
        /// reads MainDocumentFileName through "as string" so a non-string value arrives as null,
        /// and unboxes the IsSrDictation column directly to bool.
        /// </summary>
        public static WorkflowDetails GetWorkflowDetails(DICTATIONRow dictRow)
        {
            bool isStandard = WorklistMainClass.AppType != 0;
            bool isDictate = RoleInfo.IsAuthor;
            bool hasExistingAttachedDocument = DictContWrapper.HasExistingAttachedDocument(dictRow.FILESPEC, dictRow["MainDocumentFileName"] as string);
            bool lastUserMatchesCurrentUser = true;
            string lastUserName = dictRow.INNER_LAST_USER;
            // The null check comes before Trim because INNER_LAST_USER may be null here; a null
            // name leaves the default of true.
            if (!string.IsNullOrEmpty(lastUserName))
            {
                lastUserName = lastUserName.Trim();
            }
            // Checked a second time because a name made only of spaces becomes empty after
            // trimming and should also keep the default.
            if (!string.IsNullOrEmpty(lastUserName))
            {
                lastUserMatchesCurrentUser = StringHelper.compare(lastUserName, UserSettController.QuickAccess.Rules_ActiveAuthorProfileName, true);
            }
            return GetWorkflowDetails
            (
                isStandard,
                isDictate,
                dictRow.FILESPEC,
                (bool) dictRow["IsSrDictation"],
                hasExistingAttachedDocument,
                dictRow.INNER_STATE,
                false,
                lastUserMatchesCurrentUser,
                false
            );
        }

        /// <summary>
        /// Core decision table. Every path returns a new WorkflowDetails. A None action means
        /// nothing is opened, and a message is attached only where the user should be told why.
        /// </summary>
        public static WorkflowDetails GetWorkflowDetails
        (
            bool isStandard,
            bool isDictate,
            string filePath,
            bool isSrDictation,
            bool hasExistingAttachedDocument,
            enDictationState state,
            bool isDragonAvailableAndEnabled,
            bool lastUserMatchesCurrentUser,
            bool isCorrectionWorkflowDisabled = false
        )
        {
            Trace.LogEnter("WorkflowHelper", "GetWorkflowAction");
            // In-use states are tested before anything else, so role, app type and file type are
            // irrelevant while another user holds the dictation or adaptation is running.
            if (state.isDictationInProgress() || state == Zentevik.GALNENIA.SpeechExec.DictController.enDictationState.AdaptationInProgress)//dictation in progress by someone else
            {
                // Adaptation gets its own message; every other in-progress state uses the generic
                // "in use by other user" text.
                string message = state == Zentevik.GALNENIA.SpeechExec.DictController.enDictationState.AdaptationInProgress ? WLStrings.MESSAGE_DICT_IN_USE_FOR_ADAPTATION : WLStrings.MESSAGE_DICT_IN_USE_BY_OTHER_USER;
                return new WorkflowDetails(WorkflowAction.None_DictationUsedBySomeoneElse, false, message);
            }

            // A dictation that has not started returns a bare None with no message, before any
            // path inspection is done.
            if (//not started yet || error state
                state == Zentevik.GALNENIA.SpeechExec.DictController.enDictationState.None ||
                state == Zentevik.GALNENIA.SpeechExec.DictController.enDictationState.None)
            {
                return new WorkflowDetails(WorkflowAction.None);
            }

            // Both flags come only from the file path. In the correction branches a WebDrive path
            // is accepted in place of an existing attached document.
            bool isDragonDictation = DirectoryHelper.IsDragonDictation(filePath);
            bool isWebDrive = ObjectFactory.GetInstance<WebDriveUtility>().IsWebDrivePath(filePath);

            // Any state without a case below falls through to the final None.
            switch (state)
            {
                // For a suspended dictation in standard mode, only authors of non-Dragon files get
                // SimplePlayer. In non-standard mode, authors get Recorder, or OnlineRecognizer
                // for Dragon files. Each of these requires a last-user match; on a mismatch the
                // result is None with the suspended-by-other-user message. Non-authors always get
                // None without a message.
                case Zentevik.GALNENIA.SpeechExec.DictController.enDictationState.DictationSuspended:
                    if (isStandard)
                    {
                        if (isDictate && !isDragonDictation)
                        {
                            if (lastUserMatchesCurrentUser)
                            {
                                return new WorkflowDetails(WorkflowAction.SimplePlayer);
                            }
                            return new WorkflowDetails(WorkflowAction.None, false, WLStrings.MESSAGE_DICT_SUSP_BY_OTHER_USER);
                        }
                        return new WorkflowDetails(WorkflowAction.None);
                    }
                    if (isDictate)
                    {
                        // A Dragon dictation with Dragon unavailable leaves this block and reaches
                        // the plain None after it, with no message.
                        if (isDragonDictation)
                        {
                            if (isDragonAvailableAndEnabled)
                            {
                                if (lastUserMatchesCurrentUser)
                                {
                                    return new WorkflowDetails(WorkflowAction.OnlineRecognizer);
                                }
                                return new WorkflowDetails(WorkflowAction.None, false, WLStrings.MESSAGE_DICT_SUSP_BY_OTHER_USER);
                            }
                        }
                        else
                        {
                            if (lastUserMatchesCurrentUser)
                            {
                                return new WorkflowDetails(WorkflowAction.Recorder);
                            }
                            return new WorkflowDetails(WorkflowAction.None, false, WLStrings.MESSAGE_DICT_SUSP_BY_OTHER_USER);
                        }
                    }
                    return new WorkflowDetails(WorkflowAction.None);

                // A finished dictation has no last-user check, and Dragon files always give None.
                // Otherwise standard mode gives SimplePlayer to authors and PlayerLimited to
                // others, and non-standard mode gives Recorder to authors and Player to others.
                case Zentevik.GALNENIA.SpeechExec.DictController.enDictationState.DictationFinished:
                    if (isStandard)
                    {
                        if (isDictate)
                        {
                            if (!isDragonDictation)
                            {
                                return new WorkflowDetails(WorkflowAction.SimplePlayer);
                            }
                            return new WorkflowDetails(WorkflowAction.None);
                        }
                        return isDragonDictation ? new WorkflowDetails(WorkflowAction.None) : new WorkflowDetails(WorkflowAction.PlayerLimited);
                    }
                    if (isDictate)
                    {
                        return isDragonDictation ? new WorkflowDetails(WorkflowAction.None) : new WorkflowDetails(WorkflowAction.Recorder);
                    }
                    return isDragonDictation ? new WorkflowDetails(WorkflowAction.None) : new WorkflowDetails(WorkflowAction.Player);

                // After transcription, standard-mode authors get SimplePlayer without any
                // last-user check, while non-authors need a matching last user for PlayerLimited.
                // Non-standard mode opens Player only for non-authors with a match, and authors
                // always get None.
                case Zentevik.GALNENIA.SpeechExec.DictController.enDictationState.TranscriptionFinished:
                    if (isStandard)
                    {
                        if (isDictate)
                        {
                            return isDragonDictation ? new WorkflowDetails(WorkflowAction.None) : new WorkflowDetails(WorkflowAction.SimplePlayer);
                        }
                        if (!isDragonDictation)
                        {
                            if (lastUserMatchesCurrentUser)
                            {
                                return new WorkflowDetails(WorkflowAction.PlayerLimited);
                            }
                            // Reuses the suspended-by-other-user text for a transcribed dictation
                            // last held by someone else.
                            return new WorkflowDetails(WorkflowAction.None, false, WLStrings.MESSAGE_DICT_SUSP_BY_OTHER_USER);
                        }
                        return new WorkflowDetails(WorkflowAction.None);
                    }
                    if (!isDictate)
                    {
                        if (!isDragonDictation)
                        {
                            if (lastUserMatchesCurrentUser)
                            {
                                return new WorkflowDetails(WorkflowAction.Player);
                            }
                            return new WorkflowDetails(WorkflowAction.None, false, WLStrings.MESSAGE_DICT_SUSP_BY_OTHER_USER);
                        }
                        return new WorkflowDetails(WorkflowAction.None);
                    }
                    return new WorkflowDetails(WorkflowAction.None);

                // During correction, only non-standard mode with a non-Dragon SR dictation opens
                // anything. Standard mode, Dragon files and non-SR files give None. No last-user
                // check is made here, unlike the Done case.
                case Zentevik.GALNENIA.SpeechExec.DictController.enDictationState.CorrectionInProgress:
                    if (!isStandard)
                    {
                        if (isDictate)
                        {
                            if (!isDragonDictation)
                            {
                                if (isSrDictation)
                                {
                                    // The correction window needs either an attached document or a
                                    // WebDrive path. Without either, authors fall back to
                                    // SimplePlayer with the missing-document warning.
                                    if (hasExistingAttachedDocument || isWebDrive)
                                    {
                                        return new WorkflowDetails(WorkflowAction.CorrectionWindow);
                                    }
                                    return new WorkflowDetails(WorkflowAction.SimplePlayer, false, WLStrings.MESSAGE_WARNING_CORRECTION_CANNOT_TAKE_PLACE_ATTACHED_DOCUMENT_MISSING);
                                }
                                return new WorkflowDetails(WorkflowAction.None);
                            }
                            return new WorkflowDetails(WorkflowAction.None);
                        }
                        else
                        {
                            if (!isDragonDictation)
                            {
                                if (isSrDictation)
                                {
                                    if (hasExistingAttachedDocument || isWebDrive)
                                    {
                                        // The correction-disabled flag affects only non-authors,
                                        // swapping CorrectionWindow for Player_LockFile. The short
                                        // overloads always pass false, so they always get
                                        // CorrectionWindow here.
                                        return new WorkflowDetails(isCorrectionWorkflowDisabled ? WorkflowAction.Player_LockFile : WorkflowAction.CorrectionWindow);
                                    }
                                    // Non-authors without an attached document get the full Player
                                    // rather than SimplePlayer, together with the same warning.
                                    return new WorkflowDetails(WorkflowAction.Player, false, WLStrings.MESSAGE_WARNING_CORRECTION_CANNOT_TAKE_PLACE_ATTACHED_DOCUMENT_MISSING);
                                }
                                return new WorkflowDetails(WorkflowAction.None);
                            }
                            return new WorkflowDetails(WorkflowAction.None);
                        }
                    }
                    return new WorkflowDetails(WorkflowAction.None);

                // Done mirrors CorrectionInProgress but adds a last-user match before
                // CorrectionWindow. For example, non-standard mode, a non-author, an SR file, no
                // attachment, a non-WebDrive path and a matching last user gives Player with the
                // missing-document warning. The same case with another last user gives None with
                // the suspended message.
                case Zentevik.GALNENIA.SpeechExec.DictController.enDictationState.Done:
                    if (!isStandard)
                    {
                        if (isDictate)
                        {
                            if (!isDragonDictation)
                            {
                                if (isSrDictation)
                                {
                                    if (hasExistingAttachedDocument || isWebDrive)
                                    {
                                        if (lastUserMatchesCurrentUser)
                                        {
                                            return new WorkflowDetails(WorkflowAction.CorrectionWindow);
                                        }
                                        return new WorkflowDetails(WorkflowAction.None, false, WLStrings.MESSAGE_DICT_SUSP_BY_OTHER_USER);
                                    }
                                    // Authors missing the attachment get SimplePlayer with the
                                    // warning whether or not the last user matches; only
                                    // non-authors are checked at this point.
                                    return new WorkflowDetails(WorkflowAction.SimplePlayer, false, WLStrings.MESSAGE_WARNING_CORRECTION_CANNOT_TAKE_PLACE_ATTACHED_DOCUMENT_MISSING);
                                }
                                return new WorkflowDetails(WorkflowAction.None);
                            }
                            return new WorkflowDetails(WorkflowAction.None);
                        }
                        else
                        {
                            if (!isDragonDictation)
                            {
                                if (isSrDictation)
                                {
                                    if (hasExistingAttachedDocument || isWebDrive)
                                    {
                                        if (lastUserMatchesCurrentUser)
                                        {
                                            return new WorkflowDetails(WorkflowAction.CorrectionWindow);
                                        }
                                        return new WorkflowDetails(WorkflowAction.None, false, WLStrings.MESSAGE_DICT_SUSP_BY_OTHER_USER);
                                    }
                                    if (lastUserMatchesCurrentUser) //in case some error occured, open in player with message
                                    {
                                        return new WorkflowDetails(WorkflowAction.Player, false, WLStrings.MESSAGE_WARNING_CORRECTION_CANNOT_TAKE_PLACE_ATTACHED_DOCUMENT_MISSING);
                                    }
                                    return new WorkflowDetails(WorkflowAction.None, false, WLStrings.MESSAGE_DICT_SUSP_BY_OTHER_USER);
                                }
                                return new WorkflowDetails(WorkflowAction.None);
                            }
                            return new WorkflowDetails(WorkflowAction.None);
                        }
                    }
                    return new WorkflowDetails(WorkflowAction.None);

                // After speech recognition, standard mode gives SimplePlayer to every non-Dragon
                // dictation regardless of role, and None to Dragon files. Non-standard mode may
                // return CorrectionWindow or OnlineRecognizer with a second argument of true,
                // which no other state passes.
                case Zentevik.GALNENIA.SpeechExec.DictController.enDictationState.SpeechRecognitionFinished:
                    if (isStandard)
                    {
                        if (isDictate)
                        {
                            return isDragonDictation ? new WorkflowDetails(WorkflowAction.None) : new WorkflowDetails(WorkflowAction.SimplePlayer);
                        }
                        return isDragonDictation ? new WorkflowDetails(WorkflowAction.None) : new WorkflowDetails(WorkflowAction.SimplePlayer);
                    }
                    if (isDictate)
                    {
                        if (isDragonDictation)
                        {
                            // A Dragon dictation for an author opens the online recognizer only
                            // when Dragon is available and enabled; otherwise it gives None
                            // without a message.
                            return isDragonAvailableAndEnabled ? new WorkflowDetails(WorkflowAction.OnlineRecognizer, true) : new WorkflowDetails(WorkflowAction.None);
                        }
                        else
                        {
                            if (isSrDictation)
                            {
                                if (hasExistingAttachedDocument || isWebDrive)
                                {
                                    // An SR dictation with an attachment or WebDrive path goes to
                                    // CorrectionWindow for authors and non-authors alike. Without
                                    // one it drops to SimplePlayer with no warning, unlike the
                                    // correction and Done cases.
                                    return new WorkflowDetails(WorkflowAction.CorrectionWindow, true);
                                }
                                return new WorkflowDetails(WorkflowAction.SimplePlayer);
                            }
                            return new WorkflowDetails(WorkflowAction.SimplePlayer);
                        }
                    }
                    // Non-authors reach this point only in non-standard mode. Their Dragon
                    // dictations give None, because the online recognizer branch applies to
                    // authors only.
                    if (!isDragonDictation)
                    {
                        if (isSrDictation)
                        {
                            if (hasExistingAttachedDocument || isWebDrive)
                            {
                                return new WorkflowDetails(WorkflowAction.CorrectionWindow, true);
                            }
                            return new WorkflowDetails(WorkflowAction.SimplePlayer);
                        }
                        return new WorkflowDetails(WorkflowAction.SimplePlayer);
                    }
                    return new WorkflowDetails(WorkflowAction.None);
            }
            // Reached only for states the switch does not handle, for example any value other than
            // the six listed cases and the in-use and None states already returned above.
            return new WorkflowDetails(WorkflowAction.None);
        }
    }
}
