/*
 * Renders a sound length given in milliseconds as a clock-style string, clamping negative input to
 * zero, and derives the remaining time from a length and a playback position.
 */
using Zentevik.GALNENIA.SpeechExec;


namespace SpExec.Common.Utility
{
    public class Formatter
    {
        public virtual string FormatSoundLength(int soundLength)
        {
            Trace.LogEnter("Formatter", "FormatSoundLength", "{0}", new object[] { soundLength });
            if (0 > soundLength)
            {
                soundLength = 0;
            }

            System.TimeSpan timeSpan = new System.TimeSpan(0, 0, 0, 0, soundLength);
            // The ticks become a date on 1 January of year 1, so a length under a day prints as
            // time of day, e.g. 3723000 ms gives 01:02:03.
            System.DateTime myDate = new System.DateTime(timeSpan.Ticks);

            // Day of month starts at 1, so a shift back is needed: 90061000 ms lands on 2 January,
            // is moved to 1 January and prints 1.01:01:01.
            if (0 < timeSpan.Days)
            {
                //Only affects formatting of durations that are longer than 24 hours.
                myDate = myDate.AddDays(-1);
                return myDate.ToString("d.HH:mm:ss");
            }

            return (myDate.ToString("HH:mm:ss"));
        }

        public virtual string FormatRemainingSoundLength(int soundLength, int position)
        {
            Trace.LogEnter("Formatter", "FormatRemainingSoundLength", "{0}, {1}", new object[] { soundLength, position });

            // A position past the end gives a negative value, which FormatSoundLength turns into
            // 00:00:00.
            int remainingSoundLength = soundLength - position;

            return (FormatSoundLength(remainingSoundLength));

        }
    }

}
