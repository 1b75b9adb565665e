/*
 * Checks how CommandLineParameters reads the Worklist's switches: hidden and forced-hidden start,
 * the startup delay, activation from a subscription together with user info, and a registry-keys
 * path that contains a space.
 */
using Xunit;
using Zentevik.GALNENIA.SpeechExec.Worklist;

namespace SpeechExec.Tests.P013
{
    /// <summary>The Worklist's command line, as its start joins the arguments and parses them.</summary>
    public class CommandLineParametersTests
    {
        private static CommandLineParameters Parse(params string[] args)
        {
            var info = new CommandLineParameters();
            // The joined arguments are padded with a space at each end, so even the first and last
            // switch are surrounded by spaces.
            info.ParseCommandLineString(" " + string.Join(" ", args) + " ");
            return info;
        }

        [Fact]
        public void HiddenStart_DelayCappedAtAMinute_AndSpeechLiveActivation()
        {
            CommandLineParameters info = Parse("/h", "/w90", "/subscription:42", "/extra1:abc");

            Assert.True(info.Hidden);
            Assert.False(info.ForcedHiddenMode);
            Assert.True(info.WaitAtStartup);
            // /w90 asks for 90 seconds and is held to 60.
            Assert.Equal(60, info.WaitAtStartupSeconds);
            Assert.True(info.ActivateSELive);
            Assert.Equal(42, info.SELiveSubscriptionId);
            Assert.Equal("abc", info.SELiveUserInfo);
        }

        [Fact]
        public void SubscriptionWithoutUserInfo_DoesNotActivate_AndForcedHiddenIsNotPlainHidden()
        {
            CommandLineParameters info = Parse("/forcedhidden", "/subscription:42", "/wx");

            Assert.True(info.ForcedHiddenMode);
            Assert.False(info.Hidden);
            // Subscription 42 without /extra1 doesn't activate, and /wx, which has no number, sets
            // no wait.
            Assert.False(info.ActivateSELive);
            Assert.False(info.WaitAtStartup);
        }

        [Fact]
        public void RegistryKeysFileInAFolderWithASpace_IsTakenWhole()
        {
            CommandLineParameters info = Parse("/update_regkeys=C:\\Reg Keys\\keys.xml", "/h");

            // The path runs past its space up to the next switch, and /h is still read.
            Assert.Equal("C:\\Reg Keys\\keys.xml", info.UpdateRegKeysXMLPath);
            Assert.True(info.Hidden);
        }
    }
}
