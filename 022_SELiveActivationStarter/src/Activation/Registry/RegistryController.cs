/*
 * Finds which application types are installed by reading a "Path" value under a per-type key below
 * a fixed HKLM root. Each SEAppType value is tried in enum order, and types without a non-blank
 * path are left out. The result may therefore be empty, but it is never null.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using SELive.ActivationStarter.Activation.Factories;
using SELive.ActivationStarter.Enums;
using SELive.ActivationStarter.Model;
using Core = Zentevik.GALNENIA.SpeechExec.Core;

namespace SELive.ActivationStarter.Activation.Registry
{
    public class RegistryController
    {
        public const string SE_APP_REGISTRY_ROOT = "SOFTWARE\\Zentevik Speech\\SpeechExec\\";

        public virtual List<InstalledApplicationRegistryInfo> QueryInstalledApplications()
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("RegistryController", "QueryInstalledApplications");

            var result = new List<InstalledApplicationRegistryInfo>();

            var regKeyHandler = Core.ObjectFactory.GetInstance<RegistryKeyHandler>();
            var allAppTypes = Enum.GetValues(typeof (SEAppType));

            foreach (SEAppType appType in allAppTypes)
            {
                var installationFolderPath = regKeyHandler.GetHKLMRegistryValue(GetRegistryPathByAppType(appType), "Path");
                if (!string.IsNullOrWhiteSpace(installationFolderPath))
                {
                    installationFolderPath = installationFolderPath.Trim();
                    // The stored folder is trimmed, so whitespace around the registry value does
                    // not reach later path checks.
                    result.Add(new InstalledApplicationRegistryInfo { ApplicationType = appType, InstallationFolder = installationFolderPath });
                }
            }

            return result;
        }

        public string GetRegistryPathByAppType(SEAppType appType)
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("RegistryController", "GetRegistryPathByAppType");
            // Appends the enum name to the root; for example, SEAppType.Dictate gives the root
            // followed by "Dictate".
            return SE_APP_REGISTRY_ROOT + appType;
        }
    }
}
