/*
 * Lays out three buttons in a group box and turns their clicks into the panel's two events. The
 * enabled state of the group and of each play button is exposed for the host to set.
 */
using System.Windows.Forms;
using Zentevik.GALNENIA.SpeechExec.Common.EventHandling;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.Controls.Playback
{
    /// <summary>
    /// Play buttons for the selected dictation and its instruction, and a stop button. A play click raises
    /// <see cref="CommonPlayButtonClick"/> with whether the instruction is meant; stop raises <see cref="StopPlayback"/>.
    /// </summary>
    public class PlaybackPanel : UserControl
    {
        private readonly GroupBox m_group = new GroupBox { Text = "Playback", Dock = DockStyle.Fill };
        private readonly Button m_playDictation = new Button { Text = "Play dictation", AutoSize = true };
        private readonly Button m_playInstruction = new Button { Text = "Play instruction", AutoSize = true };
        /// <summary>
        /// The stop button has no enable switch of its own; only the group setting governs it.
        /// </summary>
        private readonly Button m_stop = new Button { Text = "Stop", AutoSize = true };

        public event TemplatedVoidDelegate<bool> CommonPlayButtonClick;

        public event VoidDelegate StopPlayback;

        public PlaybackPanel()
        {
            var flow = new FlowLayoutPanel { Dock = DockStyle.Fill };
            flow.Controls.AddRange(new Control[] { m_playDictation, m_playInstruction, m_stop });
            m_group.Controls.Add(flow);
            Controls.Add(m_group);
            // false means the dictation and true means the instruction, passed as the event's one
            // argument.
            m_playDictation.Click += (s, e) => CommonPlayButtonClick?.Invoke(false);
            m_playInstruction.Click += (s, e) => CommonPlayButtonClick?.Invoke(true);
            m_stop.Click += (s, e) => StopPlayback?.Invoke();
        }

        /// <summary>Sets whether the instruction button is offered at all.</summary>
        public void Initialize(bool hideInstructionButton)
        {
            m_playInstruction.Visible = !hideInstructionButton;
            // The whole group starts disabled, so the host must enable it before any button works.
            PlaybackGroupEnabled = false;
        }

        /// <summary>
        /// Disabling the group disables all three buttons, whatever Enabled values the two
        /// properties below have set on the play buttons.
        /// </summary>
        public bool PlaybackGroupEnabled
        {
            get { return m_group.Enabled; }
            set { m_group.Enabled = value; }
        }

        public bool PlayDictationEnabled
        {
            get { return m_playDictation.Enabled; }
            set { m_playDictation.Enabled = value; }
        }

        public bool PlayInstructionEnabled
        {
            get { return m_playInstruction.Enabled; }
            set { m_playInstruction.Enabled = value; }
        }
    }
}
