/*
 * Posts a user's registration details and product key as a URL-encoded form to an address read
 * from a downloaded SalesForce schema. StartDownload begins fetching that schema and keeps the
 * download task. TrySending later starts a background task that waits for the download, checks the
 * parsed definitions, builds the fields through CollectSalesForceFields and posts them. The caller
 * does not wait for that task, and most failures end it early with a log message.
 */
using Zentevik.GALNENIA.SpeechExec.Common.Resources;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Core.Extensions;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Constants;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Model;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Versioning;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Licensing;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using SpExec.Property.UI.UserProperty;
using SpExec.Property.Interface;
using SpExec.WebDrive.Client.SalesForce;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.SalesForce
{
    public class SalesForceCommunication
    {
        private const int MaxDownloadWaitTimes = 5;

        /// <summary>
        /// Set by StartDownload and awaited by every later send, so StartDownload must run before
        /// TrySending.
        /// </summary>
        Task _downloaderTask;

        UserDemographicsHelper _userDemographicsHelper;
        SalesForceXmlDownloader _salesForceXmlDownloader;

        public SalesForceCommunication()
        {
            Trace.LogEnter("SalesForceCommunication", "SalesForceCommunication");
            
            _userDemographicsHelper = new UserDemographicsHelper();
            _salesForceXmlDownloader = new SalesForceXmlDownloader();
        }
        /// <summary>
        /// Takes its collaborators from the caller instead of creating them, so other
        /// implementations can be supplied.
        /// </summary>
        public SalesForceCommunication(UserDemographicsHelper userDemographicsHelper, SalesForceXmlDownloader salesForceXmlDownloader)
        {
            Trace.LogEnter("SalesForceCommunication", "SalesForceCommunication");

            _userDemographicsHelper = userDemographicsHelper;
            _salesForceXmlDownloader = salesForceXmlDownloader;
        }

        public void StartDownload()
        {
            Trace.LogEnter("SalesForceCommunication", "StartDownload");
           
            // Only the task is kept here; the parsed result is read later from the downloader's
            // SalesForceDefinitions once this task has finished.
            _downloaderTask = _salesForceXmlDownloader.StartDownload();
        }

        public void TrySending(ProductKey productKey)
        {
            Trace.LogEnter("SalesForceCommunication", "TrySending");
            
            // The product key is passed as the task's state object, and TrySendingInTask casts it
            // back.
            var sender = new Task(TrySendingInTask, productKey);
            // The continuation runs only when the send faults, and marks every inner exception as
            // handled so the fault is not left unobserved. TrySending returns without waiting for
            // the send.
            sender.ContinueWith(t =>
            {
                if (t.IsFaulted)
                    t.Exception.Handle(ex => true);

            }, TaskContinuationOptions.OnlyOnFaulted);
            sender.Start();
        }

        private void TrySendingInTask(object productKeyObject)
        {
            Trace.LogEnter("SalesForceCommunication", "TrySendingInTask");

            var productKey = productKeyObject as ProductKey;
            
            try
            {
                // Wait rethrows a failed or cancelled download as an AggregateException, which is
                // ignored here because the task state is checked right after.
                _downloaderTask.Wait();
            }
            catch (AggregateException)
            {
            }
            if (_downloaderTask.IsFaulted || _downloaderTask.IsCanceled)
            {
                LogUsage("Downloading SalesForce schema xml file has been failed.");
                return;
            }
            
            var salesForceDefinitions = _salesForceXmlDownloader.SalesForceDefinitions;
            // Every collection that is read later is checked here, so the lookups below can rely
            // on them being present.
            if (salesForceDefinitions == null
                || salesForceDefinitions.Settings == null 
                || salesForceDefinitions.Settings.SettingItems == null
                || salesForceDefinitions.HiddenValueList == null
                || salesForceDefinitions.HiddenValueList.HiddenValues == null
                || salesForceDefinitions.AliasNamesList == null
                || salesForceDefinitions.AliasNamesList.AliasNames == null
                || salesForceDefinitions.CampaignList == null
                || salesForceDefinitions.CampaignList.Campaigns == null
                )
            {
                LogUsage("Reading data from SalesForce schema xml file has been failed.");
                return;
            }
            
            // RegInfo supplies the demographic key/value pairs read by CollectSalesForceFields.
            var userDemographicsInfo = _userDemographicsHelper.ReadUserDemographicsFile().RegInfo;
            var salesForceFields = CollectSalesForceFields(userDemographicsInfo, salesForceDefinitions, productKey);
            // A null result means CollectSalesForceFields has already logged why nothing can be
            // sent.
            if (salesForceFields == null)
            {
                return;
            }

            // SingleOrDefault throws if more than one setting matches the key, and yields null if
            // none does.
            var salesForceActionUrl = salesForceDefinitions.Settings.SettingItems.SingleOrDefault(x => StringHelper.compare(x.K, "SalesForceActionURL", true));
            if (salesForceActionUrl == null || string.IsNullOrEmpty(salesForceActionUrl.V))
            {
                LogUsage("No SalesForce action url found in the schema xml.");
                return;
            }
            var salesForceActionUrlString = salesForceActionUrl.V;
            LogUsage("SalesForceActionURL: " + salesForceActionUrlString);

            var formContent = new FormUrlEncodedContent(salesForceFields);
            // The encoded body is read here only to log it; the same content object is posted
            // below.
            LogUsage("SalesForce contents:\n " + formContent.ReadAsStringAsync().Result);

            // The using wraps the whole try/catch, so the client is disposed on both the success
            // and the failure path.
            using (var client = new HttpClient())
            try
            {
                // Result blocks this background task until the reply arrives.
                // EnsureSuccessStatusCode turns a non-success status into an exception, which goes
                // to the catch below.
                using (var response = client.PostAsync(salesForceActionUrlString, formContent).Result)
                    response.EnsureSuccessStatusCode();
            }
            catch (Exception ex)
            {
                LogUsage("Sending to SalesForce FAILED.");
                Trace.LogError(ex);
                return;
            }
            LogUsage("Sending to SalesForce SUCCEEDED.");
        }

        /// <summary>
        /// Returns null after logging when the country is "OT" or no campaign matches the region.
        /// Otherwise it returns only the schema's hidden values plus the aliased fields, not
        /// sendedFields itself.
        /// </summary>
        private Dictionary<string, string> CollectSalesForceFields(Dictionary<string, string> userDemographicsInfo, Definitions salesForceDefinitions, ProductKey productKey)
        {
            Trace.LogEnter("SalesForceCommunication", "CollectSalesForceFields");

            var countryCode = userDemographicsInfo.GetValueIfExist("CountryCode");
            if (countryCode == "OT")
            {
                LogUsage("Sending data to SalesForce is not possible for 'Other' countries.");
                return null;
            }

            // The country code is mapped to a region, and the first campaign whose Region matches
            // it supplies the campaign id.
            string regionCode = SalesForceConstants.CountryCodeToRegionMapping.GetValueIfExist(countryCode);
            var salesForceCampaign = salesForceDefinitions.CampaignList.Campaigns.FirstOrDefault(x => StringHelper.compare(x.Region, regionCode, true));
            if (salesForceCampaign == null)
            {
                LogUsage("No SalesForce Campaign_ID found for specified region (" + regionCode + ").");
                return null;
            }
            var campaignId = salesForceCampaign.Campaign_ID;

            var currencyCode = SalesForceConstants.CountryCodeToCurrencyCodeMapping.GetValueIfExist(countryCode);

            var firstName = userDemographicsInfo.GetValueIfExist("FirstName");
            if (!string.IsNullOrEmpty(firstName))
            {
                firstName = firstName.CapitalizeFirstLetter();
            }

            var lastName = userDemographicsInfo.GetValueIfExist("LastName");
            if (!string.IsNullOrEmpty(lastName))
            {
                lastName = lastName.CapitalizeFirstLetter();
            }

            var email = userDemographicsInfo.GetValueIfExist("Email");
            if (!string.IsNullOrEmpty(email))
            {
                email = email.ToLower();
            }

            var zipCode = userDemographicsInfo.GetValueIfExist("ZipCode");
            if (!string.IsNullOrEmpty(zipCode))
            {
                zipCode = zipCode.ToUpper();
            }
            
            // SingleOrDefault throws if several countries share the code. The display name is then
            // looked up in the English resources, whatever the UI culture.
            var countryItem = UserDemographicsConstants.Countries.SingleOrDefault(x => (string)x.Value == countryCode);
            var countryDisplayValue = CommonStrings.ResourceManager.GetString(countryItem.DisplayValue, new System.Globalization.CultureInfo("en"));

            var stateProvinceCode = userDemographicsInfo.GetValueIfExist("StateProvince");
            if (!string.IsNullOrEmpty(stateProvinceCode))
            {
                try
                {
                    // Keeps the part before the first underscore, upper-cased; for example "on_x"
                    // becomes "ON". Without an underscore, IndexOf returns -1 and Remove throws,
                    // so the original value is kept after logging.
                    stateProvinceCode = stateProvinceCode.Remove(stateProvinceCode.IndexOf('_')).ToUpper();
                }
                catch (Exception ex)
                {
                    Trace.LogError(ex);
                }
            }

            // sended fields
            var sendedFields = new Dictionary<string, string>
            {
                {"first_name", firstName},
                {"last_name", lastName},
                {"industry", userDemographicsInfo.GetValueIfExist("IndustryCode")},
                {"phone", userDemographicsInfo.GetValueIfExist("PhoneNr")},
                {"email", email},
                {"company", userDemographicsInfo.GetValueIfExist("Company")},
                {"street", userDemographicsInfo.GetValueIfExist("Address")},
                {"zip", zipCode},
                {"city", userDemographicsInfo.GetValueIfExist("City")},
                {"country", countryDisplayValue},
                {"state", stateProvinceCode},
                {"se_language", CultureInfoManager.CurrentSpeechExecCultureInfo.TwoLetterISOLanguageName.ToUpper()},
                {"se_license_key", productKey.Key != null ? productKey.Key.ToUpper() : ""}, 
                {"se_is_trial", productKey.IsDemoProductKey ? "1" : "0"}, 
                {"se_place_of_purchase", userDemographicsInfo.GetValueIfExist("PlaceOfPurchase")},
                {"se_sw_version_installed", productKey.Version != null ? productKey.Version.Version : ""},
                {"campaign_id", campaignId},
                {"currency", currencyCode}
            };

            // hidden values defined in schema
            var hiddenFields = new Dictionary<string, string>();
            // Dictionary.Add throws on a repeated name, whether it repeats among hidden values or
            // clashes with an alias below. That exception faults the background task.
            foreach (var hiddenValue in salesForceDefinitions.HiddenValueList.HiddenValues)
            {
                hiddenFields.Add(hiddenValue.name, hiddenValue.value);
            }

            // aliases defined in schema
            foreach (var aliasName in salesForceDefinitions.AliasNamesList.AliasNames)
            {
                // Each alias sends the value of the fixed field named by FixedID under the
                // schema's SFAlias name. For example, FixedID "zip" sends the upper-cased zip
                // code.
                hiddenFields.Add(aliasName.SFAlias, sendedFields.GetValueIfExist(aliasName.FixedID));
            }

            return hiddenFields;
        }
        private void LogUsage(string message)
        {
        }
    }
}
