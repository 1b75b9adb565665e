using System;
using System.Collections.Generic;

using Zentevik.GALNENIA.SpeechExec.Recognition.UI.Correction.UI.Controls;

namespace Zentevik.GALNENIA.SpeechExec.Recognition.UI.Correction.Managers
{
    public class SoundSection
    {
        public SoundSection(int start, int end)
        {
            if (start < end)
            {
                Start = start;
                End = end;
            }
            else
            {
                Start = end;
                End = start;
            }
        }

        public int Start { get; private set; }

        public int End { get; private set; }

        /// <summary>
        /// Section that is to the right of this. A combination of positions and pausedInGrammarPositions collections. 
        /// The idea is the following: at a given moment the section manager holds a position section pointer. This points to an
        /// element of the positions or pausedInGrammarPositions collection. The moment the pointer leaves the current element 
        /// then it must check if a missing section needs to be added to the RecognizedData list. All this related manager code
        /// is split off in this class so the manager itself doesn't have to worry about this complexity
        /// </summary>
        public SoundSection NextMissingSection { get; set; }

        /// <summary>
        /// Section that is to the left of this. A combination of positions and pausedInGrammarPositions collections
        /// </summary>
        public SoundSection PreviousSection { get; set; }

        /// <summary>
        /// Checks whether the given sound section overlaps this one so that it can be substracted
        /// </summary>
        /// <param name="soundSection">Sound section that we want to substract</param>
        /// <returns>True if the given sound section can be substracted</returns>
        internal bool CanSubstract(SoundSection soundSection)
        {
            return IsInnerPoint(soundSection.Start) || IsInnerPoint(soundSection.End) || (this.Contains(soundSection.Start) && this.Contains(soundSection.End));
        }

        public override string ToString()
        {
            return String.Format("Start: {0}, End: {1}", this.Start, this.End);
        }

        private bool Contains(int position)
        {
            return position >= this.Start && position <= this.End;
        }

        private bool IsInnerPoint(int position)
        {
            return position > this.Start && position < this.End;
        }

        public static List<SoundSection> operator - (SoundSection a, SoundSection b)
        {
            if (a.Start == b.Start && a.End == b.End)
            {
                return new List<SoundSection>();
            }
            if (b.Start <= a.Start && a.Contains(b.End))
            {
                return new List<SoundSection>
                {
                    new SoundSection(b.End, a.End)
                };
            }
            else if (a.Contains(b.Start) && a.End <= b.End)
            {
                return new List<SoundSection>
                {
                    new SoundSection(a.Start, b.Start)
                };
            }
            else if (a.Contains(b.Start) && a.Contains(b.End))
            {
                return new List<SoundSection>
                {
                    new SoundSection(a.Start, b.Start),
                    new SoundSection(b.End, a.End)
                };
            }
            else if (a.Start >= b.End || a.End <= b.Start)
            {
                return new List<SoundSection>
                {
                    new SoundSection(a.Start, a.End)
                };
            }
            else
            {
                return new List<SoundSection>();
            }
        }
    }
}
