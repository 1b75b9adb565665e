using System.Collections.Generic;
using System.Linq;
using Zentevik.GALNENIA.SpeechExec.Common.Enums;
using Zentevik.GALNENIA.SpeechExec.Common.Resources;
using Zentevik.GALNENIA.SpeechExec.Shared;

namespace Zentevik.GALNENIA.SpeechExec.Common.IDs
{
    /// <summary>
    /// The types of the work folders. A type belongs to the author's or the transcriptionist's work (or to both);
    /// the single-instance types (inbox, outbox, temp...) exist once per user and are not created by the user.
    /// </summary>
    public sealed class FolderType
    {
        private enum Owner { Both, Author, Transcriptionist }

        private static readonly List<FolderType> s_all = new List<FolderType>();

        public static readonly FolderType GENERIC_FOLDER = new FolderType("GENERIC", "FolderTypeGeneric", "Generic", Owner.Both, true, false);
        public static readonly FolderType AUTH_FINISH_FOLDER = new FolderType("AUTH_FINISH", "FolderTypeAuthFinish", "Finished", Owner.Author, true, false);
        public static readonly FolderType AUTH_SUSPENDED_FOLDER = new FolderType("AUTH_SUSPENDED", "FolderTypeAuthSuspended", "Suspended", Owner.Author, true, false);
        public static readonly FolderType AUTH_ARCHIVE_FOLDER = new FolderType("AUTH_ARCHIVE", "FolderTypeAuthArchive", "Archive", Owner.Author, true, false);
        public static readonly FolderType TRAN_PENDING_FOLDER = new FolderType("TRAN_PENDING", "FolderTypeTranPending", "Pending", Owner.Transcriptionist, true, false);
        public static readonly FolderType TRAN_SUSPENDED_FOLDER = new FolderType("TRAN_SUSPENDED", "FolderTypeTranSuspended", "Suspended", Owner.Transcriptionist, true, false);
        public static readonly FolderType TRAN_ARCHIVE_FOLDER = new FolderType("TRAN_ARCHIVE", "FolderTypeTranArchive", "Archive", Owner.Transcriptionist, true, false);
        public static readonly FolderType TRANSCRIBE_FINISHED_FOLDER = new FolderType("TRAN_FINISHED", "FolderTypeTranFinished", "Finished", Owner.Transcriptionist, true, false);
        public static readonly FolderType PUREPHYS_FOLDER = new FolderType("PUREPHYS", "FolderTypePurePhys", "Folder", Owner.Both, true, false);
        public static readonly FolderType VIRTUAL_FOLDER = new FolderType("VIRTUAL", "FolderTypeVirtual", "Virtual", Owner.Both, false, false);
        public static readonly FolderType WAITING_LIST_FOLDER = new FolderType("WAITING_LIST", "FolderTypeWaitingList", "WaitingList", Owner.Transcriptionist, false, false);
        public static readonly FolderType DPM_FOLDER = new FolderType("DPM", "FolderTypeDpm", "Recorder", Owner.Both, false, true);
        public static readonly FolderType LOCAL_WORK_FOLDER = new FolderType("LOCAL_WORK", "FolderTypeLocalWork", "LocalWork", Owner.Both, false, true);
        public static readonly FolderType BACKUP_FOLDER = new FolderType("BACKUP", "FolderTypeBackup", "Backup", Owner.Both, false, true);
        public static readonly FolderType TEMP_FOLDER = new FolderType("TEMP", "FolderTypeTemp", "Temp", Owner.Both, false, true);
        public static readonly FolderType INBOX_FOLDER = new FolderType("INBOX", "FolderTypeInbox", "Inbox", Owner.Both, false, true);
        public static readonly FolderType OUTBOX_FOLDER = new FolderType("OUTBOX", "FolderTypeOutbox", "Outbox", Owner.Both, false, true);
        public static readonly FolderType SENT_FOLDER = new FolderType("SENT", "FolderTypeSent", "Sent", Owner.Both, false, true);

        private readonly string m_textResourceName;
        private readonly Owner m_owner;
        private readonly bool m_userCreatable;
        private readonly bool m_singleInstance;

        private FolderType(string id, string textResourceName, string defaultDirectoryName, Owner owner, bool userCreatable, bool singleInstance)
        {
            ID = id;
            m_textResourceName = textResourceName;
            DefaultDirectoryName = defaultDirectoryName;
            m_owner = owner;
            m_userCreatable = userCreatable;
            m_singleInstance = singleInstance;
            s_all.Add(this);
        }

        /// <summary>The id stored in the settings files.</summary>
        public string ID { get; private set; }

        /// <summary>The displayed name of the type.</summary>
        public string Text
        {
            get { return CommonStrings.ResourceManager.GetString(m_textResourceName, CommonStrings.Culture); }
        }

        /// <summary>The name of the type's folder below the dictation root.</summary>
        public string DefaultDirectoryName { get; private set; }

        public static FolderType[] AllFolderTypes
        {
            get { return s_all.ToArray(); }
        }

        /// <summary>The type of that id; the generic type for an unknown id.</summary>
        public static FolderType getFolderTypeByID(string id)
        {
            return s_all.FirstOrDefault(t => t.ID == id) ?? GENERIC_FOLDER;
        }

        /// <summary>
        /// The types that a user of <paramref name="role"/> may create: the shared types and those of the role;
        /// in the Worklist application (both roles at work) also those of the other role.
        /// With <paramref name="includeSingleInstanceTypes"/> (administration) the single-instance types too.
        /// </summary>
        public static FolderType[] getRoleAndWorkingStyleDependentCreatableFolderTypes(WorklistAppType appType, enWorklistUserRoleEnum role, bool includeSingleInstanceTypes)
        {
            return s_all.Where(t => (t.m_userCreatable || (includeSingleInstanceTypes && t.m_singleInstance))
                                    && (t.m_owner == Owner.Both || appType == WorklistAppType.Worklist
                                        || (t.m_owner == Owner.Author) == (role == enWorklistUserRoleEnum.Author)))
                        .ToArray();
        }

        public override string ToString()
        {
            return ID;
        }
    }
}
