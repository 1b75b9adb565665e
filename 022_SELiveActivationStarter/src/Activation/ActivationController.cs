/*
 * Finds installed applications that can be activated and picks the ones that match a requested
 * role. QueryInstalledApplications runs in a background worker: it reads install folders from the
 * registry through RegistryController, turns them into InstalledApplicationInfo entries through
 * the factory, keeps only entries whose executable exists, and stores them in
 * InstalledApplicationInfoListForActivation. It then sets the finished progress text and raises
 * QueryInstalledApplicationsFinished. GetStartableApplicationInfoListForActivation reads that
 * stored list, so it sees results only after a query has stored them. Command-line parsing is
 * passed on to CommandLineParser.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SELive.ActivationStarter.Activation.Factories;
using SELive.ActivationStarter.Activation.InputArguments;
using SELive.ActivationStarter.Activation.Registry;
using SELive.ActivationStarter.Constants;
using SELive.ActivationStarter.Enums;
using SELive.ActivationStarter.Exceptions;
using SELive.ActivationStarter.Model;
using SELive.ActivationStarter.Resources;
using SELive.ActivationStarter.Utility;
using Core = Zentevik.GALNENIA.SpeechExec.Core;
using ActivationStarterStrings = SELive.ActivationStarter.Resources.ActivationStarterStrings;
using Controls = SELive.ActivationStarter.Controls;

namespace SELive.ActivationStarter.Activation
{
    public class ActivationController
    {
        /// <summary>
        /// Starts as an empty list rather than null, so callers that read it before any query has
        /// stored results get no entries instead of a null reference.
        /// </summary>
        private List<InstalledApplicationInfo> m_InstalledApplicationInfoForActivation = new List<InstalledApplicationInfo>();

        /// <summary>
        /// Raised by FireQueryInstalledApplicationsFinishedEvent from the second delegate given to
        /// the background worker, after the progress text has been set to the finished message.
        /// </summary>
        public event Action QueryInstalledApplicationsFinished;

        public virtual List<InstalledApplicationInfo> InstalledApplicationInfoListForActivation
        {
            get { return m_InstalledApplicationInfoForActivation; }
            set
            {
                m_InstalledApplicationInfoForActivation = value;
            }
        }

        /// <summary>
        /// Returns true as soon as one executable name from the factory's app-type map matches a
        /// running process. The extension is stripped first because processes are looked up by bare
        /// name, so a name ending in ".exe" is checked without that ending.
        /// </summary>
        public virtual bool IsAnySpeechExecProcessRunning()
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("ActivationController", "IsAnySpeechExecProcessRunning");

            var processHelper = Core.ObjectFactory.GetInstance<Core.Threading.ProcessHelper>();
            foreach (var seExeName in InstalledApplicationInfoFactory.SE_EXENAMES_BY_APPTYPE.Values)
            {
                if (processHelper.CheckProcessExists(System.IO.Path.GetFileNameWithoutExtension(seExeName)))
                    return true;
            }

            return false;
        }

        public virtual void QueryInstalledApplications(Controls.Interfaces.IProgressControl startupProgressDisplayer)
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("ActivationController", "QueryInstalledApplications");

            var processHelper = Core.ObjectFactory.GetInstance<Core.Threading.ProcessHelper>();

            processHelper.StartActionInBackgroundWorker(
                (bw, e) =>
                {
                    //--Check for available SE apps
                    startupProgressDisplayer.SetProgressText(ActivationStarterStrings.CheckingForInstalledApplicationsSuitableForActivation);
                    // When nothing is registered, the work delegate returns here. The stored list
                    // then keeps its previous contents and no filtering takes place.
                    var applicationInfoListFromRegistry = Core.ObjectFactory.GetInstance<RegistryController>().QueryInstalledApplications();
                    if (applicationInfoListFromRegistry == null || applicationInfoListFromRegistry.Count == 0) return;

                    //--Check if SE executables can be found
                    startupProgressDisplayer.SetProgressText(ActivationStarterStrings.CheckingStartableApplications);
                    var applicationInfoList = Core.ObjectFactory.GetInstance<InstalledApplicationInfoFactory>().CreateList(applicationInfoListFromRegistry);

                    //--Store startable SE applications
                    InstalledApplicationInfoListForActivation = FilterApplicationInfoList(applicationInfoList);
                },
                (bw, e) =>
                {
                    startupProgressDisplayer.SetProgressText(ActivationStarterStrings.FinishedCheckingForSuitableApplications);

                    FireQueryInstalledApplicationsFinishedEvent();

                });
        }
        /// <summary>
        /// Builds a new list that holds only entries whose ExecutableExists is Exists, in source
        /// order. A null source gives an empty list rather than an exception.
        /// </summary>
        internal List<InstalledApplicationInfo> FilterApplicationInfoList(List<InstalledApplicationInfo> sourceApplicationInfoList)
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("ActivationController", "FilterApplicationInfoList");

            var _retVal = new List<InstalledApplicationInfo>();

            if (sourceApplicationInfoList != null)
            {
                sourceApplicationInfoList.ForEach(i =>
                {
                    if (i.ExecutableExists == SEAppFileExists.Exists)
                    {
                        _retVal.Add(i);
                    }
                });
            }
            return _retVal;
        }
        /// <summary>
        /// Exceptions from the progress control are logged and swallowed, so a failing display
        /// cannot stop the caller.
        /// </summary>
        internal virtual void SetProgressTextOnProgressControl(Controls.Interfaces.IProgressControl progressControl, string newProgressTextValue)
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("ActivationController", "SetProgressTextOnProgressControl", "{0}", newProgressTextValue);
            try
            {
                progressControl.SetProgressText(newProgressTextValue);
            }
            catch (Exception ex)
            {
                Zentevik.GALNENIA.SpeechExec.Trace.LogError(ex);
            }
        }

        internal virtual void FireQueryInstalledApplicationsFinishedEvent()
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("ActivationController", "FireQueryInstalledApplicationsFinishedEvent");

            // The null check skips raising the event when no handler is attached.
            if (QueryInstalledApplicationsFinished != null)
                QueryInstalledApplicationsFinished();
        }

        /// <summary>
        /// A new CommandLineParser is created on every call, and parsing errors reach the caller as
        /// that parser's exceptions.
        /// </summary>
        internal virtual ParsedCommandLineInformation ParseCommandLine(CommandLineArguments args)
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("ActivationController", "ParseCommandLine");

            var commandLineParser = new CommandLineParser();

            return commandLineParser.Parse(args);
        }

        internal List<InstalledApplicationInfo> GetStartableApplicationInfoListForActivation(ActivationCommandLineInformation cmdLineInfo)
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("ActivationController", "GetStartableApplicationInfoListForActivation");
            // Keeps only entries whose application type is in the role's list. For Dictation that
            // list is Dictate and ProDictate, so Transcribe entries are dropped. A role with no
            // entry in RoleSpecificAppTypeList throws from the dictionary indexer.
            return InstalledApplicationInfoListForActivation.FindAll(i => RoleSpecificAppTypes.RoleSpecificAppTypeList[cmdLineInfo.SEAppRole].Contains(i.ApplicationType));
        }
    }
}
