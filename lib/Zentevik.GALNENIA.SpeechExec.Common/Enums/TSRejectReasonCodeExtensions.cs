namespace Zentevik.GALNENIA.SpeechExec.Common.Enums
{
    public static class TSRejectReasonCodeExtensions
    {
        /// <summary>The code's number in parentheses, put after the reason's text: " (2)".</summary>
        public static string ToStringInParentheses(this TSRejectReasonCode code)
        {
            return " (" + (int)code + ")";
        }
    }
}
