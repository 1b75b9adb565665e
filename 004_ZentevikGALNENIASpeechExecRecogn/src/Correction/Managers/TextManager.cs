using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Zentevik.GALNENIA.SpeechExec.Common;
using Zentevik.GALNENIA.SpeechExec.Recognition.Dragon;
using Zentevik.GALNENIA.SpeechExec.Recognition.UI.Correction.UI.Controls;
using Zentevik.GALNENIA.SpeechExec.Recognition.WordProcessing;
using Zentevik.GALNENIA.SpeechExec.Core;

namespace Zentevik.GALNENIA.SpeechExec.Recognition.UI.Correction.Managers
{
    /// <summary>
    /// Managing the DRAGON specific actions on the RTF doc controlX.
    /// </summary>
    public class TextManager
    {
        #region Fields
        private const int BookmarkPlaybackBufferLength = 10;
        private const int BookmarkPlaybackSegmentLength = 1000; // msec
        /// <summary>
        /// Space and newline are the characters GetActualWordLength treats as the end of a word;
        /// because CreatePlaylist pads each picture with spaces, a picture also ends a word.
        /// </summary>
        private static readonly char[] TerminationCharacters = { ' ', '\n' };

        /// <summary>
        /// Elements whose bookmark lies at or after the caret position saved by CreatePlaylist, in
        /// the order they were appended; this is also the list CreatePlaylist returns.
        /// </summary>
        private List<PhraseElement> _recognizedWordList = new List<PhraseElement>();
        /// <summary>
        /// Emptied together with the other two lists on each CreatePlaylist call and exposed
        /// through AllRecognizedWordList.
        /// </summary>
        private List<PhraseElement> _allRecognizedWordList = new List<PhraseElement>();
        /// <summary>
        /// Elements whose bookmark lies before the saved caret position; CreatePlaylist reverses it
        /// after building, so the element appended last ends up first.
        /// </summary>
        private List<PhraseElement> _rewindRecognizedWordList = new List<PhraseElement>();
        /// <summary>
        /// The document control that every text, cursor and bookmark operation goes through; set by
        /// Initialize and cleared by DeInitialize.
        /// </summary>
        private CorrectionControl _correctionControl;

