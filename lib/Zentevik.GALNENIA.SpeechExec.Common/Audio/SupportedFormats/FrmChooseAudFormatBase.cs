using System.Drawing;
using System.Windows.Forms;
using Zentevik.GALNENIA.SpeechExec.Common.Audio;
using Zentevik.GALNENIA.SpeechExec.Shared;

namespace Zentevik.GALNENIA.SpeechExec.Common.Audio.SupportedFormats
{
    /// <summary>Lets the user choose one of the available audio formats, e.g. the target of a conversion.</summary>
    public class FrmChooseAudFormatBase : Form
    {
        private readonly ListBox m_lstFormats;
        private WAVEFORMATEX m_selectedWaveFormat = WAVEFORMATEX.Empty;

        public FrmChooseAudFormatBase()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(320, 220);

            m_lstFormats = new ListBox { Bounds = new Rectangle(12, 12, 296, 160) };
            m_lstFormats.DoubleClick += (s, e) => { if (m_lstFormats.SelectedItem != null) acceptAndClose(); };
            var btnOK = new Button { Text = "OK", Bounds = new Rectangle(152, 182, 75, 26) };
            btnOK.Click += (s, e) => acceptAndClose();
            var btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Bounds = new Rectangle(233, 182, 75, 26) };
            Controls.AddRange(new Control[] { m_lstFormats, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            fillFormats();
        }

        /// <summary>Whether the dialog chooses the target format of a conversion.</summary>
        public bool ConversionMode { get; set; }

        /// <summary>Whether the recorders' own format (the DSS format of the device) may be chosen instead of a listed format.</summary>
        public bool DSSEnabled { get; set; }

        /// <summary>The chosen format once the dialog closed with OK.</summary>
        public WAVEFORMATEX SelectedWaveFormat
        {
            get { return m_selectedWaveFormat; }
        }

        /// <summary>Preselects the listed format that <paramref name="format"/> is.</summary>
        public void setSelectedAudioFormat(WAVEFORMATEX format)
        {
            m_selectedWaveFormat = format;
            selectCurrent();
        }

        private void fillFormats()
        {
            foreach (SupportedAudioFormat format in AudioFormatHelper.AllSubformats)
                m_lstFormats.Items.Add(format);
        }

        private void selectCurrent()
        {
            m_lstFormats.SelectedIndex = -1;
            for (int i = 0; i < m_lstFormats.Items.Count; i++)
            {
                if (((SupportedAudioFormat)m_lstFormats.Items[i]).Matches(m_selectedWaveFormat))
                {
                    m_lstFormats.SelectedIndex = i;
                    break;
                }
            }
        }

        private void acceptAndClose()
        {
            var format = m_lstFormats.SelectedItem as SupportedAudioFormat;
            if (format == null)
                return;
            m_selectedWaveFormat = format.WaveFormatEx;
            DialogResult = DialogResult.OK;
        }
    }
}
