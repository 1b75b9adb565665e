/*
 * Keeps per-product EULA acceptance, advertisement consent and registration key/value pairs in an
 * encrypted XML file under the product-info folder, and shows the registration dialog.
 * ReadUserDemographicsFile first moves any plain XML file into the encrypted one. It then decrypts
 * that file and picks the ProductInfo element whose Name matches the product ID fixed in the
 * constructor. WriteUserDemographicsFile loads the same file, edits that element in place or adds
 * a new one, and writes the whole document back encrypted. Several products can share one file,
 * each under its own ProductInfo element, and file actions go through DoActionWithRetry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.XPath;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Interfaces;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.ViewModels;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Windows;
using SpExec.Common.Environment;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Licensing
{
    public class UserDemographicsHelper
    {
        /// <summary>
        /// Compared with the Name attribute of ProductInfo elements; it selects which product's
        /// entry is read and written.
        /// </summary>
        private string _productID;
        /// <summary>
        /// Path of the unencrypted file; ReadUserDemographicsFile only reads it once to move its
        /// content into the encrypted file, then deletes it.
        /// </summary>
        private string _productInfoXmlFilePath;
        /// <summary>
        /// Path of the encrypted file that every read and write works on.
        /// </summary>
        private string _encryptedProductInfoXmlFilePath;
        /// <summary>
        /// Set from the view model after ShowUserDemographicsWindow returns; false until then.
        /// </summary>
        private bool _needToRegister;

        /// <summary>
        /// Derives the product ID from the running application's level and role, and places both
        /// files in DirectoryHelper.PRODUCT_INFO_FOLDER.
        /// </summary>
        public UserDemographicsHelper()
        {
            Trace.LogEnter("UserDemographicsHelper", "UserDemographicsHelper");

            this._productID = this.DetermineProductID();

            this._productInfoXmlFilePath = Path.Combine(DirectoryHelper.PRODUCT_INFO_FOLDER, "ProductInfo.seprodinfo");
            this._encryptedProductInfoXmlFilePath = Path.Combine(DirectoryHelper.PRODUCT_INFO_FOLDER, "ProductInfo.seprodinfo.enc");
        }

        /// <summary>
        /// Takes the product ID and the plain-file path exactly as given.
        /// </summary>
        public UserDemographicsHelper(string productID, string productInfoXmlFilePath)
        {
            Trace.LogEnter("UserDemographicsHelper", "UserDemographicsHelper");

            this._productID = productID;

            this._productInfoXmlFilePath = productInfoXmlFilePath;
        }

        /// <summary>
        /// Shows the registration dialog built from the two flags and returns the dialog's result;
        /// callers read NeedToRegister afterwards. Being virtual, it can be overridden.
        /// </summary>
        public virtual bool? ShowUserDemographicsWindow(bool isLicenseExpired, bool updateRegistrationInfo = false)
        {
            Trace.LogEnter("UserDemographicsHelper", "ShowUserDemographicsWindow");
            // Start downloading the Salesforce custom field xml file
            NewLicController.I.StartDownloadingSalesForceXml();

            // Resolved through ObjectFactory anew on each call.
            IDialogDisplayer displayer = ObjectFactory.GetInstance<IDialogDisplayer>(false);

            RegisterLicenseVM registerLicenseVM = new RegisterLicenseVM(isLicenseExpired, updateRegistrationInfo);

            bool? result = displayer.ShowDialog<WndRegisterLicense>(registerLicenseVM);

            // Copied once the dialog call returns, so NeedToRegister holds the view model's final
            // value.
            this._needToRegister = registerLicenseVM.NeedToRegister;
            return result;
        }

        /// <summary>
        /// Reflects only the most recent ShowUserDemographicsWindow call.
        /// </summary>
        public bool NeedToRegister
        {
            get
            {
                return this._needToRegister;
            }
        }
        
        /// <summary>
        /// Returns defaults (no accepted versions, advertisements off, empty RegInfo) when the file
        /// is absent or has no entry for this product. Exceptions are logged, not rethrown, so a
        /// failure part-way can leave only some fields filled.
        /// </summary>
        public EULAProductInfo ReadUserDemographicsFile()
        {
            Trace.LogEnter("UserDemographicsHelper", "ReadUserDemographicsFile");

            EULAProductInfo eulaProductInfo = new EULAProductInfo();

            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                XPathNavigator productInfoContentNavigator = null;

                // Older versions created the productinfo file as normal xml,
                // so an old normal xml file is converted into an encrypted xml file.
                if (DirectoryHelper.CommonFastFileExists(this._productInfoXmlFilePath))
                {
                    xmlDocument.Load(this._productInfoXmlFilePath);

                    // The plain content is written encrypted before the plain file is deleted, so
                    // if the write throws, the plain file stays for the next attempt.
                    this.WriteXmlWithRetry(this._encryptedProductInfoXmlFilePath, xmlDocument, true);
                    DirectoryHelper.deleteFileSafe(this._productInfoXmlFilePath);
                }

                // Without an encrypted file there is nothing to read, so the defaults are
                // returned.
                if (!DirectoryHelper.CommonFastFileExists(this._encryptedProductInfoXmlFilePath))
                    return eulaProductInfo;

                // Loading replaces whatever the migration put into xmlDocument, so both paths end
                // up parsing the decrypted encrypted file.
                this.LoadEncryptedProductInfoFile(xmlDocument);

                productInfoContentNavigator = this.GetProductInfoContent(xmlDocument);

                if (productInfoContentNavigator != null)
                {
                    // Only the first EULA element is used.
                    XPathNodeIterator eulaIterator = productInfoContentNavigator.Select("EULA");
                    if (eulaIterator.MoveNext())
                    {
                        // The Accepted attribute holds a comma list, so "a,b" becomes two entries;
                        // a missing attribute gives "", which splits to one empty string that the
                        // setter turns into an empty array.
                        string[] acceptedEULAVersions = eulaIterator.Current.GetAttribute("Accepted", "").Split(',');
                        eulaProductInfo.AcceptedEULAVersions = acceptedEULAVersions;
                    }

                    eulaIterator = productInfoContentNavigator.Select("AcceptAdvertisements");
                    if (eulaIterator.MoveNext())
                    {
                        string acceptAdvertisements = eulaIterator.Current.GetAttribute("V", "");
                        bool res = true;
                        // TryParse overwrites res, so a value it cannot parse, such as "yes",
                        // leaves AcceptAdvertisements false; parsing ignores case, so "True" and
                        // "true" both give true.
                        bool.TryParse(acceptAdvertisements, out res);
                        eulaProductInfo.AcceptAdvertisements = res;
                    }

                    eulaProductInfo.RegInfo = new Dictionary<string, string>();
                    eulaIterator = productInfoContentNavigator.Select("RegInfo/I");
                    while (eulaIterator.MoveNext())
                    {
                        string key = eulaIterator.Current.GetAttribute("K", "");
                        string value = eulaIterator.Current.GetAttribute("V", "");
                        // Add throws on a repeated K value; the catch below then returns RegInfo
                        // holding only the items read before it.
                        eulaProductInfo.RegInfo.Add(key, value);
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.LogError(ex);
            }

            return eulaProductInfo;
        }

        public void WriteUserDemographicsFile(EULAProductInfo productInfo)
        {
            Trace.LogEnter("UserDemographicsHelper", "WriteUserDemographicsFile");
            
            // These two flags steer CreateNewProductInfo: one decides whether a new entry is
            // needed, the other whether an already loaded root may receive it.
            bool productInfoContentExist = false;
            bool productInfoFileExists = false;

            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                FileInfo productInfoXmlFileInfo = new FileInfo(this._encryptedProductInfoXmlFilePath);

                // An empty file is treated like a missing one, and a new document is built from
                // scratch.
                if (productInfoXmlFileInfo.Exists && productInfoXmlFileInfo.Length > 0)
                {
                    productInfoFileExists = true;

                    // Clears the read-only flag, with retries, because opening a read-only file
                    // with FileMode.Create for writing fails.
                    this.DoActionWithRetry(() =>
                    {
                        if (productInfoXmlFileInfo.IsReadOnly)
                        {
                            productInfoXmlFileInfo.IsReadOnly = false;
                        }
                    });

                    // A decrypt or parse failure is only logged. The write then carries on with
                    // whatever xmlDocument holds; if it has no root element, CreateNewProductInfo
                    // adds a fresh ProductInfos root, and other products' entries are not carried
                    // over.
                    try
                    {
                        this.LoadEncryptedProductInfoFile(xmlDocument);
                    }
                    catch (Exception ex)
                    {
                        Trace.LogError(ex);
                    }

                    XPathNavigator productInfoContentNavigator = this.GetProductInfoContent(xmlDocument);
                    if (productInfoContentNavigator != null)
                    {
                        productInfoContentExist = true;

                        // The navigator was created from xmlDocument, so edits made through it
                        // change the document that is written below.
                        this.UpdateExistingProductInfo(xmlDocument, productInfoContentNavigator, productInfo);
                    }
                }

                if (!productInfoContentExist)
                {
                    this.CreateNewProductInfo(xmlDocument, productInfo, this._productID, productInfoFileExists);
                }

                // The whole document is rewritten, so the other products' entries that were loaded
                // are written back unchanged.
                this.WriteXmlWithRetry(this._encryptedProductInfoXmlFilePath, xmlDocument, true);
            }
            catch (Exception ex)
            {
                Trace.LogError(ex);
            }
        }
        
        /// <summary>
        /// Example: a Pro application in the Author role gives "PD", and a Standard one in any
        /// other role gives "T". Any other level gives "", which matches only ProductInfo elements
        /// whose Name is empty or missing.
        /// </summary>
        private string DetermineProductID()
        {
            Trace.LogEnter("UserDemographicsHelper", "DetermineProductID");
            string productID = "";
            if (ApplicationInfo.I.Level == ApplicationLevel.Standard)
            {
                productID = (ApplicationInfo.I.Role == SpExec.Common.Environment.Role.Author) ? "D" : "T";
            }
            else if (ApplicationInfo.I.Level == ApplicationLevel.Pro)
            {
                productID = (ApplicationInfo.I.Role == SpExec.Common.Environment.Role.Author) ? "PD" : "PT";
            }
            return productID;
        }
        
        private void LoadEncryptedProductInfoFile(XmlDocument xmlDocument)
        {
            Trace.LogEnter("UserDemographicsHelper", "LoadEncryptedProductInfoFile");
            // The file is read as UTF-8 text, passed through Encryption.I.DecryptString, and the
            // resulting string is parsed; FileMode.Open throws when the file is missing, so
            // callers check that it exists first.
            using (Stream stream = File.Open(this._encryptedProductInfoXmlFilePath, FileMode.Open))
            {
                using (TextReader tr = new StreamReader(stream, Encoding.UTF8))
                {
                    var encrXml = tr.ReadToEnd();
                    using (TextReader tr2 = new StringReader(Encryption.I.DecryptString(encrXml)))
                    {
                        xmlDocument.Load(tr2);
                    }
                }
            }
        }
        
        private XPathNavigator GetProductInfoContent(XmlDocument xmlDocument)
        {
            Trace.LogEnter("UserDemographicsHelper", "GetProductInfoContent");
            // The path is relative to the document root, so the entry is found only under a root
            // named ProductInfos.
            XPathNodeIterator productInfoIterator = xmlDocument.CreateNavigator().Select("ProductInfos/ProductInfo");
            while (productInfoIterator.MoveNext())
            {
                // The first matching element wins; null is returned when none matches.
                if (productInfoIterator.Current.GetAttribute("Name", "") == this._productID)
                {
                    return productInfoIterator.Current;
                }
            }

            return null;
        }

        /// <summary>
        /// Writes productInfo into an existing entry: EULA and AcceptAdvertisements are overwritten
        /// or appended, and RegInfo items are updated or added by key. Items in the file whose key
        /// is absent from the dictionary stay untouched. Each block must leave the navigator on
        /// ProductInfo, since the next Select is relative to it.
        /// </summary>
        private void UpdateExistingProductInfo(XmlDocument xmlDocument, XPathNavigator navigator, EULAProductInfo productInfo)
        {
            Trace.LogEnter("UserDemographicsHelper", "UpdateExistingProductInfo");
            XPathNodeIterator eulaIterator = navigator.Select("EULA");
            if (eulaIterator.MoveNext())
            {
                eulaIterator.Current.MoveToAttribute("Accepted", "");
                eulaIterator.Current.SetValue(productInfo.AcceptedEULAVersionsCommaSeparated);
            }
            else
            {
                // Appends an empty EULA element, steps into it to add the attribute, then steps
                // back to ProductInfo.
                navigator.AppendChildElement("", "EULA", "", null);
                navigator.MoveToChild("EULA", "");
                navigator.CreateAttribute("", "Accepted", "", productInfo.AcceptedEULAVersionsCommaSeparated);
                navigator.MoveToParent();
            }

            eulaIterator = navigator.Select("AcceptAdvertisements");
            if (eulaIterator.MoveNext())
            {
                eulaIterator.Current.MoveToAttribute("V", "");
                // bool.ToString gives "True" or "False", which ReadUserDemographicsFile parses
                // back.
                eulaIterator.Current.SetValue(productInfo.AcceptAdvertisements.ToString());
            }
            else
            {
                navigator.AppendChildElement("", "AcceptAdvertisements", "", null);
                navigator.MoveToChild("AcceptAdvertisements", "");
                navigator.CreateAttribute("", "V", "", productInfo.AcceptAdvertisements.ToString());
                navigator.MoveToParent();
            }
            
            eulaIterator = navigator.Select("RegInfo");
            if (eulaIterator.MoveNext())
            {
                // Need to iterate and update or add each enty in 'Register Information' section..
                foreach (KeyValuePair<string, string> keyValuePair in productInfo.RegInfo)
                {
                    // Looks for an existing item with this key under RegInfo; the first match gets
                    // its V attribute replaced.
                    XPathNodeIterator regInfoIterator = eulaIterator.Current.Select("I[@K='" + keyValuePair.Key + "']");
                    if (regInfoIterator.MoveNext())
                    {
                        regInfoIterator.Current.MoveToAttribute("V", "");
                        regInfoIterator.Current.SetValue(keyValuePair.Value);
                    }
                    else
                    {
                        eulaIterator.Current.AppendChildElement("", "I", "", null);
                        eulaIterator.Current.MoveToChild(XPathNodeType.Element);

                        // Move to the last element
                        while (eulaIterator.Current.MoveToNext(XPathNodeType.Element)) { }

                        eulaIterator.Current.CreateAttribute("", "K", "", keyValuePair.Key);
                        eulaIterator.Current.CreateAttribute("", "V", "", keyValuePair.Value);
                        // Returns to RegInfo so that the next key's Select starts from there.
                        eulaIterator.Current.MoveToParent();
                    }
                }
            }
            else
            {
                // Create the entire node along with ElementS..
                var regInfoNode = xmlDocument.CreateElement("", "RegInfo", "");

                foreach (KeyValuePair<string, string> keyValuePair in productInfo.RegInfo)
                {
                    var iElement = xmlDocument.CreateElement("", "I", "");

                    iElement.SetAttribute("K", keyValuePair.Key);
                    iElement.SetAttribute("V", keyValuePair.Value);

                    regInfoNode.AppendChild(iElement);
                }

                navigator.AppendChild(regInfoNode.OuterXml);
            }

        }

        /// <summary>
        /// Builds a complete ProductInfo with EULA, AcceptAdvertisements and RegInfo children in
        /// that order, named with currentProductID.
        /// </summary>
        private void CreateNewProductInfo(XmlDocument xmlDocument, EULAProductInfo productInfo, string currentProductID, bool productInfoFileExists)
        {
            Trace.LogEnter("UserDemographicsHelper", "CreateNewProductInfo");
            XmlElement productInfoElement = xmlDocument.CreateElement("", "ProductInfo", "");
            productInfoElement.SetAttribute("Name", currentProductID);

            XmlElement eulaElement = xmlDocument.CreateElement("", "EULA", "");
            eulaElement.SetAttribute("Accepted", productInfo.AcceptedEULAVersionsCommaSeparated);

            XmlElement giveAdvertisementElement = xmlDocument.CreateElement("", "AcceptAdvertisements", "");
            giveAdvertisementElement.SetAttribute("V", productInfo.AcceptAdvertisements.ToString());

            XmlElement regInfoElement = xmlDocument.CreateElement("", "RegInfo", "");
            foreach (KeyValuePair<string, string> keyValuePair in productInfo.RegInfo)
            {
                XmlElement iElement = xmlDocument.CreateElement("", "I", "");
                iElement.SetAttribute("K", keyValuePair.Key);
                iElement.SetAttribute("V", keyValuePair.Value);

                regInfoElement.AppendChild(iElement);
            }

            productInfoElement.AppendChild(eulaElement);
            productInfoElement.AppendChild(giveAdvertisementElement);
            productInfoElement.AppendChild(regInfoElement);

            // When a loaded root exists, the entry is attached to it without its name being
            // checked; otherwise a fresh ProductInfos root is added.
            if (productInfoFileExists && xmlDocument.DocumentElement != null)
            {
                xmlDocument.DocumentElement.AppendChild(productInfoElement);
            }
            else
            {
                XmlElement productInfosElement = xmlDocument.CreateElement("", "ProductInfos", "");
                productInfosElement.AppendChild(productInfoElement);
                xmlDocument.AppendChild(productInfosElement);
            }
        }

        /// <summary>
        /// Makes sure the product-info folder exists, then creates or truncates the target and
        /// writes either the encrypted serialized XML or plain XML; each of the two steps gets its
        /// own retries. The folder created is always DirectoryHelper.PRODUCT_INFO_FOLDER, whatever
        /// the path argument names.
        /// </summary>
        private void WriteXmlWithRetry(string productInfoXmlFilePath, XmlDocument xmlDocument, bool writeEncrypted)
        {
            Trace.LogEnter("UserDemographicsHelper", "WriteXmlWithRetry");
            this.DoActionWithRetry(() =>
            {
                if (!Directory.Exists(DirectoryHelper.PRODUCT_INFO_FOLDER))
                {
                    Directory.CreateDirectory(DirectoryHelper.PRODUCT_INFO_FOLDER);
                }
            });

            this.DoActionWithRetry(() =>
            {
                // FileMode.Create truncates an existing file; a retry starts the write again from
                // an empty file.
                using (Stream fileStream = File.Open(productInfoXmlFilePath, FileMode.Create))
                {
                    using (TextWriter textWriter = GetStreamWriterWithUTF8Encoding(fileStream))
                    {
                        if (writeEncrypted)
                        {
                            var encrXml = Encryption.I.EncryptString(xmlDocument.OuterXml);
                            textWriter.Write(encrXml);
                        }
                        else
                        {
                            xmlDocument.Save(textWriter);
                        }
                    }
                }
            });
        }
        
        private StreamWriter GetStreamWriterWithUTF8Encoding(Stream fileStream)
        {
            // Encoding.UTF8 writes a byte-order mark, which the UTF-8 StreamReader in
            // LoadEncryptedProductInfoFile detects and skips.
            return new StreamWriter(fileStream, Encoding.UTF8);
        }

        /// <summary>
        /// Runs the action and, on any exception, waits 500 ms and tries again, up to ten retries.
        /// That makes eleven attempts and 5 seconds of sleeping in all before the eleventh
        /// exception is rethrown. The calling thread blocks the whole time.
        /// </summary>
        private void DoActionWithRetry(Action action)
        {
            Trace.LogEnter("UserDemographicsHelper", "DoActionWithRetry");
            int repeats = 0;

            while (true)
            {
                try
                {
                    action();
                    break;
                }
                catch (Exception ex)
                {
                    if (repeats < 10)
                    {
                        repeats++;
                        Thread.Sleep(500);
                        continue;
                    }
                    throw ex;
                }
            }
        }
    }

    
}
