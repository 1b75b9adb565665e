/*
 * Offers a window and a command-line path for checking a dictation property configuration XML file
 * against a language and adding missing entries through DictationPropertyConfigUpdater. Main reads
 * the arguments and runs the update with no window when both an existing XML file and a language
 * code are given; otherwise it opens the form. In the form, Browse fills the path, and the update
 * button is enabled only while that path exists. The language list is filled on Load, and
 * Check&Update runs the same update and appends what was added, or the error, to the log.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Zentevik.GALNENIA.SpeechExec.DictController;

namespace Zentevik.GALNENIA.SpeechExec.DictationPropertyConfigurationUpdater
{
    public class MainForm : System.Windows.Forms.Form
    {
        private Label label1;
        private TextBox tbFileName;
        private Button btnCheckAndUpdate;
        private RichTextBox rtbLog;
        private Button btnBrowse;
        private Label label2;
        private ComboBox cbLanguage;
        private System.ComponentModel.Container components;

        private static StringCollection m_collUnResolvedAssemblies = new StringCollection();

        public MainForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// The update button starts disabled here and only tbFileName_TextChanged turns it on.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MainForm));
            this.tbFileName = new TextBox();
            this.label1 = new Label();
            this.btnCheckAndUpdate = new Button();
            this.rtbLog = new RichTextBox();
            this.btnBrowse = new Button();
            this.label2 = new Label();
            this.cbLanguage = new ComboBox();
            this.SuspendLayout();
            // 
            // tbFileName
            // 
            this.tbFileName.Anchor = ((AnchorStyles.Top | AnchorStyles.Left) 
                | AnchorStyles.Right);
            this.tbFileName.Location = new Point(24, 40);
            this.tbFileName.Name = "tbFileName";
            this.tbFileName.Size = new Size(272, 20);
            this.tbFileName.TabIndex = 0;
            this.tbFileName.Text = "";
            this.tbFileName.TextChanged += new EventHandler(this.tbFileName_TextChanged);
            // 
            // label1
            // 
            this.label1.Location = new Point(24, 16);
            this.label1.Name = "label1";
            this.label1.Size = new Size(184, 23);
            this.label1.TabIndex = 1;
            this.label1.Text = "Dictation property configuration file:";
            this.label1.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // btnCheckAndUpdate
            // 
            this.btnCheckAndUpdate.Anchor = ((AnchorStyles.Top | AnchorStyles.Right));
            this.btnCheckAndUpdate.Enabled = false;
            this.btnCheckAndUpdate.Location = new Point(312, 72);
            this.btnCheckAndUpdate.Name = "btnCheckAndUpdate";
            this.btnCheckAndUpdate.Size = new Size(104, 23);
            this.btnCheckAndUpdate.TabIndex = 2;
            this.btnCheckAndUpdate.Text = "Check&&Update";
            this.btnCheckAndUpdate.Click += new EventHandler(this.btnCheckAndUpdate_Click);
            // 
            // rtbLog
            // 
            this.rtbLog.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom 
                | AnchorStyles.Left) 
                | AnchorStyles.Right);
            this.rtbLog.Location = new Point(24, 104);
            this.rtbLog.Name = "rtbLog";
            this.rtbLog.Size = new Size(392, 192);
            this.rtbLog.TabIndex = 3;
            this.rtbLog.Text = "";
            // 
            // btnBrowse
            // 
            this.btnBrowse.Anchor = ((AnchorStyles.Top | AnchorStyles.Right));
            this.btnBrowse.Location = new Point(312, 39);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new Size(104, 23);
            this.btnBrowse.TabIndex = 4;
            this.btnBrowse.Text = "Browse";
            this.btnBrowse.Click += new EventHandler(this.btnBrowse_Click);
            // 
            // label2
            // 
            this.label2.Location = new Point(24, 72);
            this.label2.Name = "label2";
            this.label2.Size = new Size(64, 23);
            this.label2.TabIndex = 5;
            this.label2.Text = "Language:";
            this.label2.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // cbLanguage
            // 
            this.cbLanguage.Location = new Point(96, 73);
            this.cbLanguage.Name = "cbLanguage";
            this.cbLanguage.Size = new Size(200, 21);
            this.cbLanguage.TabIndex = 6;
            // 
            // MainForm
            // 
            this.AutoScaleBaseSize = new Size(5, 13);
            this.ClientSize = new Size(440, 310);
            this.Controls.Add(this.cbLanguage);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.rtbLog);
            this.Controls.Add(this.btnCheckAndUpdate);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tbFileName);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new Size(448, 344);
            this.Name = "MainForm";
            this.Text = "Dictation property configuration file updater";
            this.Load += new EventHandler(this.MainForm_Load);
            this.ResumeLayout(false);
        }

        [STAThread]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        static void Main(string[] cmdLineargs)
        {
            string sFileName = "";
            string sLanguageCode = "";
            bool bSilentMode = false;
            
            if(cmdLineargs.Length != 0)
            {
                bool bLanguage = false;
                foreach(string s in cmdLineargs)
                {
                    // A pending /l or /language takes the next argument as the language code
                    // whatever it is, so "/l /s" sets the code to "/s" and does not set silent
                    // mode.
                    if (bLanguage)
                    {
                        sLanguageCode = s;
                        bLanguage = false;
                    }
                    else if ((s == "/s") || (s == "/silent"))
                    {
                        bSilentMode = true;
                    }
                    else if ((s == "/l") || (s == "/language"))
                    {
                        bLanguage = true;
                    }
                    else if (Path.GetExtension(s).ToLower() == ".xml")
                    {
                        // The extension test ignores letter case, and with several .xml arguments
                        // the last one wins; any other argument is ignored.
                        sFileName = s;
                    }
                }
            }
            try
            {
                // After this, a relative file argument is resolved against the executable's
                // folder, not the caller's; any failure here is ignored and startup goes on.
                Directory.SetCurrentDirectory(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));
            }
            catch
            {}

            // Both a file that exists and a non-empty language code are needed for a windowless
            // run. Anything less falls back to the window.
            if(File.Exists(sFileName) && (sLanguageCode != ""))
            {
                CheckAndUpdateDictPropConfigFile(sFileName, sLanguageCode, bSilentMode); 
            }
            else
            {
                Application.Run(new MainForm());
            }
        }

        /// <summary>
        /// The lists of added entries are discarded; a failure is written to standard error and
        /// sets a non-zero exit code.
        /// </summary>
        private static void CheckAndUpdateDictPropConfigFile(string fileName, string languageCode, bool bSilentMode)
        {
            StringCollection collAddedProperties;
            StringCollection collAddedEnums;
            DictationPropertyConfigUpdater propUpdater = new DictationPropertyConfigUpdater();
            try
            {
                propUpdater.Update(fileName, languageCode, out collAddedProperties, out collAddedEnums);
            }
            catch(Exception ex)
            {
                Environment.ExitCode = 1;
                Console.Error.WriteLine(String.Format(Strings.FAIL, fileName)
                    + "\n" + ex.GetType().ToString() + ":" + ex.Message);
            }
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "Configuration files (*.xml)|*.xml|All files (*.*)|*.*";
            if(dlg.ShowDialog(this) == DialogResult.OK)
            {
                tbFileName.Text = dlg.FileName;
            }
        }

        private void btnCheckAndUpdate_Click(object sender, EventArgs e)
        {
            StringCollection collAddedProperties;
            StringCollection collAddedEnums;
            DictationPropertyConfigUpdater propUpdater = new DictationPropertyConfigUpdater();
            try
            {
                // The language code is the Value property of the chosen item, as bound in
                // MainForm_Load.
                propUpdater.Update(tbFileName.Text, cbLanguage.SelectedValue.ToString(), out collAddedProperties, out collAddedEnums);
                // The log is appended to and never cleared, so results of earlier runs stay
                // visible.
                rtbLog.Text += String.Format(Strings.SUCCESS, tbFileName.Text) + "\n";
                foreach (string strAddedProperty in collAddedProperties)
                {
                    rtbLog.Text += Strings.ADDED_PROPERTY + strAddedProperty + "\n";
                }
                foreach (string strAddedEnum in collAddedEnums)
                {
                    rtbLog.Text += Strings.ADDED_ENUM + strAddedEnum + "\n";
                }
            }
            catch(Exception ex)
            {
                // The exception's type and message are logged in place of the added lists.
                rtbLog.Text +=   String.Format(Strings.FAIL, tbFileName.Text) 
                    + "\n" + ex.GetType().ToString() + ":" + ex.Message;
            }
        }

        private void tbFileName_TextChanged(object sender, EventArgs e)
        {
            // This check runs on every edit, so typed and browsed paths are treated alike.
            btnCheckAndUpdate.Enabled = File.Exists(tbFileName.Text);
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            // Each item must expose Text and Value properties, which are used for display and for
            // the update's language code.
            cbLanguage.DataSource = DictationPropertyConfigUpdater.GetDictPropConfigLanguages();
            cbLanguage.DisplayMember = "Text";
            cbLanguage.ValueMember = "Value";
        }
    }
}
