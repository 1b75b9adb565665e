/*
 * Wraps a folder setting so it can be put in a list. Equality depends on which FolderItem instance
 * is wrapped, so a list can be searched with either another wrapper or the bare FolderItem. The
 * displayed text is the item's display name followed by its resolved path in parentheses.
 */
using System;
using System.Windows.Controls;

using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Forms.NewUserWizard
{
    /// <summary>
    /// Wrapper for <c>FolderItem</c>.
    /// </summary>
	internal class FolderListItem
	{
		/// <summary>
		/// Folder item
		/// </summary>
		private FolderItem m_FolderItem;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="folderItem"></param>
        public FolderListItem(FolderItem folderItem)
        {
			Trace.LogEnter("FolderListItem", "FolderListItem");
			m_FolderItem = folderItem;
        }

        /// <summary>
        /// Returns <c>FolderItem</c> instance or <c>null</c>.
        /// </summary>
        public FolderItem FolderItem
        {
        	get { return m_FolderItem; }
        	set { m_FolderItem = value; }
        }

		/// <summary>
		/// Comparison with another object.
		/// </summary>
		/// <param name="obj">Another object.</param>
		/// <returns><c>true</c> if objects are equal; otherwise <c>false</c>.</returns>
		public override bool Equals(object obj)
		{
			// Both casts are tried because the argument may be a wrapper or a bare FolderItem.
			// Comparison uses == on FolderItem, which is by reference unless that type overloads
			// it. A null argument falls through to base.Equals, which returns false.
			FolderListItem wrapper = obj as FolderListItem;
			FolderItem folderItem = obj as FolderItem;

			if (wrapper != null)
				return (wrapper.FolderItem == FolderItem);
			else if (folderItem != null)
				return (folderItem == FolderItem);
			else
				return base.Equals(obj);
		}

		/// <summary>
		/// Calculates the hash code.
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			return m_FolderItem != null ? m_FolderItem.GetHashCode() : 0;
		}

		/// <summary>
		/// Returns string representation of the <c>FolderItem</c>.
		/// </summary>
		/// <returns>Display name plus resolved path as a string.</returns>
		public override String ToString()
		{
			// Throws NullReferenceException when no FolderItem is wrapped, because m_FolderItem is
			// used without a check. For example, DisplayName "Inbox" with a path resolving to
			// C:\Dict gives "Inbox (C:\Dict)".
			return (m_FolderItem.DisplayName + " (" +
				Common.Utility.DirectoryHelper.resolvePath(m_FolderItem.Path) + ")");
		}
	}
}
