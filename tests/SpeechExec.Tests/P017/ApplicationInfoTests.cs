/*
 * Checks that ApplicationInfo.I derives WorklistRole from the Role given to Initialize.
 */
using SpExec.Common.Environment;
using Zentevik.GALNENIA.SpeechExec.Shared;
using Xunit;

namespace SpeechExec.Tests.P017
{
    public class ApplicationInfoTests
    {
        [Fact]
        public void TheRoleGivesTheWorklistRole()
        {
            ApplicationInfo.I.Initialize(Role.Transcriptionist, AppId.Transcribe, ApplicationLevel.Pro, false);
            Assert.Equal(enWorklistUserRoleEnum.Transcriptioninst, ApplicationInfo.I.WorklistRole);
            // A second Initialize on the same shared instance replaces the role that the first
            // call set.
            ApplicationInfo.I.Initialize(Role.Author, AppId.Dictate, ApplicationLevel.Standard, true);
            Assert.Equal(enWorklistUserRoleEnum.Author, ApplicationInfo.I.WorklistRole);
        }
    }
}
