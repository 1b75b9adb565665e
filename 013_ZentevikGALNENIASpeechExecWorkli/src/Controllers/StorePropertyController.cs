/*
 * Keeps property values from one dictation so they can be applied to the next new one, through a
 * single instance built by the static constructor. SaveEditablePropertiesIfEnabled replaces the
 * stored set with a dictation's properties that are allowed, editable by the user's role and not
 * null. InitializePropertiesFromSavedData writes that set onto another dictation. Both do nothing
 * while the user setting for reusing properties is off.
 */
namespace Zentevik.GALNENIA.SpeechExec.Worklist.Controllers
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using Zentevik.GALNENIA.SpeechExec.DictController;

    // singleton class for storing edit. properties and sending them back to newly opened dicts
    internal sealed class StorePropertyController
    {
        #region Private fields
        private static StorePropertyController m_instance;
        /// <summary>
        /// Maps property IDs to values and stays empty until the first save.
        /// </summary>
        private Dictionary<string, object> m_hshSavedProperties;
        private StringCollection m_colAllowedToSavePropIDs;
        #endregion

        #region Private constructor / destructor
        private StorePropertyController()
        {
            Trace.LogEnter("StorePropertyController", "StorePropertyController");
            m_hshSavedProperties = new Dictionary<string, object>();
        }
        static StorePropertyController()
        {
            if (m_instance == null)
                m_instance = new StorePropertyController();
        }
        #endregion

        #region Internal properties
        internal static StorePropertyController I
        {
            get
            {
                return m_instance;
            }
        }
        #endregion

        #region Public properties
        public StringCollection SavedPropertyIDs
        {
            get
            {
                // Returns a fresh copy of the keys, so callers can change it without affecting the
                // stored set.
                StringCollection col = new StringCollection();
                foreach (string s in m_hshSavedProperties.Keys)
                {
                    col.Add(s);
                }
                return col;
            }
        }
        public bool IsPropertyStoringEnabled
        {
            get
            {
                return UserSettController.QuickAccess.Dict_AutoReusePreviousDictPropAtNewDict;
            }
        }

        public void InitializePropertiesFromSavedData(IDictationProperty dictInfo)
        {
            Trace.LogEnter("StorePropertyController", "InitializePropertiesFromSavedData");
            if (IsPropertyStoringEnabled)
            {
                // Saved values overwrite whatever the new dictation already holds for the same
                // IDs.
                foreach (string sID in m_hshSavedProperties.Keys)
                {
                    dictInfo.SetCustomProperty(sID, m_hshSavedProperties[sID]);
                }
            }
        }

        public void SaveEditablePropertiesIfEnabled(IDictationProperty dictInfo)
        {
            Trace.LogEnter("StorePropertyController", "SaveEditablePropertiesIfEnabled");
            if (!IsPropertyStoringEnabled)
            {
                return;
            }
            m_colAllowedToSavePropIDs = new StringCollection();
            m_colAllowedToSavePropIDs.AddRange(UserSettController.QuickAccess.Dict_AutoReusePreviousDictPropIDs);
            // With no allowed IDs, the previously saved set is left as it was instead of being
            // cleared.
            if (m_colAllowedToSavePropIDs.Count == 0)
            {
                return;
            }

            string[] arrPropIDs = null;
            object value = null;
            dictInfo.GetDictationPropertyIdentifiers(ref arrPropIDs);
            // Clearing happens only after the enabled check and the allowed-list check have
            // passed, and each save replaces the whole set.
            m_hshSavedProperties.Clear();
            for (int i = 0; i < arrPropIDs.Length; i++)
            {
                string sPropID = arrPropIDs[i];
                if (!m_colAllowedToSavePropIDs.Contains(sPropID))
                {
                    continue;
                }
                dictInfo.GetCustomProperty(sPropID, ref value);
                if (value == null)
                {
                    continue;
                }
                var oInfo = DictContWrapper.getDictationPropertyInfoObject(sPropID);
                if (oInfo == null)
                {
                    continue;
                }
                // The && operator binds tighter than ||. So a property editable only by authors is
                // kept for an author, and one editable only by transcriptionists is kept for a
                // transcriptionist. A user in neither matching role skips the property.
                if (!(oInfo.EditableByAuthor && RoleInfo.IsAuthor || oInfo.EditableByTranscriptionist && RoleInfo.IsTranscriptionist))
                {
                    continue;
                }
                // If a property ID appears twice in arrPropIDs, Add throws.
                m_hshSavedProperties.Add(sPropID, value);
            }
        }


        public void ClearSavedProperties()
        {
            Trace.LogEnter("StorePropertyController", "ClearSavedProperties");
            m_hshSavedProperties.Clear();
        }

        #endregion
    }
}
