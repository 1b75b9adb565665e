/*
 * Builds list-item controls for application types, each showing an icon for its type converted to
 * a bitmap. Create checks that the type is supported, then looks up its icon in a static map that
 * the static constructor fills once. CreateWithLinkHandler adds a click callback to the same
 * control. The map holds entries for Dictate, Transcribe, ProDictate and ProTranscribe.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using SELive.ActivationStarter.Controls;
using SELive.ActivationStarter.Enums;
using SELive.ActivationStarter.Resources;
using SELive.ActivationStarter.Utility;

namespace SELive.ActivationStarter.Controls.Factories
{
    public class ActivationApplicationItemFactory
    {
        /// <summary>
        /// Shared by all instances; it is filled once in the static constructor and only read
        /// afterwards.
        /// </summary>
        private static readonly Dictionary<SEAppType, Icon> m_AppTypeSpecificIcons = new Dictionary<SEAppType, Icon>();

        static ActivationApplicationItemFactory()
        {
            m_AppTypeSpecificIcons.Add(SEAppType.Dictate, ApplicationIcons.PH_SE70_STANDARD_DCT_64x64);
            m_AppTypeSpecificIcons.Add(SEAppType.Transcribe, ApplicationIcons.PH_SE70_STANDARD_TSC_64x64);
            m_AppTypeSpecificIcons.Add(SEAppType.ProDictate, ApplicationIcons.PH_SE70_PRO_DCT_64x64);
            m_AppTypeSpecificIcons.Add(SEAppType.ProTranscribe, ApplicationIcons.PH_SE70_PRO_TSC_64x64);
        }

        public ActivationApplicationItemControlBase Create(SEAppType appType)
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("ActivationApplicationItemFactory", "Create");

            // The type is checked before the icon lookup, so an unsupported type fails in the
            // validator rather than in the dictionary.
            SEAppTypeSupportedValidator.I.ValidateSupportedAppTypeWithException(appType);

            return new ActivationApplicationItemControlBase(appType)
            {
                ApplicationImage = GetAppTypeSpecificIcon(appType).ToBitmap()
            };
        }

        public ActivationApplicationItemControlBase CreateWithLinkHandler(SEAppType appType, Action<ActivationApplicationItemLinkClickedEventArgs> linkClickAction)
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("ActivationApplicationItemFactory", "CreateWithLinkHandler");

            var result = Create(appType);
            // The handler is set after construction, so Create and CreateWithLinkHandler produce
            // the same control apart from this callback.
            result.LinkClickAction = linkClickAction;
            return result;
        }

        public virtual Icon GetAppTypeSpecificIcon(SEAppType appType)
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("ActivationApplicationItemFactory", "GetAppTypeSpecificIcon");

            // The indexer throws KeyNotFoundException for a type without an icon.
            return m_AppTypeSpecificIcons[appType];
        }

    }
}
