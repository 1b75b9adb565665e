/*
 * Builds the window title from the mode, the title style, the file name and the read-only state.
 * It also builds an optional suffix that shows the audio position as a percentage, a formatted
 * time or a remaining time.
 */
using System;
using Zentevik.GALNENIA.SpeechExec;
using Zentevik.GALNENIA.SpeechExec.Core;
using SpExec.Common.Utility;
using SpExec.Recorder.Resources.Properties;
using SpExec.Recorder.Types.UI;

namespace SpExec.Recorder.UI.Wpf.Mvvm.Layout
{
    public class LayoutAssistant
    {
        #region Public methods

        /// <summary>
        /// For a recorder with the FileName style, a file name and read-only set, the result is
        /// TextSpeechExec, a space, TextRecorder, " - " and the name, then TextReadOnly in
        /// parentheses. With an empty file name or custom text, the title is only the product and
        /// mode words.
        /// </summary>
        public virtual string GetTitleString(bool isRecorder, TitleBarTextStyle titleBarTextStyle, string customTitleBarText, string fileName, bool isReadOnly)
        {
            Tracer.LogEnter("{0}, {1}, {2}, {3}", isRecorder, customTitleBarText, fileName, isReadOnly);
            
            string title = Strings.TextSpeechExec + " ";

            title += isRecorder ? Strings.TextRecorder : Strings.TextPlayer;
            
            if (titleBarTextStyle == TitleBarTextStyle.FileName && !String.IsNullOrEmpty(fileName))
            {
                title += " - " + fileName;
                // The read-only marker is added only in recorder mode, and only when the file name
                // is shown.
                if(isRecorder & isReadOnly)
                {
                    title += " (" + Resources.Properties.Strings.TextReadOnly + ")";
                }
            }
            else if (titleBarTextStyle == TitleBarTextStyle.CustomText && !String.IsNullOrEmpty(customTitleBarText))
            {
                // The custom text is ignored when the style is FileName, even if both values are
                // filled.
                title += " - " + customTitleBarText;
            }

            return title;
        }


        public virtual string GetAdditionalTitleString(TitleBarAdditionalInfoType infoType, int audioPosition, int audioLength)
        {
            Tracer.LogEnter("{0}, {1}, {2}", infoType, audioPosition, audioLength);
         
            switch (infoType)
            {
                case TitleBarAdditionalInfoType.None:
                    {
                        return String.Empty;
                    }
                case TitleBarAdditionalInfoType.ProgressPercent:
                    {
                        // For position 30 and length 120 the ratio is 0.25, which formats as
                        // "25%", rounded to a whole percent. A length of 0, or a position at or
                        // past the end, yields "100%" without dividing.
                        return audioPosition < audioLength && audioLength != 0 ? String.Format("{0:0%}", (double)audioPosition / (double)audioLength) : "100%";
                    }
                case TitleBarAdditionalInfoType.CurrentPosition:
                    {
                        return ObjectFactory.GetInstance<Formatter>(true).FormatSoundLength(audioPosition);
                    }
                case TitleBarAdditionalInfoType.RemainingLength:
                    {
                        // The leading minus marks the value as time left, not time played.
                        return "-" + ObjectFactory.GetInstance<Formatter>(true).FormatRemainingSoundLength(audioLength, audioPosition);
                    }
                default:
                    {
                        return String.Empty;
                    }
            }
        }

        #endregion
    }

}
