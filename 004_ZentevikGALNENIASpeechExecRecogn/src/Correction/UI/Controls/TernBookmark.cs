using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Zentevik.GALNENIA.SpeechExec.Recognition.UI.Correction.UI.Controls
{
    /// <summary>
    /// Represents a bookmark from tern
    /// </summary>
    public class TernBookmark
    {
        #region Properties

        public int PosLine { get; set; }

        /// <summary>
        /// Position of the bookmark in tern
        /// </summary>
        public int PosCol { get; set; }

        /// <summary>
        /// ID of the bookmark
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// Name of the bookmark
        /// </summary>
        public string Name { get; set; }

        #endregion

        #region Constructor

        public TernBookmark(string name, int posLine, int posCol, int id)
        {
            Trace.LogEnter("TernBookmark", "TernBookmark", "{0}, {1}, {2}, {3}", new object[] { name, posLine, posCol, id });
            Name = name;

            PosLine = posLine;

            PosCol = posCol;
            ID = id;
        }

        #endregion

        #region PublicMethods
        public Managers.SoundSection SoundSection
        {
            get;
            set;
        }

        /// <summary>
        /// Recalculates SoundSection on each get; to avoid the situation, when a user accepted a correction, but he didn't set focus out of the bookmark
        /// </summary>
        public Managers.SoundSection PreferedSoundSection
        {
            get
            {
                int startPosition = -1;
                int endPosition = -1;
                this.GetSoundPositionsFromBookmark(this.Name, out startPosition, out endPosition);
                return new Managers.SoundSection(startPosition, endPosition);
            }
        }

        #endregion

        #region PrivateMethods

        /// <summary>
        /// Get the start position and end position of the modified sound section from the bookmark name
        /// </summary>
        /// <param name="actualBookmark">Name of the bookmark</param>
        /// <param name="startPosition">Start position of the modified sound section</param>
        /// <param name="endPosition">End position of the modified sound section</param>
        private void GetSoundPositionsFromBookmark(string actualBookmark, out int startPosition, out int endPosition)
        {
            Trace.LogEnter("TernBookmark", "GetSoundPositionsFromBookmark", "{0}", new object[] { actualBookmark });
            int startIndex = actualBookmark.IndexOf("_", 0) + 1;
            int endIndex = actualBookmark.IndexOf("_", startIndex);

            if (endIndex < 0)
            {
                startPosition = endPosition = 0;
                return;
            }

            int pos = 0;
            try
            {
                pos = Convert.ToInt32(actualBookmark.Substring(startIndex, endIndex - startIndex));
            }
            catch
            {
                startPosition = endPosition = 0;
                return;
            }

            startIndex = endIndex + 1;
            int length = 0;
            try
            {
                length = Convert.ToInt32(actualBookmark.Substring(startIndex));
            }
            catch
            {
                startPosition = endPosition = 0;
                return;
            }

            startPosition = pos;
            endPosition = pos + length;
        }

        public bool IsPositionBookmark()
        {
            Trace.LogEnter("TernBookmark", "IsPositionBookmark");
            return Name != null
                && Name.StartsWith("position_");
        }

        #endregion

        #region Overloaded methods

        public override string ToString()
        {
            return "Name: " + Name + " PosCol: " + PosCol.ToString() + ", ID: " + ID.ToString();
        }

        #endregion
    }


    /// <summary>
    /// Compares TERN bookmark
    /// </summary>
    public class TernBookmarkComparer : IComparer<TernBookmark>
    {
        #region IComparer<TernBookmark> Members

        public int Compare(TernBookmark x, TernBookmark y)
        {
            Trace.LogEnter("TernBookmarkComparer", "Compare");
            if (Object.Equals(x, y))
            {
                return 0;
            }
            else if (x.PosLine == y.PosLine)
            {
                if (x.PosCol == y.PosCol)
                {
                    return 0;
                }
                else if (x.PosCol < y.PosCol)
                {
                    return -1;
                }
                else
                {
                    return 1;
                }
            }
            else
            {
                if (x.PosLine < y.PosLine)
                {
                    return -1;
                }
                else
                {
                    return 1;
                }
            }
        }

        #endregion
    }

}
