using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace SpeechExec.Tests.P013
{
    /// <summary>
    /// Answers, in order, the modal windows that the code under test opens on the test's thread (a timer's ticks run
    /// inside their message loops); a window with no answer left is cancelled. Records each window's type and title.
    /// </summary>
    internal sealed class ModalAnswers : IDisposable
    {
        private readonly Timer m_timer = new Timer { Interval = 50 };
        private readonly Queue<Action<Form>> m_answers;
        private readonly HashSet<Form> m_answered = new HashSet<Form>();

        public ModalAnswers(params Action<Form>[] answers)
        {
            m_answers = new Queue<Action<Form>>(answers);
            // the windows open already are answered by whoever opened this one (a timer does not tick again while its answer runs)
            m_answered.UnionWith(Application.OpenForms.Cast<Form>());
            m_timer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => !f.InvokeRequired && f.Modal && f.Visible).ToList())
                {
                    if (!m_answered.Add(form))
                        continue;
                    Seen.Add(form.GetType().Name + ": " + form.Text);
                    if (m_answers.Count > 0)
                        m_answers.Dequeue()(form);
                    else
                        form.DialogResult = DialogResult.Cancel;
                }
            };
            m_timer.Start();
        }

        public List<string> Seen { get; } = new List<string>();

        public void Dispose()
        {
            m_timer.Dispose();
        }
    }
}
