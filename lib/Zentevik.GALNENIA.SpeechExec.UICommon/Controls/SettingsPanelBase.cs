using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTabControl;
using Zentevik.GALNENIA.SpeechExec.Common.Enums;
using Zentevik.GALNENIA.SpeechExec.Common.IDs;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems;
using Zentevik.GALNENIA.SpeechExec.Shared;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.Controls
{
    /// <summary>
    /// Base of the settings pages on tabs (the new user wizard). A derived page ties each setting to the control that
    /// shows it (<see cref="setSettIDsToControls"/>) and names the controls that a lock of the administrator
    /// disables (<see cref="setAdminDefaultableControls"/>); the base takes the values from the settings object into
    /// the controls and back, and leaves the controls of a locked setting disabled and unwritten.
    /// </summary>
    public class SettingsPanelBase : UserControl
    {
        protected SettingsBase m_settObj;
        protected Panel panAll;
        private readonly Dictionary<Control, SettingID> m_settIDs = new Dictionary<Control, SettingID>();
        private readonly Dictionary<Control, Control[]> m_lockedWith = new Dictionary<Control, Control[]>();

        public SettingsPanelBase()
        {
            panAll = new Panel { Name = "panAll" };
            Controls.Add(panAll);
        }

        public WorklistAppType AppType { get; set; }

        public enWorklistUserRoleEnum UserRole { get; set; }

        public SettingsWorkingStyleEnum WorkingStyle { get; set; }

        public virtual int HelpID { get; set; }

        /// <summary>The settings the page edits; setting it ties the page's settings to its controls anew.</summary>
        public virtual SettingsBase SettingsObject
        {
            get { return m_settObj; }
            set
            {
                m_settObj = value;
                m_settIDs.Clear();
                m_lockedWith.Clear();
                setSettIDsToControls();
                setAdminDefaultableControls();
            }
        }

        protected virtual UltraTabControl TabCtrl
        {
            get { return null; }
        }

        protected virtual void setSettIDsToControls()
        {
        }

        protected virtual void setAdminDefaultableControls()
        {
        }

        protected void setSettIDToCtl(SettingID settID, Control ctl)
        {
            m_settIDs[ctl] = settID;
        }

        protected void storeAdminDefaultableControl(Control ctl)
        {
            storeAdminDefaultableControl(ctl, ctl, new Control[0]);
        }

        /// <param name="lockIconNeighbour">The control beside which the lock is shown.</param>
        /// <param name="lockedWith">The controls disabled together with <paramref name="ctl"/>.</param>
        protected void storeAdminDefaultableControl(Control ctl, Control lockIconNeighbour, Control[] lockedWith)
        {
            m_lockedWith[ctl] = lockedWith;
        }

        /// <param name="sameSettingControls">The other controls of the same setting (the other choices of a radio group).</param>
        protected void storeAdminDefaultableControl(Control ctl, Control[] sameSettingControls, Control lockIconNeighbour, Control[] lockedWith)
        {
            storeAdminDefaultableControl(ctl, lockIconNeighbour, lockedWith);
        }

        /// <summary>Shows each tied setting's value in its control; a locked one disables the control and those locked with it.</summary>
        public void transferSettingsToControls()
        {
            if (m_settObj == null)
                return;
            foreach (KeyValuePair<Control, SettingID> tie in m_settIDs)
            {
                SettingItemBase item = m_settObj.getItem(tie.Value, role);
                Control ctl = tie.Key;
                if (ctl is CheckBox)
                    ((CheckBox)ctl).Checked = item is BoolSettingItem && ((BoolSettingItem)item).BoolValue;
                else if (ctl is NumericUpDown)
                {
                    var number = (NumericUpDown)ctl;
                    int value;
                    if (int.TryParse(item.Value, out value))
                        number.Value = Math.Max(number.Minimum, Math.Min(number.Maximum, value));
                }
                else
                    ctl.Text = item.Value;
                Control[] lockedWith;
                m_lockedWith.TryGetValue(ctl, out lockedWith);
                foreach (Control locked in new[] { ctl }.Concat(lockedWith ?? new Control[0]))
                    locked.Enabled = !item.Locked;
            }
        }

        /// <summary>Writes the value of each tied control whose setting isn't locked to the settings object.</summary>
        public void transferSettingsFromControls()
        {
            if (m_settObj == null)
                return;
            foreach (KeyValuePair<Control, SettingID> tie in m_settIDs)
            {
                SettingItemBase item = m_settObj.getItem(tie.Value, role).Clone();
                if (item.Locked)
                    continue;
                Control ctl = tie.Key;
                if (ctl is CheckBox)
                    item.Value = ((CheckBox)ctl).Checked ? "true" : "false";
                else if (ctl is NumericUpDown)
                    item.Value = ((int)((NumericUpDown)ctl).Value).ToString();
                else
                    item.Value = ctl.Text;
                m_settObj.setItem(item, role);
            }
        }

        /// <summary>The tab of the page control whose key or page is named <paramref name="name"/>; null when there is none.</summary>
        protected UltraTab getUltraTabByName(string name)
        {
            return TabCtrl == null ? null : TabCtrl.Tabs.FirstOrDefault(t => t.Key == name || (t.TabPage != null && t.TabPage.Name == name));
        }

        /// <summary>The role whose settings are edited: the page's, else that of the user's settings object.</summary>
        private int role
        {
            get
            {
                var user = m_settObj as Common.UserSettings.UserSettings;
                return UserRole == enWorklistUserRoleEnum.Undefined && user != null ? user.RoleID : (int)UserRole;
            }
        }
    }
}
