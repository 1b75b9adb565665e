/*
 * Builds the page shown when no suitable application is installed for a role. For each application
 * type of the role it creates a list item whose link text is the download message with the
 * localized application name, and whose clicks go to the page's OnListItemClick. All the items are
 * then given to the page at once.
 */
using System;
using System.Collections.Generic;
using SELive.ActivationStarter.Controls.Pages;
using SELive.ActivationStarter.Enums;
using SELive.ActivationStarter.Resources;
using SELive.ActivationStarter.Utility;
using Core = Zentevik.GALNENIA.SpeechExec.Core;

namespace SELive.ActivationStarter.Controls.Factories
{
    public class NoSuitableApplicationFoundControlFactory
    {
        public virtual NoSuitableApplicationFoundPage Create(SERole appRole)
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("NoSuitableApplicationFoundControlFactory", "Create");

            var noSuitableApplicationFoundPage = new NoSuitableApplicationFoundPage();

            var appListItems = new List<ActivationApplicationItemControlBase>();

            // For Transcription this gives two items, Transcribe and then ProTranscribe. A role
            // without an entry throws from the dictionary indexer.
            foreach (var appType in Constants.RoleSpecificAppTypes.RoleSpecificAppTypeList[appRole])
            {
                appListItems.Add(CreateAppListItem(appType, noSuitableApplicationFoundPage.OnListItemClick));
            }
            
            noSuitableApplicationFoundPage.SetApplicationItems(appListItems);

            return noSuitableApplicationFoundPage;
        }

        internal ActivationApplicationItemControlBase CreateAppListItem(SEAppType appType, Action<ActivationApplicationItemLinkClickedEventArgs> linkClickAction)
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("NoSuitableApplicationFoundControlFactory", "CreateAppListItem");

            SEAppTypeSupportedValidator.I.ValidateSupportedAppTypeWithException(appType);

            var appListItem = Core.ObjectFactory.GetInstance<ActivationApplicationItemFactory>().CreateWithLinkHandler(appType, linkClickAction);
            // The resource name is "SEApp_" followed by the enum name, for example
            // "SEApp_ProDictate". If that resource is missing, GetString returns null, and
            // string.Format renders it as empty text.
            appListItem.LinkText = string.Format(ActivationStarterStrings.DownloadApplication, ApplicationNameStrings.ResourceManager.GetString("SEApp_" + appType.ToString()));
            return appListItem;
        }
    }
}
