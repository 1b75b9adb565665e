using SpExec.WebDrive.Client.ErrorHandling;
using Zentevik.GALNENIA.SpeechExec;
using Zentevik.GALNENIA.SpeechExec.Common;
using Zentevik.GALNENIA.SpeechExec.Core;
using System;

namespace SpExec.WebDrive.Client
{
    /// <summary>
    /// Access point to all events that can happen in WebDrive logic in case of some error.
    /// </summary>
    public class EventManager
    {
        /// <summary>
        /// Occurs when a conflict between dictations in local and server has been detected.
        /// </summary>
        public virtual event Func<string, bool, DictationConflictResolveType> DictationChangedErrorOccured;

        /// <summary>
        /// Occurs when a preview for dictation already exists on a server but we are not that dictation's author.
        /// </summary>
        public virtual event Func<string, bool, bool> PreviewDictationAlreadyExistsErrorOccured;

        /// <summary>
        /// Occurs when an error about a suspended subscription has occured.
        /// </summary>
        public virtual event Func<string, bool> SubscriptionSuspendedErrorOccured;

        /// <summary>
        /// Occurs when an error about a canceled subscription has occured.
        /// </summary>
        public virtual event Action<string, int> SubscriptionCanceledErrorOccured;

        /// <summary>
        /// Occurs when a generic error about some unsolved issue has occured.
        /// </summary>
        public virtual event Func<GenericFaultDetail, DictationConflictResolveType> GenericErrorOccured;

        // GALNENIAControl fires this event
        public virtual DictationConflictResolveType FireDictationChangedErrorOccuredEvent(string dictationFilePath, bool canExportLocally)
        {
            Trace.LogEnter("EventManager", "FireDictationChangedErrorOccuredEvent", "dictationFilePath: {0}, canExportLocally: {1}", new object[]
			{
				dictationFilePath,
				canExportLocally
			});
            Func<string, bool, DictationConflictResolveType> errorOccured = DictationChangedErrorOccured;
            if (errorOccured != null)
            {
                return errorOccured(dictationFilePath, canExportLocally);
            }

            throw new Exception("ErrorOccured event handler shouldn't be null");
        }

        // GALNENIAClient fires this event
        public virtual bool FirePreviewDictationAlreadyExistsErrorOccuredEvent(string dictationFilePath, bool canAbort)
        {
            Trace.LogEnter("EventManager", "FirePreviewDictationAlreadyExistsErrorOccuredEvent", "dictationFilePath: {0}", new object[]
			{
				dictationFilePath
			});
            Func<string, bool, bool> errorOccured = PreviewDictationAlreadyExistsErrorOccured;
            if (errorOccured != null)
            {
                return errorOccured(dictationFilePath, canAbort);
            }

            throw new Exception("ErrorOccured event handler shouldn't be null");
        }

        // GALNENIAControl fires this event
        public virtual bool FireSubscriptionSuspendedErrorOccuredEvent(string dictationFilePath)
        {
            Trace.LogEnter("EventManager", "FireUnsavedWorkErrorOccuredEvent", "dictationFilePath: {0}", new object[]
			{
				dictationFilePath
			});
            Func<string, bool> errorOccured = SubscriptionSuspendedErrorOccured;
            if (errorOccured != null)
            {
                return errorOccured(dictationFilePath);
            }

            throw new Exception("ErrorOccured event handler shouldn't be null");
        }

        // GALNENIAControl Fires this event
        public virtual void FireSubscriptionCanceledErrorOccuredEvent(string dictationFilePath, int accountId)
        {
            Trace.LogEnter("EventManager", "FireSubscriptionCanceledErrorOccuredEvent", "dictationFilePath: {0}, accountId: {1}", new object[]
			{
				dictationFilePath,
				accountId
			});
            Action<string, int> errorOccured = SubscriptionCanceledErrorOccured;
            if (errorOccured != null)
            {
                errorOccured(dictationFilePath, accountId);
                return;
            }

            throw new Exception("ErrorOccured event handler shouldn't be null");
        }

        // GALNENIAControl fires this event
        public virtual DictationConflictResolveType FireGenericErrorOccuredEvent(GenericFaultDetail faultDetail)
        {
            Trace.LogEnter("EventManager", "FireGenericErrorOccuredEvent", "actionsToProvide: {0}", new object[]
			{
				faultDetail.ActionsToProvide
			});
            Func<GenericFaultDetail, DictationConflictResolveType> errorOccured = GenericErrorOccured;
            if (errorOccured != null)
            {
                return errorOccured(faultDetail);
            }

            throw new Exception("ErrorOccured event handler shouldn't be null");
        }
    }
}
