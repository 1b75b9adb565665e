/*
 * Lists the application types that serve each role. ActivationController filters installed
 * applications with it, and NoSuitableApplicationFoundControlFactory builds its download list from
 * it in the order given here.
 */
using System.Collections.Generic;
using SELive.ActivationStarter.Enums;

namespace SELive.ActivationStarter.Constants
{
    public class RoleSpecificAppTypes
    {
        public static readonly Dictionary<SERole, SEAppType[]> RoleSpecificAppTypeList;

        static RoleSpecificAppTypes()
        {
            RoleSpecificAppTypeList = new Dictionary<SERole, SEAppType[]>();
            RoleSpecificAppTypeList.Add(SERole.Dictation, new[] { SEAppType.Dictate, SEAppType.ProDictate });
            RoleSpecificAppTypeList.Add(SERole.Transcription, new[] { SEAppType.Transcribe, SEAppType.ProTranscribe });
        }
    }

}