        //To avoid Jump feature
        public RTFPosition LastSetCursorPosition;
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TextManager" /> class.
        /// </summary>
        public TextManager()
        {
            Trace.LogEnter("TextManager", "TextManager");
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Sets the cursor to Selection Start
        /// </summary>
        public bool SetCursorToSelectionStart()
        {
            Trace.LogEnter("TextManager", "SetCursorToSelectionStart");
            // Needs Initialize to have run first; unlike ReopenDocument, this wrapper does not go
            // through CheckInitialize.
            return _correctionControl.SetCursorToSelectionStart();
        }

        /// <summary>
        /// Sets the cursor to Selection End
        /// </summary>
        public bool SetCursorToSelectionEnd()
        {
            Trace.LogEnter("TextManager", "SetCursorToSelectionEnd");
            return _correctionControl.SetCursorToSelectionEnd();
        }

        /// <summary>
        /// Opens the DOC.
        /// </summary>
        public void ReopenDocument()
        {
            Trace.LogEnter("TextManager", "ReopenDocument");
            // Checking first makes a missing control surface as NotInitializedException rather
            // than as a null dereference.
            CheckInitialize();
            _correctionControl.ReloadDocument();
        }

        /// <summary>
        /// Initializes the specified correction control.
        /// </summary>
        /// <param name="correctionControl">The correction control.</param>
        public void Initialize(CorrectionControl correctionControl)
        {
            Trace.LogEnter("TextManager", "Initialize");
            // Must run before any other member that uses the control; the argument is stored as
            // given, so passing null has the same effect as DeInitialize.
            _correctionControl = correctionControl;
        }

        /// <summary>
        /// Deinitializes this instance.
        /// </summary>
        public void DeInitialize()
        {
            Trace.LogEnter("TextManager", "DeInitialize");
            // After this, members that call CheckInitialize throw NotInitializedException, while
            // the two deselect methods quietly do nothing.
            _correctionControl = null;
        }

        /// <summary>
        /// Checks the initialize.
        /// </summary>
        private void CheckInitialize()
        {
            Trace.LogEnter("TextManager", "CheckInitialize");
            // Guard called by ReopenDocument, CreatePlaylist and IsDocumentModified.
            if (_correctionControl == null)
            {
                throw new NotInitializedException("The CorrectionControl object is null!", "The CorrectionControl object is null! This message shall not be displayed on the UI!");
            }
        }

        /// <summary>
        /// Creates the playlist from position.
        /// </summary>
        public void CreatePlaylistFromCurrentPosition()
        {
            Trace.LogEnter("TextManager", "CreatePlaylistFromCurrentPosition");
            // Removes the bookmark named BM_START_POSITION before the count is read, so the
            // playlist spans the remaining bookmarks from index 0.
            DeleteBookmark("BM_START_POSITION");
            int fromBookmarkIndex = 0;
            // The count comes from the control's BookmarkCount through the shared instance I,
            // while CreatePlaylist bounds the index by BookmarkRealOrder.Count; if the first
            // exceeds the second, the call throws ArgumentException.
            int toBookmarkIndex = I.GetBookmarksNumber();
            _recognizedWordList = CreatePlaylist(fromBookmarkIndex, toBookmarkIndex);
            // Clears the control's modification flag once the playlist is built, so from here on
            // the document counts as unmodified.
            _correctionControl.SetModificationFlag(false);
        }

        /// <summary>
        /// Creates the playlist.
        /// </summary>
        /// <param name="fromBookmarkIndex">From bookmark index.</param>
        /// <param name="toBookmarkIndex">To bookmark index.</param>
        /// <returns>The playlist from the give positions.</returns>
        public List<PhraseElement> CreatePlaylist(int fromBookmarkIndex, int toBookmarkIndex)
        {
            Trace.LogEnter("TextManager", "CreatePlaylist", "{0}, {1}", fromBookmarkIndex, toBookmarkIndex);
            CheckInitialize();

            // The accepted range is 0 <= fromBookmarkIndex <= toBookmarkIndex <=
            // BookmarkRealOrder.Count; with 5 bookmarks, (0, 5) passes while (3, 2) and (0, 6)
            // throw ArgumentException.
            if (fromBookmarkIndex < 0)
            {
                throw new ArgumentException("The fromBookmarkIndex argument can not be less than 0!");
            }

            if (toBookmarkIndex < 0)
            {
                throw new ArgumentException("The toBookmarkIndex argument can not be less than 0!");
            }

            if (toBookmarkIndex < fromBookmarkIndex)
            {
                throw new ArgumentException("The toBookmarkIndex argument can not be less than fromBookmarkIndex!");
            }

            if (toBookmarkIndex > _correctionControl.BookmarkRealOrder.Count)
            {
                throw new ArgumentException("The toBookmarkIndex argument can not be greater than the count of bookmarks!");
            }

            // All three lists are emptied before anything else, so the early return in the catch
            // block hands back an empty list.
            _recognizedWordList.Clear();
            _allRecognizedWordList.Clear();
            _rewindRecognizedWordList.Clear();

            // Pre-sizes each list for 10000 elements to avoid repeated growth; setting Capacity is
            // valid here because the lists were just emptied.
            _recognizedWordList.Capacity = 10000;
            _allRecognizedWordList.Capacity = 10000;
            _rewindRecognizedWordList.Capacity = 10000;

            // Saved so the caret can be put back on both the success and the failure path;
            // BuildPhraseElements also uses it to split elements into the forward and rewind
            // lists.
            int originalCursorPos = _correctionControl.GetAbsoluteCursorPosition();
            _correctionControl.SetAbsoluteCursorPosition(0, false);
            // Jumps to the document start first and then to the fromBookmarkIndex bookmark; the
            // resulting absolute position becomes the start of the text range.
            _correctionControl.SetCursorToBookmarkEx(_correctionControl.GetBookmarkName(fromBookmarkIndex), 1, false);

            //Determine start position of recognition
            int currentCursorPos = _correctionControl.GetAbsoluteCursorPosition();
            _correctionControl.SetCursorPositionAtDocEnd(false);

            //Determine end position of recognition
            int endCursorPos = _correctionControl.GetAbsoluteCursorPosition();

            // The selection only serves to read the range from the bookmark to the document end
            // through GetSelectedText, and it is removed again on both paths.
            _correctionControl.SelectText(currentCursorPos, endCursorPos, false);

            string subtext = "";
            try
            {
                // Replace '\r\n' to '\n' because the VoiceCommand's
                // transcription only uses '\n' format!
                subtext = _correctionControl.GetSelectedText().Replace("\r\n", "\n");
            }
            catch
            {
                // If reading the selection throws, the selection and caret are restored and the
                // just-emptied forward list is returned, with no sound sections processed.
                _correctionControl.DeselectText(false);
                _correctionControl.SetAbsoluteCursorPosition(originalCursorPos, true);
                return _recognizedWordList;
            }

            _correctionControl.DeselectText(false);

            // Cleared so that no position recorded by SetCursorPosition for an earlier playlist
            // survives the rebuild.
            LastSetCursorPosition = null;
            // Must run before BuildPhraseElements, because it assigns each position bookmark the
            // SoundSection and gap links that AppendBookmark reads; the total length passed in is
            // the player's SoundLength plus 750.
            List<SoundSection> soundsections = ProcessSoundSections(_correctionControl.BookmarkRealOrder, PlayManager.I.SoundLength + 750);
            StringBuilder formattedText = new StringBuilder(subtext);
            // Each picture is written into the text as picture.Length spaces at picture.RealPos; a
            // picture with Length 1 at RealPos 4 turns "abcdefg" into "abcd efg", so a picture
            // also splits words.
            foreach (TernPicture picture in _correctionControl.Pictures)
            {
                formattedText.Insert(picture.RealPos, " ", picture.Length);
            }

            BuildPhraseElements(_correctionControl, formattedText.ToString(), originalCursorPos, soundsections);

            // Reverses the append order, so the element added last, which is the one nearest
            // before the caret when bookmarks are in document order, comes first.
            _rewindRecognizedWordList.Reverse();

            // Restores the caret saved at the start.
            _correctionControl.SetAbsoluteCursorPosition(originalCursorPos, true);
          
            return _recognizedWordList;
        }

        /// <summary>
        /// Rebuilds the forward and rewind lists as new lists from the bookmarks and the gaps, and
        /// relies on ProcessSoundSections having already assigned each position bookmark's
        /// SoundSection. Gaps that follow no recognized section come first, then one or two
        /// elements per position bookmark, and finally the last element of each list gets an
        /// EstimatedEnd. The text is indexed with absolute positions from ConvertRowColToAbs.
        /// </summary>
        internal void BuildPhraseElements(ICorrectionControl correctionControl, string text, int originalCursorPos, IEnumerable<SoundSection> missingSections)
        {
            Trace.LogEnter("TextManager", "BuildPhraseElements", "{0}", originalCursorPos);
            _recognizedWordList = new List<PhraseElement>();
            _rewindRecognizedWordList = new List<PhraseElement>();

            foreach (var section in missingSections)
            {
                // Only gaps with no PreviousSection, which therefore follow no recognized section,
                // become standalone elements here; later gaps are added by AppendBookmark after
                // their bookmark.
                if (section.PreviousSection == null)
                {
                    int lineNum = 0;
                    int colNum = 0;
                    // Such a gap is anchored at the first bookmark's line and column, or at 0,0
                    // when there are no bookmarks, and its element text is empty.
                    if (correctionControl.BookmarkRealOrder.Count > 0)
                    {
                        lineNum = correctionControl.BookmarkRealOrder[0].PosLine;
                        colNum = correctionControl.BookmarkRealOrder[0].PosCol;
                    }
                    // With the saved caret past the document start, these leading gaps go to the
                    // rewind list; with the caret at 0 they become the first entries of the
                    // forward list.
                    if (originalCursorPos > 0)
                    {
                        _rewindRecognizedWordList.Add(new PhraseElement(section.Start, section.End,
                                                                        lineNum, colNum, string.Empty));
                    }
                    else
                    {
                        _recognizedWordList.Add(new PhraseElement(section.Start, section.End,
                                                            lineNum, colNum, string.Empty));
                    }
                }
            }

            for (int bookmarkIndex = 0; bookmarkIndex < correctionControl.BookmarkRealOrder.Count; bookmarkIndex++)
            {
                TernBookmark bookmark = correctionControl.BookmarkRealOrder[bookmarkIndex];
                // Non-position bookmarks produce no element, matching ProcessSoundSections, which
                // also skips them.
                if (!bookmark.IsPositionBookmark())
                {
                    continue;
                }

                // A bookmark strictly before the saved caret goes to the rewind list, and one at
                // or after it goes forward; with the caret at absolute 100, a bookmark at 99
                // rewinds and one at 100 plays forward.
                if (correctionControl.ConvertRowColToAbs(bookmark.PosLine, bookmark.PosCol) < originalCursorPos)
                {
                    AppendBookmark(_rewindRecognizedWordList, bookmark, bookmarkIndex, correctionControl, text);
                    continue;
                }

                AppendBookmark(_recognizedWordList, bookmark, bookmarkIndex, correctionControl, text);
            }

            // Only the final element of each list receives an EstimatedEnd here;
            // Highlight(PhraseElement) selects up to that value.
            if (correctionControl.BookmarkRealOrder.Count > 0)
            {
                // Last() takes the final entry of BookmarkRealOrder even when it is not a position
                // bookmark, and its end is the end of the word that starts at that bookmark.
                TernBookmark lastBlockModeUsableBookmark = correctionControl.BookmarkRealOrder.Last();
                int row, col;
                GetActualWordLength(correctionControl, text, lastBlockModeUsableBookmark.PosLine, lastBlockModeUsableBookmark.PosCol, out row, out col);

                RTFPosition lastBookmarkPosition = new RTFPosition { Col = col, Line = row };

                if (_recognizedWordList.Count > 0)
                {
                    _recognizedWordList.Last().EstimatedEnd = lastBookmarkPosition;
                }

                if (_rewindRecognizedWordList.Count > 0)
                {
                    if (_recognizedWordList.Count > 0)
                    {
                        // The rewind list's last element, which is its first once CreatePlaylist
                        // reverses it, ends where the first forward element starts, joining the
                        // two lists at the caret; without forward elements it ends at the last
                        // bookmark's word end.
                        _rewindRecognizedWordList.Last().EstimatedEnd = _recognizedWordList.First().CursorPosition;
                    }
                    else
                    {
                        _rewindRecognizedWordList.Last().EstimatedEnd = lastBookmarkPosition;
                    }
                }
            }
        }

        /// <summary>
        /// Adds the bookmark's own element over its preferred sound section, tagged with the
        /// bookmark name, then at most one empty-text element for the gap that follows the
        /// bookmark's assigned SoundSection.
        /// </summary>
        private void AppendBookmark(List<PhraseElement> recognitionWordlist, TernBookmark actBookmark, int bookmarkIndex, ICorrectionControl correctionControl, string text)
        {
            Trace.LogEnter("TextManager", "AppendBookmark", "{0}", bookmarkIndex);
            recognitionWordlist.Add(new PhraseElement(string.Empty, actBookmark.PreferedSoundSection.Start,
                                    actBookmark.PreferedSoundSection.End, actBookmark.PosLine, actBookmark.PosCol) { BookmarkId = actBookmark.Name });

            // No gap element is added when the bookmark got no SoundSection or when that section
            // has no following gap.
            if (actBookmark.SoundSection == null || actBookmark.SoundSection.NextMissingSection == null)
            {
                return;
            }

            int actualLineNum;
            int actualColNum;
            // Finds where the word starting at this bookmark ends; that end is the default
            // position of the gap element.
            GetActualWordLength(correctionControl, text, actBookmark.PosLine, actBookmark.PosCol, out actualLineNum, out actualColNum);

            // It happens when there are continuous missing sections between bookmarks.
            if (correctionControl.BookmarkRealOrder.Count - 1 != bookmarkIndex)
            {
                TernBookmark nextBookmark = correctionControl.BookmarkRealOrder[bookmarkIndex + 1];
                // When the next bookmark starts before this bookmark's word end, the gap is placed
                // at this bookmark's own position. For a bookmark at 0,0 whose word ends at 0,5, a
                // next bookmark at 0,3 puts the gap at 0,0, while one at 0,5 or 0,6 lets it fall
                // through to 0,5. The next entry is used even when it is not a position bookmark.
                if (nextBookmark != null && IsAfter(nextBookmark.PosLine, nextBookmark.PosCol, actualLineNum, actualColNum))
                {
                    recognitionWordlist.Add(new PhraseElement(string.Empty, actBookmark.SoundSection.NextMissingSection.Start,
                                        actBookmark.SoundSection.NextMissingSection.End, actBookmark.PosLine, actBookmark.PosCol));
                    return;
                }
            }

            // Workaround: When the last recognized pharse is a command the position will be equal to
            // the last word.
            recognitionWordlist.Add(new PhraseElement(string.Empty, actBookmark.SoundSection.NextMissingSection.Start,
                                actBookmark.SoundSection.NextMissingSection.End, actualLineNum, actualColNum));
        }

        /// <summary>
        /// Returns true only when the second position is strictly later than the first, with lines
        /// deciding first and columns only on the same line: IsAfter(2,9,3,0) is true and
        /// IsAfter(2,5,2,5) is false.
        /// </summary>
        private bool IsAfter(int line1, int col1, int line2, int col2)
        {
            Trace.LogEnter("TextManager", "IsAfter", "{0}, {1}, {2}, {3}", line1, col1, line2, col2);
            if (line1 != line2)
            {
                return line2 > line1;
            }

            return col2 > col1;
        }

        /// <summary>
        /// When line and column stand at the start position of the word, method returns the real word end position
        /// </summary>
        /// <param name="correctionControl">The correction control.</param>
        /// <param name="text">The text.</param>
        /// <param name="line">The line.</param>
        /// <param name="col">The col.</param>
        /// <param name="wordEndLine">The word end line.</param>
        /// <param name="wordEndCol">The word end col.</param>
        private void GetActualWordLength(ICorrectionControl correctionControl, string text, int line, int col, out int wordEndLine, out int wordEndCol)
        {
            Trace.LogEnter("TextManager", "GetActualWordLength", "{0}, {1}", line, col);
            // Returns, through the out parameters, the line and column of the first space or
            // newline at or after the given position. In "hello world", a start at 0 ends at
            // absolute 5, a start at 6 finds nothing and ends at 11, and a start on the space
            // itself ends where it started.
            int min = int.MaxValue;
            int startpos = correctionControl.ConvertRowColToAbs(line, col);
            if (startpos >= 0 && startpos < text.Length)
            {
                foreach (char termChar in TerminationCharacters)
                {
                    int pos = text.IndexOf(termChar, startpos);
                    if (pos < min && pos != -1)
                    {
                        min = pos;
                    }
                }
            }
            // A min still at int.MaxValue, because nothing was found or the start lay outside the
            // text, is clamped to text.Length before converting back to line and column.
            correctionControl.ConvertAbsToCol(min > text.Length ? text.Length : min, out wordEndLine, out wordEndCol);
        }

        /// <summary>
        /// Assigns each position bookmark a SoundSection and returns the parts of 0..soundlength
        /// that no bookmark's preferred section claimed. Gaps and taken sections are chained
        /// through NextMissingSection and PreviousSection, which AppendBookmark and
        /// BuildPhraseElements read afterwards. Bookmarks are handled in the order given, so an
        /// earlier bookmark's section is the one cut out of a gap.
        /// </summary>
        internal List<SoundSection> ProcessSoundSections(IEnumerable<TernBookmark> ternBookmarks, int soundlength)
        {
            Trace.LogEnter("TextManager", "ProcessSoundSections", "{0}", soundlength);
            Dictionary<int, SoundSection> takenSoundSections = new Dictionary<int, SoundSection>();
            // Starts with a single gap covering the whole sound.
            List<SoundSection> missingSections = new List<SoundSection> { new SoundSection(0, soundlength) };
            foreach (TernBookmark bookmark in ternBookmarks)
            {
                if (!bookmark.IsPositionBookmark())
                {
                    continue;
                }

                SoundSection preferedSection = bookmark.PreferedSoundSection;
                SoundSection substractableSection = GetSubstractableSoundSection(missingSections, preferedSection);
                // When no gap can take the preferred section, the bookmark reuses the section
                // taken earlier with the same Start, sharing that object and its
                // NextMissingSection; otherwise it keeps its own preferred section, and no gap
                // links are set for it here.
                if (substractableSection == null)
                {
                    if (takenSoundSections.ContainsKey(preferedSection.Start))
                    {
                        bookmark.SoundSection = takenSoundSections[preferedSection.Start];
                    }
                    else
                    {
                        bookmark.SoundSection = preferedSection;
                    }
                }
                else
                {
                    // Recorded by Start so later bookmarks with the same preferred Start can share
                    // this object; Dictionary.Add throws if that Start is already present.
                    takenSoundSections.Add(preferedSection.Start, preferedSection);
                    SoundSection previousOfSubstractable = substractableSection.PreviousSection;
                    // The remaining pieces are relinked so that the section before the old gap and
                    // the preferred section each point, through NextMissingSection, at the piece
                    // right after them, or at null when no piece follows.
                    List<SoundSection> subtractions = substractableSection - preferedSection;
                    // With two pieces, the first is treated as the part before the preferred
                    // section and inherits the old gap's predecessor, while the second follows the
                    // preferred section.
                    if (subtractions.Count == 2)
                    {
                        preferedSection.NextMissingSection = subtractions[1];
                        subtractions[1].PreviousSection = preferedSection;
                        subtractions[0].PreviousSection = previousOfSubstractable;
                        if (previousOfSubstractable != null)
                        {
                            previousOfSubstractable.NextMissingSection = subtractions[0];
                        }
                    }
                    else if (subtractions.Count == 1)
                    {
                        // With one piece that starts where the preferred section ends, the piece
                        // is the tail: it follows the preferred section and the predecessor loses
                        // its gap. Otherwise the piece is the head: it keeps the predecessor link
                        // and the preferred section has no following gap. A section ending at 3000
                        // with a piece starting at 3000 takes the first branch.
                        if (preferedSection.End == subtractions[0].Start)
                        {
                            preferedSection.NextMissingSection = subtractions[0];
                            subtractions[0].PreviousSection = preferedSection;
                            if (previousOfSubstractable != null)
                            {
                                previousOfSubstractable.NextMissingSection = null;
                            }
                        }
                        else
                        {
                            preferedSection.NextMissingSection = null;
                            subtractions[0].PreviousSection = previousOfSubstractable;
                            subtractions[0].NextMissingSection = null;
                            if (previousOfSubstractable != null)
                            {
                                previousOfSubstractable.NextMissingSection = subtractions[0];
                            }
                        }
                    }
                    else if (subtractions.Count == 0)
                    {
                        // No piece is left because the preferred section covered the whole gap, so
                        // neither it nor the gap's predecessor has a following gap.
                        preferedSection.NextMissingSection = null;
                        if (previousOfSubstractable != null)
                        {
                            previousOfSubstractable.NextMissingSection = null;
                        }
                    }
                    bookmark.SoundSection = preferedSection;
                    // The pieces are appended at the end of the list rather than in the old gap's
                    // place, which changes the order in which GetSubstractableSoundSection tries
                    // gaps.
                    missingSections.Remove(substractableSection);
                    missingSections.AddRange(subtractions);
                }
            }

            return missingSections;
        }

        /// <summary>
        /// A linear scan that returns the first section whose CanSubstract accepts toSubstract, or
        /// null when none does, which sends ProcessSoundSections down its reuse branch.
        /// </summary>
        internal SoundSection GetSubstractableSoundSection(List<SoundSection> soundSections, SoundSection toSubstract)
        {
            Trace.LogEnter("TextManager", "GetSubstractableSoundSection");
            SoundSection subtractable = null;
            foreach (SoundSection section in soundSections)
            {
                if (section.CanSubstract(toSubstract))
                {
                    subtractable = section;
                    break;
                }
            }
            return subtractable;
        }

        /// <summary>
        /// Like GetBookmarksNumber, this reaches the control directly without CheckInitialize.
        /// </summary>
        internal void DeleteBookmark(string bookmarkName)
        {
            Trace.LogEnter("TextManager", "DeleteBookmark", "{0}", bookmarkName);
            _correctionControl.DeleteBookmark(bookmarkName);
        }

        internal int GetBookmarksNumber()
        {
            Trace.LogEnter("TextManager", "GetBookmarksNumber");
            return _correctionControl.BookmarkCount;
        }

        /// <summary>
        /// A binary search for the last bookmark at or before originalCursorPos, which narrows the
        /// range by moving the caret to the middle bookmark and reading its absolute position; the
        /// caret is left on the last bookmark probed. With bookmarks at index*20, a cursor at 70
        /// and the range 0..8, it probes 4 (80), then 2 (40), then 3 (60), and returns 3.
        /// </summary>
        private int GetRealActualBookmark(int originalCursorPos, int firstID, int lastID)
        {
            Trace.LogEnter("TextManager", "GetRealActualBookmark", "{0}, {1}, {2}", originalCursorPos, firstID, lastID);
            // A lastID of 1 returns index 0 whatever firstID is.
            if (lastID == 1)
            {
                return 0;
            }

            if (lastID - firstID == 1)
            {
                return firstID;
            }
            int centerID = (firstID + lastID) / 2;
            _correctionControl.SetCursorToBookmarkEx(centerID, false);
            if (_correctionControl.GetAbsoluteCursorPosition() > originalCursorPos)
            {
                return GetRealActualBookmark(originalCursorPos, firstID, centerID);
            }
            return GetRealActualBookmark(originalCursorPos, centerID, lastID);
        }

        internal void DeselectText(bool rePaint)
        {
            Trace.LogEnter("TextManager", "DeselectText", "{0}", rePaint);
            // Before Initialize or after DeInitialize this does nothing instead of throwing;
            // DeselectTextEx behaves the same way.
            if (_correctionControl != null)
            {
                _correctionControl.DeselectText(rePaint);
            }
        }

        internal void DeselectTextEx(bool rewind)
        {
            Trace.LogEnter("TextManager", "DeselectTextEx", "{0}", rewind);
            if (_correctionControl != null)
            {
                _correctionControl.DeselectTextEx(rewind);
            }
        }

        /// <summary>
        /// Moves the caret to the current element, then selects text. With nextIsMiss, only the
        /// current element's own text on its line is selected. With miss, the current element is a
        /// gap, and the range up to the next element is trimmed by one column at each end when
        /// there is room. Otherwise the selection runs from the current position to the next
        /// element's position.
        /// </summary>
        internal virtual void Highlight(PhraseElement currentElement, PhraseElement nextElement, bool rewind, bool nextIsMiss,
                                        bool miss)
        {
            Trace.LogEnter("TextManager", "Highlight", "{0}, {1}, {2}", rewind, nextIsMiss, miss);
            SetCursorPosition(currentElement);
            RTFPosition currentPosition = currentElement.CursorPosition;
            RTFPosition nextPosition = currentPosition;
            if (!nextIsMiss)
            {
                nextPosition = GetCursorPos(0, 0);
                nextPosition = nextElement.CursorPosition;
                // For empty gap text at 2,10 and a next element at 2,15, 10 < 15 gives the
                // selection 2,11 to 2,14; when the next column is 10 or less, nothing is trimmed.
                // Only columns are compared, even when the lines differ.
                if (miss)
                {
                    // It happens when there are continuous missing sections between bookmarks.
                    int endCol = currentPosition.Col + currentElement.PhraseElementText.Length
                                 + (currentPosition.Col + currentElement.PhraseElementText.Length >= nextPosition.Col 
                                    ? 0 
                                    : 1);
                    // A next column of 0 is never reduced, so the end column cannot become
                    // negative.
                    int nextPositionCol = currentPosition.Col + currentElement.PhraseElementText.Length >= nextPosition.Col
                                 || nextPosition.Col == 0
                                    ? nextPosition.Col
                                    : nextPosition.Col - 1;
                    SelectWord(currentPosition.Line, endCol, nextPosition.Line, nextPositionCol, true);
                }
                else
                {
                    SelectWord(currentElement.CursorPosition.Line, currentElement.CursorPosition.Col, nextElement.CursorPosition.Line, nextElement.CursorPosition.Col, true);
                }
            }
            else
            {
                // Selects from the current position to its column plus its text length on the same
                // line; for "world" at 4,6 that is 4,6 to 4,11.
                SelectWord(currentPosition.Line, currentPosition.Col, currentPosition.Line, currentPosition.Col + currentElement.PhraseElementText.Length, true);
            }
        }

        /// <summary>
        /// Selects from the element's start to its EstimatedEnd, which BuildPhraseElements fills
        /// only for the final element of each list, so the element passed here must have
        /// EstimatedEnd set.
        /// </summary>
        internal virtual void Highlight(PhraseElement currentElement)
        {
            Trace.LogEnter("TextManager", "Highlight");
            SelectWord(currentElement.CursorPosition.Line, currentElement.CursorPosition.Col, currentElement.EstimatedEnd.Line, currentElement.EstimatedEnd.Col, true);
        }

        internal virtual void SetCursorPosition(PhraseElement currentElement)
        {
            Trace.LogEnter("TextManager", "SetCursorPosition");
            // The position is recorded before the caret moves, so LastSetCursorPosition holds the
            // last element placed through this method.
            LastSetCursorPosition = currentElement.CursorPosition;
            _correctionControl.SetCursor(currentElement.CursorPosition.Line, currentElement.CursorPosition.Col, true);
        }

        internal virtual void SetCursorPositionToBookmark(string bookmarkName)
        {
            Trace.LogEnter("TextManager", "SetCursorPositionToBookmark", "{0}", bookmarkName);
            _correctionControl.SetCursorToBookmarkEx(bookmarkName, 0, true);
        }

        private void SetCursor(int line, int col, bool rePaint)
        {
            Trace.LogEnter("TextManager", "SetCursor", "{0}, {1}, {2}", line, col, rePaint);
            _correctionControl.SetCursor(line, col, rePaint);
        }

        /// <summary>
        /// Selects the word.
        /// </summary>
        /// <param name="lineStart">The actual line.</param>
        /// <param name="colStart">The col start.</param>
        /// <param name="lineEnd">The lineend.</param>
        /// <param name="colEnd">The colend.</param>
        private void SelectWord(int lineStart, int colStart, int lineEnd, int colEnd, bool rePaint)
        {
            Trace.LogEnter("TextManager", "SelectWord", "{0}, {1}, {2}, {3}, {4}", lineStart, colStart, lineEnd, colEnd, rePaint);
            _correctionControl.SelectText(lineStart, colStart, lineEnd, colEnd, rePaint);
        }

        /// <summary>
        /// Gets the cursor pos.
        /// </summary>
        /// <param name="line">The actual line.</param>
        /// <param name="col">The absolute position of cursor.</param>
        /// <returns>Cursor position</returns>
        private RTFPosition GetCursorPos(int line, int col)
        {
            Trace.LogEnter("TextManager", "GetCursorPos", "{0}, {1}", line, col);
            // line is overwritten through the out argument and col is passed by reference, so of
            // the values given in, only col reaches the control.
            _correctionControl.GetCursorPosition(out line, ref col);
            return new RTFPosition { Col = col, Line = line };
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// The setter replaces the list object, so references taken earlier keep the old list;
        /// BuildPhraseElements also replaces it with a new list.
        /// </summary>
        public virtual List<PhraseElement> RecognizedWordList
        {
            get
            {
                return _recognizedWordList;
            }

            set
            {
                _recognizedWordList = value;
            }
        }

        public virtual List<PhraseElement> RewindRecognizedWordList
        {
            get
            {
                return _rewindRecognizedWordList;
            }

            set
            {
                _rewindRecognizedWordList = value;
            }
        }

        public bool IsDocumentModified
        {
            get
            {
                // Throws NotInitializedException when no control is set.
                CheckInitialize();
                return _correctionControl.IsDocumentModified();
            }
        }

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>The instance.</value>
        public static TextManager I
        {
            get
            {
                if(!ObjectFactory.ContainsInstance<TextManager>())
                {
                    ObjectFactory.RegisterInstance(typeof (TextManager), new TextManager());
                }
                return ObjectFactory.GetInstance<TextManager>();
            }
        }

        /// <summary>
        /// Gets the cursor position.
        /// </summary>
        /// <value>The cursor position.</value>
        public virtual int CursorPos
        {
            get
            {
                // Reads the control's caret position directly, so it needs Initialize to have run.
                return _correctionControl.GetCaretPosition();
            }
        }

        //Convert (x) Line and (y) Column values to
        //Absolute position
        public virtual int ConvertRowColToAbs(int x, int y)
        {
            Trace.LogEnter("TextManager", "ConvertRowColToAbs", "{0}, {1}", x, y);
            return _correctionControl.ConvertRowColToAbs(x, y);
        }
        #endregion

        /// <summary>
        /// Exposes the list object itself; CreatePlaylist empties it in place on every call, so
        /// references held elsewhere see it emptied.
        /// </summary>
        public List<PhraseElement> AllRecognizedWordList { get { return _allRecognizedWordList; } }
    }

    /// <summary>
    /// Position and the bookmark name of the end of the correction.
    /// </summary>
    internal struct PhrasePosition
    {
        #region Fields
        /// <summary>
        /// Pairs a bookmark name with an absolute text position.
        /// </summary>
        private string m_firstBookmark;
        private int m_phraseEndAbsolutePosition;
        #endregion

        #region Constructor
        /// <summary>
        /// Because this is a struct with settable properties, changing FirstBookmark or
        /// PhraseEndAbsolutePosition on a copy leaves the original unchanged.
        /// </summary>
        public PhrasePosition(string firstBookmark, int phraseEndAbsolutePosition)
        {
            Trace.LogEnter("TextManager", "PhrasePosition", "{0}, {1}", firstBookmark, phraseEndAbsolutePosition);
            m_firstBookmark = firstBookmark;
            m_phraseEndAbsolutePosition = phraseEndAbsolutePosition;
        }
        #endregion

        #region Public Properties
        public string FirstBookmark
        {
            get
            {
                return m_firstBookmark;
            }
            set
            {
                m_firstBookmark = value;
            }
        }

        public int PhraseEndAbsolutePosition
        {
            get
            {
                return m_phraseEndAbsolutePosition;
            }
            set
            {
                m_phraseEndAbsolutePosition = value;
            }
        }
        #endregion

        #region Overrides
        /// <summary>
        /// For a bookmark named B1 ending at 42, this yields "Start:B1 End:42".
        /// </summary>
        public override string ToString()
        {
            return "Start:" + FirstBookmark + " End:" + m_phraseEndAbsolutePosition;
        }
        #endregion
    }
}
