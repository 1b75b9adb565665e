/*
 * For each registered check box or radio button, sets a dependent control's Enabled to the check
 * being both enabled and checked. The value is recomputed on CheckedChanged and on EnabledChanged.
 * Dispose detaches every handler it added and empties the list, after which dependents no longer
 * follow their checks.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.Controls
{
    /// <summary>Keeps controls enabled only while the check box or radio button they depend on is enabled and checked.</summary>
    public class ControlAccessHelper : IDisposable
    {
        private readonly List<Action> m_unhooks = new List<Action>();

        public void AddCheckWatch(CheckBox check, Control dependent)
        {
            watch(check, () => check.Checked, h => check.CheckedChanged += h, h => check.CheckedChanged -= h, dependent);
        }

        public void AddCheckWatch(RadioButton check, Control dependent)
        {
            watch(check, () => check.Checked, h => check.CheckedChanged += h, h => check.CheckedChanged -= h, dependent);
        }

        private void watch(Control check, Func<bool> isChecked, Action<EventHandler> hook, Action<EventHandler> unhook, Control dependent)
        {
            EventHandler update = (s, e) => dependent.Enabled = check.Enabled && isChecked();
            // Called once at registration so the dependent starts in the right state without
            // waiting for an event.
            update(check, EventArgs.Empty);
            hook(update);
            check.EnabledChanged += update;
            // The closure removes the same delegate instance that was added, which is what event
            // removal needs.
            m_unhooks.Add(() =>
            {
                unhook(update);
                check.EnabledChanged -= update;
            });
        }

        public void Dispose()
        {
            m_unhooks.ForEach(unhook => unhook());
            m_unhooks.Clear();
        }
    }
}
