/*
 * Checks the restriction flags DictContWrapper.getRestrictions returns for three combinations of a
 * flag, a dictation state and two user names.
 */
using Xunit;
using Zentevik.GALNENIA.SpeechExec.DictController;
using Zentevik.GALNENIA.SpeechExec.Shared;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;

namespace SpeechExec.Tests.P013
{
    /// <summary>The restrictions the dictation list shows for each dictation (DSFILELIST's restriction column).</summary>
    public class DictationRightsTests
    {
        [Fact]
        public void Restrictions_FromLockState_AndTheRolesUser()
        {
            // With the first argument true, All is expected even though the names match and the
            // dictation is suspended.
            Assert.Equal(enRestriction.All,
                DictContWrapper.getRestrictions(true, enDictationState.DictationSuspended, "me", "me"));
            // Different names on a Done dictation give NoSoundEdit and NoDelete, combined as
            // flags.
            Assert.Equal(enRestriction.NoSoundEdit | enRestriction.NoDelete,
                DictContWrapper.getRestrictions(false, enDictationState.Done, "me", "Someone"));
            // The names differ only in case, and None is expected, so the name match ignores case.
            Assert.Equal(enRestriction.None,
                DictContWrapper.getRestrictions(false, enDictationState.DictationSuspended, "ME", "me"));
        }
    }
}
