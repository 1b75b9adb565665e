/*
 * Holds what the splash screen binds to. Only LicenseType, StartupProgressText and
 * EnterpriseLicenseInfo raise PropertyChanged, so only they can change on screen while it shows.
 * The other four are plain properties that a binding reads once, so they must be set before the
 * window binds them.
 */
using System.ComponentModel;
using SpExec.Common.Environment;
using SpExec.Core.UI.Wpf.Mvvm.Foundation;
using Zentevik.GALNENIA.SpeechExec.Common.Enums;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.ViewModel
{
    /// <summary>What the splash screen shows: product, role, licence type and the start-up step under way.</summary>
    public class SplashScreenVM : ObservableObject
    {
        private string m_startupProgressText;
        private string m_enterpriseLicenseInfo;
        private SpeechExecLicenseType m_licenseType;

        public Role Role { get; set; }

        public ApplicationLevel ApplicationLevel { get; set; }

        public string CopyrightText { get; set; }

        public string ProductNameAndVersion { get; set; }

        public SpeechExecLicenseType LicenseType
        {
            get { return m_licenseType; }
            set { m_licenseType = value; RaisePropertyChanged(new PropertyChangedEventArgs(nameof(LicenseType))); }
        }

        public string StartupProgressText
        {
            get { return m_startupProgressText; }
            // Each set raises the change even when the new text equals the old one.
            set { m_startupProgressText = value; RaisePropertyChanged(new PropertyChangedEventArgs(nameof(StartupProgressText))); }
        }

        public string EnterpriseLicenseInfo
        {
            get { return m_enterpriseLicenseInfo; }
            set { m_enterpriseLicenseInfo = value; RaisePropertyChanged(new PropertyChangedEventArgs(nameof(EnterpriseLicenseInfo))); }
        }
    }
}
