/*
 * Decides which application types the starter handles, through one shared instance, I. Callers
 * either ask IsAppTypeSupported or call ValidateSupportedAppTypeWithException, which reuses the
 * same check and throws SEAppTypeNotSupportedException for any other type.
 */
using Zentevik.GALNENIA.SpeechExec;
using SELive.ActivationStarter.Enums;
using SELive.ActivationStarter.Exceptions;

namespace SELive.ActivationStarter.Utility
{
    internal sealed class SEAppTypeSupportedValidator
    {
        public bool IsAppTypeSupported(SEAppType appType)
        {
            Trace.LogEnter("SEAppTypeSupportedValidator", "IsAppTypeSupported");

            // Only these four pass: ProDictate gives true, while any other value, including an
            // undefined numeric enum value, gives false.
            return appType == SEAppType.Dictate ||
                   appType == SEAppType.Transcribe ||
                   appType == SEAppType.ProDictate ||
                   appType == SEAppType.ProTranscribe;
        }

        public void ValidateSupportedAppTypeWithException(SEAppType appType)
        {
            Trace.LogEnter("SEAppTypeSupportedValidator", "ValidateSupportedAppTypeWithException");

            if (!IsAppTypeSupported(appType))
            {
                throw new SEAppTypeNotSupportedException(appType);
            }
        }

        /// <summary>
        /// Created when the type is first used; the class has no other fields, so every caller gets
        /// the same behavior.
        /// </summary>
        private static SEAppTypeSupportedValidator m_I = new SEAppTypeSupportedValidator();
        internal static SEAppTypeSupportedValidator I
        {
            get { return m_I; }
        }
    }
}
