using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zentevik.GALNENIA.SpeechExec.AudioCustomControls
{
    /// <summary>
    /// A small popup window with a slider for one audio setting (Type), and for the volume optionally a balance slider.
    /// Every move raises SliderValueChanged with the setting it changes; with UseAutoHideTimer it hides itself when
    /// it has not been used for a while.
    /// </summary>
    public class SliderControl : Form
    {
        private const int AUTO_HIDE_MS = 3000;

        private readonly PictureBox _picture = new PictureBox { Dock = DockStyle.Left, Width = 24, SizeMode = PictureBoxSizeMode.CenterImage };
        private readonly Label _label = new Label { Dock = DockStyle.Top, Height = 16 };
        private readonly TrackBar _slider = new TrackBar { Dock = DockStyle.Top, TickStyle = TickStyle.None };
        private readonly Label _balanceLabel = new Label { Dock = DockStyle.Top, Height = 16 };
        private readonly TrackBar _balance = new TrackBar { Dock = DockStyle.Top, TickStyle = TickStyle.None, Minimum = -100, Maximum = 100 };
        private readonly Timer _autoHide = new Timer { Interval = AUTO_HIDE_MS };

        public event SliderValueChangedEventHandler SliderValueChanged;

        public SliderControl()
        {
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            StartPosition = FormStartPosition.Manual;
            ClientSize = new Size(180, 96);
            Controls.Add(_balance);
            Controls.Add(_balanceLabel);
            Controls.Add(_slider);
            Controls.Add(_label);
            Controls.Add(_picture);
            _slider.ValueChanged += (s, e) => OnMoved(_slider.Value, Type);
            _balance.ValueChanged += (s, e) => OnMoved(_balance.Value, enAudioType.enBalance);
            _autoHide.Tick += (s, e) => Hide();
            ShowBalance = false;
        }

        public enAudioType Type { get; set; }

        public int Minimum { get => _slider.Minimum; set => _slider.Minimum = value; }

        public int Maximum { get => _slider.Maximum; set => _slider.Maximum = value; }

        /// <summary>The value, kept within Minimum and Maximum; setting it raises no event.</summary>
        public int Value
        {
            get => _slider.Value;
            set
            {
                _setting = true;
                try { _slider.Value = Math.Max(_slider.Minimum, Math.Min(_slider.Maximum, value)); }
                finally { _setting = false; }
            }
        }
        private bool _setting;

        public Image Picture { get => _picture.Image; set => _picture.Image = value; }

        public string SliderText { get => _label.Text; set => _label.Text = value; }

        public string BalanceText { get => _balanceLabel.Text; set => _balanceLabel.Text = value; }

        public bool ShowBalance
        {
            get => _balance.Visible;
            set { _balance.Visible = _balanceLabel.Visible = value; }
        }

        public bool UseAutoHideTimer { get; set; }

        private void OnMoved(int value, enAudioType type)
        {
            RestartAutoHide();
            if (!_setting)
                SliderValueChanged?.Invoke(value, type);
        }

        private void RestartAutoHide()
        {
            _autoHide.Stop();
            if (UseAutoHideTimer && Visible)
                _autoHide.Start();
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible) RestartAutoHide(); else _autoHide.Stop();
        }

        protected override void OnDeactivate(EventArgs e)
        {
            base.OnDeactivate(e);
            Hide();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) _autoHide.Dispose();
            base.Dispose(disposing);
        }
    }
}
