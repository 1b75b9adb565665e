/*
 * Adds a type set at construction and an integer step, ChangeBy, to a functionality ID; the
 * constructor overwrites the field's default of 5.
 */
namespace Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement
{
	internal class AudioFeatureHotkeyableFunctionalityID : FunctionalityID
	{
		protected int m_iChangeBy = 5;

		internal AudioFeatureHotkeyableFunctionalityID(string idBase, enFunctionalityType type, int iChangeBy)
		  : base(idBase)
		{
			setType(type);
			ChangeBy = iChangeBy;
		}

		internal virtual int ChangeBy
		{
			get
			{
				return m_iChangeBy;
			}
			set
			{
				m_iChangeBy = value;
			}
		}
	}
}
