/*
 * Orders folder tree nodes for sorting through the non-generic IComparer. Compare places null or
 * non-FolderNodeBase arguments after valid nodes and treats the same instance as equal. Otherwise
 * it orders nodes by their Text and Key joined into one string.
 */
using System;
using System.Collections;

using Zentevik.GALNENIA.SpeechExec.Worklist.Controls.Treenodes;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Controllers
{
    /// <summary>
    /// Comparer to sort the tree nodes
    /// </summary>
    public class TreeNodeComparer : IComparer
    {
        /// <summary>
        /// Compares two tree nodes for sort
        /// </summary>
        /// <param name="x">tree node</param>
        /// <param name="y">tree node</param>
        /// <returns></returns>
        public int Compare(object x, object y)
        {
            Trace.LogEnter("TreeNodeComparer", "Compare");
            FolderNodeBase tn1 = x as FolderNodeBase;
            FolderNodeBase tn2 = y as FolderNodeBase;

            if ((object)tn1 == null)
            {
                // When x is null or not a FolderNodeBase, 1 is returned even if y is null too.
                return 1;
            }
            if ((object)tn2 == null)
            {
                return -1;
            }
            if ((object)tn1 == (object)tn2)
            {
                return 0;
            }

            return compareByTextAndKey(tn1, tn2);
        }

        private int compareByTextAndKey(FolderNodeBase x, FolderNodeBase y)
        {
            Trace.LogEnter("TreeNodeComparer", "compareByTextAndKey");
            // check for null references
            if ((object)x == null)
            {
                return 1;
            }
            if ((object)y == null)
            {
                return -1;
            }
            if ((object)x == (object)y)
            {
                return 0;
            }
            
            // Uses the culture-sensitive string comparison. For example, "Inbox" + "1" against
            // "Inbox" + "2" gives "Inbox1" before "Inbox2", a negative result. Text "ab" with Key
            // "c" equals Text "a" with Key "bc", so that pair returns 0.
            return (x.Text + x.Key).CompareTo(y.Text + y.Key);
        }
    }
}
