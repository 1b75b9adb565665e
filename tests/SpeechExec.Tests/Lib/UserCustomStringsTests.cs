/*
 * Checks that adding a custom string to the shared controller raises its change event, and that
 * the string survives a Base64 round trip.
 */
using Xunit;
using Zentevik.GALNENIA.SpeechExec.Common.EventHandling;
using Zentevik.GALNENIA.SpeechExec.Common.UserSettings;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;

namespace SpeechExec.Tests.Lib
{
    [Collection("Lib user folders")] // the Worklist's user settings, while initialized, save on each change
    public class UserCustomStringsTests
    {
        [Fact]
        public void AddedStringIsAnnouncedAndSurvivesTheSettingsRoundTrip()
        {
            var controller = UserCustomStringsController.I;
            // The controller is one shared instance, so it is reset to an empty list before the
            // test subscribes.
            controller.FromBase64(Base64Helper.ToBase64WithXmlSerializer(new string[0]));
            int changes = 0;
            VoidDelegate onChanged = () => changes++;
            controller.UserCustomStringPropertiesChanged += onChanged;
            try
            {
                controller.CustomStringProperties.Add("Worktype", "Letter=urgent");
                string stored = controller.ToBase64();
                controller.FromBase64(stored);

                // Exactly one change is counted over the add, the save and the reload together.
                Assert.Equal(1, changes);
                Assert.Equal(new[] { "Letter=urgent" }, controller.GetCustomStringsByPropertyID("Worktype"));
                // A property with no strings yields an empty result, not null.
                Assert.Empty(controller.GetCustomStringsByPropertyID("Department"));
            }
            finally
            {
                // Unsubscribing keeps the handler from outliving the test on the shared
                // controller.
                controller.UserCustomStringPropertiesChanged -= onChanged;
            }
        }
    }
}
