/*
 * Carries the recorder's audio settings as the worklist applies them from user setting items, and
 * remembers which of those items are locked. SetSettingWithLock looks up an item's ID in a table
 * built in the constructor, runs the matching assignment on this object and then records or clears
 * the ID's lock. SetRecordingFormatSettingWithLock does the same for the recording format.
 * IsLocked answers from that lock set, so it reflects only items that passed through these two
 * methods.
 */
using System;
using System.Collections.Generic;
using Zentevik.GALNENIA.SpeechExec.Common.Constants;
using Zentevik.GALNENIA.SpeechExec.Common.IDs;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems;
using Zentevik.GALNENIA.SpeechExec.Shared;

namespace Zentevik.GALNENIA.SpeechExec.Dictation
{
    /// <summary>
    /// The recorder's audio settings as the worklist sets them from its user settings: a setting item is
    /// applied to its audio setting, and a locked item stays locked against the recorder's own settings dialog.
    /// </summary>
    public class ExecAudioSettings : AudioSettings
    {
        /// <summary>
        /// Maps each known setting ID to an assignment that casts the item to its expected type and
        /// sets one property; IDs not in the table are ignored.
        /// </summary>
        private readonly Dictionary<SettingID, Action<ExecAudioSettings, SettingItemBase>> m_apply;
        /// <summary>
        /// IDs whose most recently applied item was locked.
        /// </summary>
        private readonly HashSet<SettingID> m_locked = new HashSet<SettingID>();

        public ExecAudioSettings()
        {
            m_apply = new Dictionary<SettingID, Action<ExecAudioSettings, SettingItemBase>>
            {
                { SettingIDs.SpeechM_EnableCMDForSpokenInstruction, (s, i) => s.EnableCMDForSpokenInstruction = Bool(i) },
                { SettingIDs.SpeechM_EOLDoubleClickForPriority, (s, i) => s.EOLDoubleClick = Bool(i) },
                { SettingIDs.Audio_AcousticFeedbackEnabled, (s, i) => s.AudioFeedback = Bool(i) },
                { SettingIDs.Audio_WindingSpeed, (s, i) => s.WindingSpeed = Int(i) },
                { SettingIDs.Audio_AutoBackspaceSeconds, (s, i) => s.AutoBackspaceInterval = Int(i) },
                { SettingIDs.Audio_AutoBackspaceEnabled, (s, i) => s.AutoBackspace = Bool(i) },
                { SettingIDs.Audio_VoiceActivationLevel, (s, i) => s.VALevel = Int(i) },
                { SettingIDs.Audio_EnableRecordStandby, (s, i) => s.EnableRecordStandby = Bool(i) },
                { SettingIDs.Audio_AcousticRecordStandbyIndication, (s, i) => s.AcousticRecordStandbyIndication = Bool(i) },
                { SettingIDs.Audio_AcousticSpokenInstructionIndication, (s, i) => s.AcousticSpokenInstructionIndication = Bool(i) },
                { SettingIDs.Audio_AcousticRecordingStartedIndication, (s, i) => s.AcousticRecordingStartedIndication = Bool(i) },
                { SettingIDs.Audio_PushToTalkEnabled, (s, i) => s.PushToTalkEnabled = Bool(i) },
                { SettingIDs.Audio_AutoResumePlaybackAfterPosChange, (s, i) => s.AutoResumePlaybackAfterPosChange = Bool(i) },
            };
        }

        /// <summary>The recorder shows the settings the worklist gave it rather than its own.</summary>
        public bool DisplaySettingsFromSpeechExec { get; set; }

        /// <summary>
        /// Stored in the engine's Features, like the Features-backed settings of the base class.
        /// </summary>
        public bool SpeechMikePremium_AutoStopAfterPutOnDesk { get { return Features.SpeechMikePremium_AutoStopAfterPutOnDesk; } set { Features.SpeechMikePremium_AutoStopAfterPutOnDesk = value; } }

        /// <summary>
        /// Both device ids start at -1 until the host sets them.
        /// </summary>
        public int PreferredPlaybackDeviceId { get; set; } = -1;

        public int PreferredRecordingDeviceId { get; set; } = -1;

        public bool IsLocked(SettingID id)
        {
            return m_locked.Contains(id);
        }

        /// <summary>Applies a setting item that the recorder knows; its lock comes with it.</summary>
        public void SetSettingWithLock(SettingItemBase item)
        {
            Action<ExecAudioSettings, SettingItemBase> apply;
            // An unknown ID leaves both the setting and its lock unchanged.
            if (!m_apply.TryGetValue(item.ID, out apply))
                return;
            apply(this, item);
            Lock(item);
        }

        public void SetRecordingFormatSettingWithLock(AudioSettingItem item)
        {
            // The item's wave format always becomes a custom format, whatever RecordingFormat was
            // before.
            RecordingFormat = enAudioFormat.CUSTOM;
            CustomRecordingFormat = item.WaveFormatEX;
            Lock(item);
        }

        public static bool GetSpeechMikePremiumAutoStopAfterPutOnDeskValueFromUserSetting(bool userSetting)
        {
            // Returns the user setting as given.
            return userSetting;
        }

        /// <summary>The audio devices belong to the engine; there is none to open or close here.</summary>
        public void InitializeAudioControl()
        {
        }

        /// <summary>
        /// Empty, like InitializeAudioControl.
        /// </summary>
        public void DeInitializeAudioControl()
        {
        }

        private void Lock(SettingItemBase item)
        {
            // The lock follows the latest item for an ID: a later unlocked item removes an earlier
            // lock.
            if (item.Locked)
                m_locked.Add(item.ID);
            else
                m_locked.Remove(item.ID);
        }

        private static bool Bool(SettingItemBase item)
        {
            // Throws InvalidCastException if an entry is applied to an item that is not a
            // BoolSettingItem; Int does the same for IntSettingItem.
            return ((BoolSettingItem)item).BoolValue;
        }

        private static int Int(SettingItemBase item)
        {
            return ((IntSettingItem)item).IntValue;
        }
    }
}
