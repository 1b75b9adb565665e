using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Helpers
{
	/// <summary>
	/// This class is a helper class for singleton object where all information about site license will be gathered and act
	/// as global point.
	/// This class also use for binding information with controls in actions and footer<br/>
	/// Q0021097 : If the server connection is lost, site license info for footer in actions should be loaded from local resources.
	/// </summary>
	internal sealed class SiteLicHelper
	{
		private static SiteLicHelper m_instance = new SiteLicHelper();
		
		private long m_remainingOfflineDays;
		private string m_siteLicInfo = "";
		#region Constructor
		private SiteLicHelper()
		{
		}
		#endregion Constructor

		/// <summary>
		/// Get and set site license information.
		/// </summary>
		internal string SiteLicInfo
		{
			get
			{
				return m_siteLicInfo;
			}
			set
			{
				m_siteLicInfo = value;
			}
		}

		/// <summary>
		/// Get and set for remaining offline days.
		/// </summary>
		internal long RemainingOfflineDays
		{
			get
			{
				return m_remainingOfflineDays;
			}
			set
			{
				m_remainingOfflineDays = value;
			}
		}

		/// <summary>
		/// Get only property for remaining site license days.
		/// </summary>
		internal string RemainingOfflineDayText
		{
			get
			{
				if (m_remainingOfflineDays > 0)
				{
					string sOfflineDay = WLStrings.MESSAGE_SITE_LICENSE_X_REMAINING_DAYS;
					sOfflineDay = string.Format(sOfflineDay, m_remainingOfflineDays);
					return sOfflineDay;
				}

				return "";
			}
		}

		/// <summary>
		/// Static property help us to create single object of SiteLicHelper class
		/// </summary>
		internal static SiteLicHelper I
		{
			get
			{
				if (m_instance == null)
				{
					m_instance = new SiteLicHelper();
				}
				return m_instance;
			}
		}
	} // class SiteLicHelper
} // namespace Zentevik.GALNENIA.SpeechExec.Worklist.Helpers
