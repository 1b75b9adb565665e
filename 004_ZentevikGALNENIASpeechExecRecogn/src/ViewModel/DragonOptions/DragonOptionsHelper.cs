/*
 * Converts Dragon option values between stored milliseconds and the units used on the pages: the
 * command pause in seconds and the archive limit as a minute value.
 */
namespace Zentevik.GALNENIA.SpeechExec.Recognition.UI.ViewModel.DragonOptions
{
    public class DragonOptionsHelper
    {
        public static double GetRequiredCommandPauseInSeconds(int requiredCommandPauseInMilliseconds)
        {
            Trace.LogEnter("DragonOptionsHelper", "GetRequiredCommandPauseInSeconds");

            // Floating-point division keeps the fraction, so 250 gives 0.25.
            return requiredCommandPauseInMilliseconds / 1000.0;
        }

        public static int GetRequiredCommandPauseInMilliseconds(double requiredCommandPauseInSeconds)
        {
            Trace.LogEnter("DragonOptionsHelper", "GetRequiredCommandPauseInMilliseconds");

            // The cast truncates toward zero, so 0.2509 s gives 250.
            return (int) (requiredCommandPauseInSeconds * 1000);
        }

        public static int GetArchiveSizeLimitInMinutes(int archiveSizeLimitInMilliseconds)
        {
            Trace.LogEnter("DragonOptionsHelper", "GetArchiveSizeLimitInMinutes");

            // Integer division drops the remainder before the multiplication by 3: 3,600,000 gives
            // 180, but 3,599,999 gives 177.
            return (archiveSizeLimitInMilliseconds / 60000) * 3;
        }

        public static int GetArchiveSizeLimitInMilliseconds(int archiveSizeLimitInMinutes)
        {
            Trace.LogEnter("DragonOptionsHelper", "GetArchiveSizeLimitInMilliseconds");

            // This is the inverse of the conversion above for multiples of 3, so 180 gives
            // 3,600,000. The product exceeds the Int32 range for inputs above 35,791.
            return archiveSizeLimitInMinutes * 60000 / 3;
        }
    }
}
