using System;
using System.Drawing;
using System.Windows.Forms;
using SELive.ActivationStarter.Activation;
using SELive.ActivationStarter.Activation.InputArguments;
using SELive.ActivationStarter.Controls.Factories;
using SELive.ActivationStarter.Controls.Pages;
using SELive.ActivationStarter.Controls.Pages.BasePages;
using SELive.ActivationStarter.Utility;
using Zentevik.GALNENIA.SpeechExec;
using Zentevik.GALNENIA.SpeechExec.Core;

namespace SELive.ActivationStarter.Forms
{
    /// <summary>
    /// The activation window. It reads the activation request from the command line and shows the
    /// progress page while it looks for the installed applications. Then it shows the applications
    /// that suit the requested role (a click starts one), or, when there is none, their download links.
    /// An invalid command line is reported and the window closes.
    /// </summary>
    public class FrmActivationStarterMain : Form
    {
        private readonly ActivationController m_controller = ObjectFactory.GetInstance<ActivationController>();
        private ActivationCommandLineInformation m_cmdLineInfo;

        public FrmActivationStarterMain()
        {
            Text = "SpeechLive";
            ClientSize = new Size(400, 260);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            try
            {
                m_cmdLineInfo = new ActivationCommandLineInformation();
                m_cmdLineInfo.Initialize(m_controller.ParseCommandLine(CommandLineArguments.I));
            }
            catch (Exception ex)
            {
                Trace.LogError(ex);
                ObjectFactory.GetInstance<MessageBoxDisplayer>().ShowError(this, ex.Message);
                Close();
                return;
            }

            var progressPage = new StartupProgressPage();
            ShowPage(progressPage);
            m_controller.QueryInstalledApplicationsFinished += OnQueryInstalledApplicationsFinished;
            m_controller.QueryInstalledApplications(progressPage);
        }

        private void OnQueryInstalledApplicationsFinished()
        {
            var applications = m_controller.GetStartableApplicationInfoListForActivation(m_cmdLineInfo);
            if (applications.Count > 0)
                ShowPage(new SelectApplicationForActivationPage(applications, m_cmdLineInfo));
            else
                ShowPage(ObjectFactory.GetInstance<NoSuitableApplicationFoundControlFactory>().Create(m_cmdLineInfo.SEAppRole));
        }

        private void ShowPage(BasePage page)
        {
            Controls.Clear();
            page.Dock = DockStyle.Fill;
            Controls.Add(page);
        }
    }
}
