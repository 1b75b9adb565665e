/*
 * Checks the integrity of the native licensing library, then manages a product's license life
 * cycle: activation, revocation, offline short codes, trial loading and feature checkout.
 * Initialize must run first, because every trusted-storage accessor and activation or revocation
 * performer is built on the CommonLibrary handle it opens, and the SalesForceCommunication it
 * creates is used later. Product data is refreshed through short-lived TrustedStorageAccessor
 * objects, each disposed right after use. Checking out the base feature creates a named mutex and
 * hands its name to AudioManager; ReleaseBaseFeature, which also runs on dispose, takes both back.
 */
#pragma warning disable 1591

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Licensing
{
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Threading;
    using Zentevik.GALNENIA.SpeechExec.AudioManager;
    using Zentevik.GALNENIA.SpeechExec.Common.Enums;
    using Zentevik.GALNENIA.SpeechExec.Common.Resources;
    using Zentevik.GALNENIA.SpeechExec.Common.Utility;
    using Zentevik.GALNENIA.SpeechExec.Core;
    using Zentevik.GALNENIA.SpeechExec.Core.Exceptions;
    using Zentevik.GALNENIA.SpeechExec.Core.IO;
    using Zentevik.GALNENIA.SpeechExec.Core.Threading;
    using Zentevik.GALNENIA.SpeechExec.Shared.Exceptions;
    using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Constants;
    using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Enums;
    using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Exceptions;
    using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Exceptions.FlexNetExceptions;
    using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Interfaces;
    using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Licensing.Native;
    using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Model;
    using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.NewLic.RegistryManagement;
    using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Resources;
    using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.SalesForce;
    using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Versioning;

    public class NewLicController : IDisposable
    {
        /// <summary>
        /// Passed to online activation, the retry without customer data, activation request
        /// creation and revocation; the offline short-code methods do not use it.
        /// </summary>
        internal const string ActivationServerAddress = "http://license.dictation.example/flexnet/services/ActivationService?wsdl";
        internal const string OfflineActivationWebsiteUrl = "http://license.dictation.example/";
        /// <summary>
        /// Activate matches this text in a failure message to decide that a rejected activation
        /// must not be retried without customer data.
        /// </summary>
        internal const string InvalidActivationIDMessageContent = "Invalid activation ID";

        /// <summary>
        /// Set only by Initialize, so every performer and accessor built before that call receives
        /// null.
        /// </summary>
        private CommonLibrary _appLibrary;
        private bool disposed;
        /// <summary>
        /// Non-null only between CheckOutBaseFeature(ProductType) and a successful
        /// ReleaseBaseFeature; its name is what AudioManager's Reserved property holds during that
        /// time.
        /// </summary>
        private Mutex _newLicMutex;
        private SalesForceCommunication _sfCommunication;

        /// <summary>
        /// Rewritten on every read of I, so it always mirrors whatever ObjectFactory holds at that
        /// moment.
        /// </summary>
        private static NewLicController _instance;

        /// <summary>
        /// Returns the NewLicController registered in ObjectFactory. On first use it creates one
        /// and registers it, so later reads return that same object until the factory's
        /// registration changes.
        /// </summary>
        public static NewLicController I
        {
            get
            {
                if (ObjectFactory.ContainsInstance<NewLicController>())
                {
                    _instance = ObjectFactory.GetInstance<NewLicController>();
                }
                else
                {
                    _instance = new NewLicController();
                    ObjectFactory.RegisterInstance<NewLicController>(_instance);
                }

                return _instance;
            }
        }

        protected NewLicController()
        {
            Trace.LogEnter("NewLicController", "NewLicController");
        }

        /// <summary>
        /// The finalizer passes false, so the base feature is still released but _appLibrary is
        /// left to its own finalization.
        /// </summary>
        ~NewLicController()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// Verifies that the licensing library on disk matches its stored encrypted hash before it
        /// opens any library handle. Any failure in that check throws ExInvalidLicense, and then
        /// neither _appLibrary nor _sfCommunication is set.
        /// </summary>
        public virtual void Initialize()
        {
            Trace.LogEnter("NewLicController", "Initialize");

            Encryption enc = new Encryption();
            byte[] hash = null;
            string dir = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            string file = Path.Combine(dir, "SENL.dll");
            string nf = Path.Combine(dir, "SENL.dat");
            // The dll and the dat path are switched to the system directory together, so they are
            // always read from the same folder.
            if (!DirectoryHelper.CommonFastFileExists(file))
            {
                file = Path.Combine(Environment.SystemDirectory, "SENL.dll");
                nf = Path.Combine(Environment.SystemDirectory, "SENL.dat");
            }
            if (!enc.HashFile(file, ref hash))
            {
                Trace.LogError("Error in calculating the hash of the SENL.dll");
                throw new ExInvalidLicense(Common.Resources.CommonErrorStrings.SPX_E_INVALIDLICENSE);
            }
            // Only the encrypted form is compared, so SENL.dat has to hold the hash encrypted by
            // the same Encryption.
            byte[] encHash = enc.EncryptByteArray(hash);
            if (!DirectoryHelper.CommonFastFileExists(nf))
            {
                Trace.LogError("SENL.dat not found.");
                throw new ExInvalidLicense(Common.Resources.CommonErrorStrings.SPX_E_INVALIDLICENSE);
            }

            FileStream fs = new FileStream(nf, FileMode.Open, FileAccess.Read);

            // The first byte gives the length of the stored hash that follows it, so the stored
            // hash can be at most 255 bytes.
            int len = fs.ReadByte();
            byte[] fileHash = new byte[len];
            fs.Read(fileHash, 0, len);
            fs.Close();
            if (!enc.CompareEncryptedHash(encHash, fileHash))
            {
                Trace.LogError("Hash of installed license dll does not match.");
                throw new ExInvalidLicense(Common.Resources.CommonErrorStrings.SPX_E_INVALIDLICENSE);
            }

            // The library is taken from the factory, initialized and opened in application mode,
            // in that order, before any accessor or performer can use it.
            this._appLibrary = ObjectFactory.GetInstance<CommonLibrary>();

            this._appLibrary.InitializeLibrary();
            this._appLibrary.OpenHandle(ActivationModes.Application);

            this._sfCommunication = new SalesForceCommunication();
        }

        public void Deinitialize()
        {
            Trace.LogEnter("NewLicController", "Deinitialize");
            this.Dispose();
        }

        public void Dispose()
        {
            Trace.LogEnter("NewLicController", "Dispose");
            this.Dispose(true);
        }

        /// <summary>
        /// The disposed flag makes every call after the first do nothing. The base feature is
        /// released on both the dispose path and the finalizer path, but the library is disposed
        /// only when disposing is true.
        /// </summary>
        private void Dispose(bool disposing)
        {
            Trace.LogEnter("NewLicController", "Dispose", "{0}", disposing);

            if (disposed)
            {
                return;
            }

            this.disposed = true;

            this.ReleaseBaseFeature();

            if (disposing && this._appLibrary != null)
            {
                this._appLibrary.Dispose();
            }
        }

        /// <summary>
        /// Clears AudioManager's non-public static Reserved property before it releases the mutex,
        /// so the name is withdrawn first. Any exception, for example from releasing a mutex this
        /// thread does not own, is swallowed. The codec is disabled even when no mutex was held.
        /// </summary>
        internal void ReleaseBaseFeature()
        {
            Trace.LogEnter("NewLicController", "ReleaseBaseFeature");

            if (this._newLicMutex != null)
            {
                try
                {
                    typeof(AudioManager).GetProperty("Reserved", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, string.Empty, null);
                    this._newLicMutex.ReleaseMutex();
                    this._newLicMutex.Close();
                    this._newLicMutex = null;
                }
                catch
                {
                    // ignore exceptions
                }
            }

            ObjectFactory.GetInstance<Feature>(true).DisableCodec();
        }

        /// <summary>
        /// Returns a factory-registered accessor, passing false and the library handle to the
        /// factory, or else a new one on _appLibrary. Callers own the result and dispose it in a
        /// finally block.
        /// </summary>
        internal TrustedStorageAccessor GetNewTrustedStorageAccessor()
        {
            Trace.LogEnter("NewLicController", "GetNewTrustedStorageAccessor");

            TrustedStorageAccessor accessor;
            if (ObjectFactory.ContainsInstance<TrustedStorageAccessor>())
            {
                accessor = ObjectFactory.GetInstance<TrustedStorageAccessor>(false, this._appLibrary);
            }
            else
            {
                accessor = new TrustedStorageAccessor(this._appLibrary);
            }
            return accessor;
        }

        /// <summary>
        /// Same factory-or-new pattern as the accessor getter. Each call yields a separate
        /// performer tied to _appLibrary.
        /// </summary>
        private ActivationPerformer GetNewActivationPerformer()
        {
            Trace.LogEnter("NewLicController", "GetNewActivationPerformer");
            ActivationPerformer activationPerformer;
            if (ObjectFactory.ContainsInstance<ActivationPerformer>())
            {
                activationPerformer = ObjectFactory.GetInstance<ActivationPerformer>(false, this._appLibrary);
            }
            else
            {
                activationPerformer = new ActivationPerformer(this._appLibrary);
            }
            return activationPerformer;
        }

        private RevocationPerformer GetNewRevocationPerformer()
        {
            Trace.LogEnter("NewLicController", "GetNewRevocationPerformer");

            RevocationPerformer revocationPerformer;
            if (ObjectFactory.ContainsInstance<RevocationPerformer>())
            {
                revocationPerformer = ObjectFactory.GetInstance<RevocationPerformer>(false, this._appLibrary);
            }
            else
            {
                revocationPerformer = new RevocationPerformer(this._appLibrary);
            }
            return revocationPerformer;
        }

        /// <summary>
        /// Wraps the single product in a one-element array so the same path as UpdateProducts is
        /// used.
        /// </summary>
        internal virtual void UpdateProduct(ProductInfo productInfo)
        {
            Trace.LogEnter("NewLicController", "UpdateProduct");
            this.UpdateProducts(new ProductInfo[] { productInfo });
        }

        /// <summary>
        /// Opens a fresh trusted-storage accessor for this one update and always disposes it, even
        /// if the update throws.
        /// </summary>
        internal virtual void UpdateProducts(ProductInfo[] productInfos)
        {
            Trace.LogEnter("NewLicController", "UpdateProducts");

            TrustedStorageAccessor accessor = this.GetNewTrustedStorageAccessor();
            try
            {
                accessor.UpdateProducts(productInfos);
            }
            finally
            {
                accessor.Dispose();
            }
        }

        public virtual bool IsDemoProduct(ProductInfo product)
        {
            Trace.LogEnter("NewLicController", "IsDemoProduct");

            TrustedStorageAccessor accessor = this.GetNewTrustedStorageAccessor();
            try
            {
                return accessor.IsDemoProduct(product);
            }
            finally
            {
                accessor.Dispose();
            }
        }

        /// <summary>
        /// Builds the base product and, where one exists, its SR product. Any exception, such as an
        /// invalid registry key, yields an empty array instead.
        /// </summary>
        internal virtual ProductInfo[] GetProductsByProductTypeFromRegistry(ProductType productType)
        {
            Trace.LogEnter("NewLicController", "GetProductsByProductTypeFromRegistry", "{0}", productType);
            try
            {
                // Called through I, so the instance registered in ObjectFactory handles it, which
                // need not be this one.
                ProductInfo baseProduct = I.GetProductWithBaseFeatureByRegistryProductKey(productType);
                ProductInfo sRProduct = GetSRProductByBaseProductFromRegistry(baseProduct);
                // For the BITRIAL names the SR lookup returns the base product itself, so the
                // equality check keeps that product from being listed twice.
                if (sRProduct == null || baseProduct == sRProduct)
                {
                    return new ProductInfo[] { baseProduct };
                }

                return new ProductInfo[] { baseProduct, sRProduct };
            }
            catch
            {
                return new ProductInfo[0];
            }
        }

        internal virtual ProductInfo GetSRProductByProductTypeFromRegistry(ProductType productType)
        {
            Trace.LogEnter("NewLicController", "GetSROfProductTypeFromRegistry");

            // Plus and Flex have no SR product, so they return null without reading the registry.
            if (productType == ProductType.Plus || productType == ProductType.Flex)
            {
                return null;
            }

            // Only Standard maps to STD_SR; every other type that gets here, Pro included, maps to
            // PRO_SR.
            ProductName productName = (productType == ProductType.Standard ? ProductName.STD_SR : ProductName.PRO_SR);
            string activationKey = NewLicRegistryManager.I.GetProductSpecificSRActivationKey(productType);
            ProductKey sRProductKey = ObjectFactory.GetInstance<ProductKey>(false, activationKey);

            // The key from the registry must have a supported license version and validate as
            // Valid for the chosen SR name. Otherwise the method returns null and trusted storage
            // is not touched.
            if (ExistingVersionsOfProducts.I.IsLicenseVersionSupported(sRProductKey.Version) && sRProductKey.IsValidForProduct(productName) == ProductKeyValidationResult.Valid)
            {
                ProductInfo sRProduct = ExistingVersionsOfProducts.I.GetProductByVersionAndName(sRProductKey.Version, productName);
                this.UpdateProduct(sRProduct);
                return sRProduct;
            }

            return null;
        }

        internal virtual ProductInfo GetSRProductByBaseProductFromRegistry(ProductInfo product)
        {
            Trace.LogEnter("NewLicController", "GetSRProductOfBaseProductFromRegistry");

            // Trial products serve as their own SR product, and PRO and STD look theirs up by
            // product type; all other names have none.
            switch (product.Name)
            {
                case ProductName.PRO_BITRIAL:
                case ProductName.STD_BITRIAL:
                    return product;
                case ProductName.PRO:
                case ProductName.STD:
                    return this.GetSRProductByProductTypeFromRegistry(product.ProductType);
                default:
                    return null;
            }
        }

        internal virtual void LoadTrialAsrForProduct(ProductInfo product)
        {
            Trace.LogEnter("NewLicController", "LoadTrialAsrForProduct");

            TrustedStorageAccessor accessor = this.GetNewTrustedStorageAccessor();
            try
            {
                accessor.LoadTrialAsrForProduct(product);
            }
            finally
            {
                accessor.Dispose();
            }
        }

        /// <summary>
        /// Runs activation off the caller's thread and reports through progressHandler. The work
        /// delegate and the completion delegate share the captured flags and the state read before
        /// the work starts, so the completion step still sees the product as it was before
        /// activation. Work errors reach the completion delegate as e.Error, where they are shown
        /// as failures.
        /// </summary>
        internal virtual void ActivateInBackground(ProductInfo product, CustomerInfo customerInfo, bool loadTrialForCommonDemoProduct, IProgressHandler progressHandler)
        {
            Trace.LogEnter("NewLicController", "ActivateInBackground");

            if (!customerInfo.NeedToRegister)
            {
                // Customers who do not register are activated under this fixed last name instead
                // of their own.
                customerInfo.LastName = "[NOT REGISTERED]";
            }

            // save state for decision for handling after activation
            LicenseState state = product.State;
            bool isOriginallyActivationPending = (state == LicenseState.ActivationPending);
            bool isOriginallyExpired = product.IsExpired || state == LicenseState.Expired;

            bool isOnlyOneActivationLeft = false;
            // Written by the work delegate and read by the completion delegate; both stay false if
            // the activation count query fails.
            bool noMoreActivationsLeft = false;

            ObjectFactory.GetInstance<ProcessHelper>(true).StartActionInBackgroundWorker(delegate(object o, DoWorkEventArgs e)
            {
                Thread.CurrentThread.CurrentUICulture = CultureInfoManager.CurrentSpeechExecCultureInfo;

                // show progress

                string localizedProductName = product.LocalizedName;
                // Trial products show the name of the supported product found by their key rather
                // than their own localized name.
                if (product.Name == ProductName.STD_BITRIAL || product.Name == ProductName.PRO_BITRIAL)
                {
                    localizedProductName = ExistingVersionsOfProducts.I.GetSupportedProductByKey(product.ProductKey.Key).LocalizedName;
                }

                progressHandler.SetAdvancedUI(true);
                progressHandler.SetProgressText(string.Format(Strings.TextActivatingProduct, localizedProductName));

                progressHandler.SetProgressVisibility(true);
                progressHandler.SetProgressIndeterminateState(true);

                // load trial anyway if necessary and contained
                try
                {
                    // Any failure to load the trial is swallowed, so it never stops the activation
                    // that follows.
                    if (loadTrialForCommonDemoProduct)
                    {
                        this.LoadTrialAsrForProduct(product);
                    }
                }
                catch
                {
                    // ignore exceptions
                }

                // Unlike the trial load, errors here are not caught and end the work with e.Error
                // set.
                this.Activate(product, customerInfo);

                // check for emergency license
                try
                {
                    EntitlementServiceConnector esc = ObjectFactory.GetInstance<EntitlementServiceConnector>();
                    int activations = esc.QueryActivatableItems(product.ProductKey);
                    if (activations == 1) //QueryActivatableItems returns 1 if we still have an activation left; returns 0 if we're out
                    {
                        isOnlyOneActivationLeft = true;
                    }
                    else if (activations == 0)
                    {
                        noMoreActivationsLeft = true;
                    }
                }
                catch (Exception ex)
                {
                    Trace.LogDebug(ex);
                }
            }, delegate(object o, RunWorkerCompletedEventArgs e)
            {
                if (e.Error == null)
                {
                    Thread.CurrentThread.CurrentUICulture = CultureInfoManager.CurrentSpeechExecCultureInfo;

                    //now show notification
                    string additionalInformation = "";
                    if (isOnlyOneActivationLeft)
                    {
                        additionalInformation = Strings.TextEmergencyLicenseInfo;
                    }
                    else if (noMoreActivationsLeft)
                    {
                        additionalInformation = Strings.TextNoMoreActivationsAvailable;
                    }

                    // Example: with one activation left and a standalone SR product, the message
                    // is the emergency text, a blank line, then the SR enable text, and the
                    // advanced title is set. With neither, only the plain activated text is shown.
                    if (product.Name.IsStandaloneSRProduct())
                    {
                        if (!string.IsNullOrEmpty(additionalInformation))
                        {
                            additionalInformation += "\n\n";
                        }
                        additionalInformation += Strings.TextSREnableLocation;
                    }

                    string resultMessage = "";
                    if (string.IsNullOrEmpty(additionalInformation))
                    {
                        resultMessage = Strings.TextProductActivated;
                    }
                    else
                    {
                        resultMessage = additionalInformation;
                        progressHandler.SetProgressAdvancedTitle(Strings.TitleProductActivated);
                    }
                    progressHandler.SetProgressFinishedSuccessfully(resultMessage);

                    // Runs only after a successful activation; a failed one leaves the pending
                    // short code as it was.
                    if (isOriginallyActivationPending)
                    {
                        // in this case the pending short code must be canceled
                        this.CancelOfflineActivation(product);
                    }

                    // Not done for standalone SR products, which do not carry the base feature.
                    if (!product.Name.IsStandaloneSRProduct() && isOriginallyExpired)
                    {
                        // a new codec license was activated, we have to check the base feature again because this wasn't done
                        this.CheckOutBaseFeature(product.ProductType, product.LicenseVersion);
                    }

                    // if necessary, send xml to salesforce - in the background
                    if (customerInfo.NeedToRegister)
                    {
                        // Only customers who chose to register are sent on; the product key
                        // identifies the data.
                        this._sfCommunication.TrySending(product.ProductKey);
                    }
                }
                else
                {
                    // Localized exceptions show their localized text, and all others show the raw
                    // exception message.
                    SpeechExecLocalizedException localizedException = e.Error as SpeechExecLocalizedException;

                    // error
                    Trace.LogError(e.Error);
                    progressHandler.SetProgressFailed(localizedException != null ? localizedException.LocalizedMessage : e.Error.Message);
                }
            });
        }

        /// <summary>
        /// Sends the customer data with accents removed to the activation server. Only the
        /// rejection case tested below is retried, with null customer data; if that retry throws,
        /// its exception propagates. The product is refreshed from trusted storage only after some
        /// attempt succeeds.
        /// </summary>
        internal virtual void Activate(ProductInfo product, CustomerInfo customerInfo)
        {
            Trace.LogEnter("NewLicController", "Activate");

            ActivationPerformer activationPerformer = this.GetNewActivationPerformer();

            try
            {
                activationPerformer.Activate(ActivationServerAddress, product, customerInfo.CreateCopyWithoutAccents());
            }
            catch (FlexNetActivationFailedException ex)
            {
                // the activation info was rejected: retry without customer data, unless the activation ID itself is invalid
                if (ex.ErrorCodes.MajorError == FlexNetMajorErrors.OperationsError
                    && ex.ErrorCodes.MinorError == FlexNetMinorErrors.ActivationInfoRejected
                    && ex.ErrorCodes.SystemError == 14
                    && !ex.Message.Contains(InvalidActivationIDMessageContent))
                {
                    activationPerformer.Activate(ActivationServerAddress, product, null);
                }
                else
                {
                    throw;
                }
            }

            this.UpdateProduct(product);
        }

        /// <summary>
        /// Same background pattern as ActivateInBackground, but with no state captured before the
        /// work starts. Success and failure are reported in the completion delegate.
        /// </summary>
        internal virtual void RevokeInBackground(ProductInfo product, IProgressHandler progressHandler)
        {
            Trace.LogEnter("NewLicController", "RevokeInBackground");

            ObjectFactory.GetInstance<ProcessHelper>(true).StartActionInBackgroundWorker(delegate(object o, DoWorkEventArgs e)
            {
                Thread.CurrentThread.CurrentUICulture = CultureInfoManager.CurrentSpeechExecCultureInfo;

                // show that revocation is in progress
                progressHandler.SetAdvancedUI(true);
                progressHandler.SetProgressText(string.Format(Strings.TextRevokingProduct, product.LocalizedName));

                progressHandler.SetProgressVisibility(true);
                progressHandler.SetProgressIndeterminateState(true);

                this.Revoke(product);
            }, delegate(object o, RunWorkerCompletedEventArgs e)
            {
                if (e.Error == null) // was successful
                {
                    // revocation was successful - now check for remaining licenses and maybe release the base feature
                    progressHandler.SetProgressFinishedSuccessfully(Strings.TextProductRevoked);

                    // The product is refreshed after success is shown, so the state checked below
                    // is the state after revocation.
                    this.UpdateProduct(product);

                    // The base feature is released only if the revoked product carried it and now
                    // no longer exists or has expired, for example a revoked PRO with no license
                    // left in storage.
                    if (product.State == LicenseState.NonExisting || (product.State == LicenseState.Expired || product.IsExpired))
                    {
                        if (product.Name.IsContainingBaseFeature())
                        {
                            I.ReleaseBaseFeature();
                        }
                    }
                }
                else // revocation was not successful - show exception
                {
                    SpeechExecLocalizedException localizedException = e.Error as SpeechExecLocalizedException;

                    progressHandler.SetProgressFailed(localizedException != null ? localizedException.LocalizedMessage : e.Error.Message);
                }
            });
        }

        /// <summary>
        /// Reads the license specification first, so a product missing from trusted storage fails
        /// before any server call. The accessor is disposed whether revocation succeeds or not.
        /// </summary>
        internal virtual void Revoke(ProductInfo product)
        {
            Trace.LogEnter("NewLicController", "Revoke");

            // To revoke, we need the product's license specification from the trusted storage
            TrustedStorageAccessor accessor = this.GetNewTrustedStorageAccessor();
            try
            {
                ProductLicenseSpecification licSpec = accessor.GetProductLicenseSpecificationForProduct(product);
                RevocationPerformer revocationPerformer = this.GetNewRevocationPerformer();
                revocationPerformer.Revoke(ActivationServerAddress, licSpec);
            }
            finally
            {
                accessor.Dispose();
            }
        }

        /// <summary>
        /// Writes a temporary short-code file for the product, asks a new performer for the pending
        /// code, and deletes the file in finally, even when the performer throws.
        /// </summary>
        internal virtual string GetPendingShortCodeForOfflineActivation(ProductInfo product)
        {
            Trace.LogEnter("NewLicController", "GetPendingShortCodeForOfflineActivation");
            string path = ObjectFactory.GetInstance<LicenseRelatedFileCreator>(true).GenerateTempShortCodeAsrForProduct(product);
            try
            {
                return this.GetNewActivationPerformer().GetPendingShortCode(path);
            }
            finally
            {
                ObjectFactory.GetInstance<CoreIOOperation>(true).TryDeleteFile(path);
            }
        }

        /// <summary>
        /// Same temp-file pattern as GetPendingShortCodeForOfflineActivation, but it generates a
        /// new short code instead of reading the pending one.
        /// </summary>
        internal virtual string GenerateShortCodeForOfflineActivation(ProductInfo product)
        {
            Trace.LogEnter("NewLicController", "GenerateShortCodeForOfflineActivation");
            string path = ObjectFactory.GetInstance<LicenseRelatedFileCreator>(true).GenerateTempShortCodeAsrForProduct(product);
            try
            {
                return this.GetNewActivationPerformer().GenerateShortCode(path);
            }
            finally
            {
                ObjectFactory.GetInstance<CoreIOOperation>(true).TryDeleteFile(path);
            }
        }

        /// <summary>
        /// Same temp-file pattern; used by ActivateInBackground once an online activation replaces
        /// a pending offline one.
        /// </summary>
        internal virtual void CancelOfflineActivation(ProductInfo product)
        {
            Trace.LogEnter("NewLicController", "CancelOfflineActivation");
            string path = ObjectFactory.GetInstance<LicenseRelatedFileCreator>(true).GenerateTempShortCodeAsrForProduct(product);
            try
            {
                this.GetNewActivationPerformer().CancelPendingShortCode(path);
            }
            finally
            {
                ObjectFactory.GetInstance<CoreIOOperation>(true).TryDeleteFile(path);
            }
        }

        /// <summary>
        /// Passes the code from the offline activation site to a new performer. Nothing here
        /// refreshes products afterwards, so callers must do that themselves.
        /// </summary>
        internal virtual void ProcessResponseCode(string responseCode)
        {
            Trace.LogEnter("NewLicController", "ProcessResponseCode", "{0}", responseCode);
            this.GetNewActivationPerformer().ProcessResponseCode(responseCode);
        }

        internal virtual int GetRemainingTrialDaysForProduct(ProductInfo product)
        {
            Trace.LogEnter("NewLicController", "GetRemainingTrialDaysForProduct");

            TrustedStorageAccessor accessor = this.GetNewTrustedStorageAccessor();
            try
            {
                return accessor.GetRemainingTrialDaysForProduct(product);
            }
            finally
            {
                accessor.Dispose();
            }
        }

        /// <summary>
        /// With setVendorData true, customer data is loaded from the product info file for the
        /// product's type. With false, null is passed and the request carries no customer data.
        /// </summary>
        internal CreateActivationRequestResult CreateActivationRequest(ProductInfo product, bool setVendorData = true)
        {
            Trace.LogEnter("NewLicController", "CreateActivationRequest");

            ActivationPerformer acp = this.GetNewActivationPerformer();
            CustomerInfo customerInfo = null;
            if (setVendorData)
            {
                customerInfo = ObjectFactory.GetInstance<CustomerInfo>();
                customerInfo.UpdateDataFromProductInfoFile(product.ProductType);
            }

            return acp.CreateActivationRequest(ActivationServerAddress, product, customerInfo);
        }

        /// <summary>
        /// Validates the base feature for the given license version before it checks out. If the
        /// feature is missing, the codec is disabled and the exception rethrown; other exceptions
        /// pass through with the codec untouched.
        /// </summary>
        internal virtual void CheckOutBaseFeature(ProductType productType, LicenseVersion version)
        {
            Trace.LogEnter("NewLicController", "CheckOutBaseFeature", "{0}", productType);
            Feature feature = ObjectFactory.GetInstance<Feature>(true);
            FeatureName featureName = ExistingVersionsOfProducts.I.GetBaseFeatureNameForProductType(productType);

            try
            {
                feature.CheckIfFeatureValid(featureName, version);
                this.CheckOutBaseFeature(productType);
            }
            catch (FlexNetFeatureMissingException)
            {
                feature.DisableCodec();
                throw;
            }
        }

        /// <summary>
        /// Creates a mutex owned by this thread with a new GUID as its name, then publishes that
        /// name through AudioManager's non-public static Reserved property. ReleaseBaseFeature
        /// undoes both steps.
        /// </summary>
        internal virtual void CheckOutBaseFeature(ProductType productType)
        {
            Trace.LogEnter("NewLicController", "CheckOutBaseFeature", "{0}", productType);
            Feature feature = ObjectFactory.GetInstance<Feature>(true);

            string mutexKey = ObjectFactory.GetInstance<IdentifierGenerator>(true).GenerateGuid().ToString();

            // mutex to transport our process feature to the AudioManager
            this._newLicMutex = new Mutex(true, mutexKey);
            typeof(AudioManager).GetProperty("Reserved", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, mutexKey, null);

            // Every product type gets the mutex, but only Standard and Pro enable the codec.
            if (productType == ProductType.Standard || productType == ProductType.Pro)
            {
                feature.EnableCodec();
            }
        }

        /// <summary>
        /// Only the first registry product listing the SR feature is validated. If that check
        /// throws, no other product is tried. An empty list, as returned on registry errors, ends
        /// in FlexNetFeatureMissingException.
        /// </summary>
        internal virtual void CheckOutSRFeature(ProductType productType)
        {
            Trace.LogEnter("NewLicController", "CheckOutSRFeature", "{0}", productType);
            FeatureName featureName = ExistingVersionsOfProducts.I.GetSRFeatureNameForProductType(productType);

            foreach (ProductInfo product in this.GetProductsByProductTypeFromRegistry(productType))
            {
                if (product.Features.Any(x => x == featureName))
                {
                    ObjectFactory.GetInstance<Feature>(true).CheckIfFeatureValid(featureName, product.LicenseVersion);
                    // in one of the products, there is a SR feature, and it has checked out OK: everything fine
                    return;
                }
            }

            throw new FlexNetFeatureMissingException(featureName);
        }

        /// <summary>
        /// Same search as CheckOutSRFeature, using the feature name that
        /// ExistingVersionsOfProducts.I returns for this product type.
        /// </summary>
        internal virtual void CheckOutDragonSDKFeature(ProductType productType)
        {
            Trace.LogEnter("NewLicController", "CheckOutDragonSDKFeature", "{0}", productType);
            FeatureName featureName = ExistingVersionsOfProducts.I.GetDragonSDKFeatureNameForProductType(productType);

            foreach (ProductInfo product in this.GetProductsByProductTypeFromRegistry(productType))
            {
                if (product.Features.Any(x => x == featureName))
                {
                    ObjectFactory.GetInstance<Feature>(true).CheckIfFeatureValid(featureName, product.LicenseVersion);
                    // in one of the products, there is a Dragon SDK feature, and it has checked out OK: everything fine
                    return;
                }
            }

            throw new FlexNetFeatureMissingException(featureName);
        }

        internal virtual ProductInfo GetProductWithBaseFeatureByRegistryProductKey(ProductType productType)
        {
            Trace.LogEnter("NewLicController", "GetProductWithBaseFeatureByRegistryProductKey");
            string productKey = NewLicRegistryManager.I.GetProductSpecificBaseActivationKey(productType);

            // trim surrounding whitespace
            productKey = productKey.Trim();

            ProductInfo product = ExistingVersionsOfProducts.I.GetSupportedProductByKey(productKey);
            // The key must map to a known product of the same type that carries the base feature.
            // The product is then refreshed from trusted storage before it is returned.
            if (product != null && product.ProductType == productType && product.Name.IsContainingBaseFeature())
            {
                this.UpdateProduct(product);
                return product;
            }

            // Carries a technical message for the trace and a localized startup error for the
            // user.
            throw new InvalidProductKeyException(string.Format("The product key '{0}' found in the registry for product type '{1}' does not exist or is not valid, so no relevant data can be loaded from the trusted storage.", productKey, productType), Strings.ErrorInvalidKeyFoundAtStartup);
        }

        /// <summary>
        /// Returns null instead of throwing when no matching product exists or it lacks the base
        /// feature; a found product is refreshed before return.
        /// </summary>
        internal virtual ProductInfo GetProductByProductType(ProductType productType)
        {
            Trace.LogEnter("NewLicController", "GetProductByProductType");
            ProductInfo product = ExistingVersionsOfProducts.I.GetSupportedSE11ProductByProductType(productType);
            if (product != null && product.Name.IsContainingBaseFeature())
            {
                this.UpdateProduct(product);
                return product;
            }

            return null;
        }

        /// <summary>
        /// Acts only for the two BITRIAL names and swallows every error. The accessor is disposed
        /// only if it was created.
        /// </summary>
        internal virtual void LoadBITrialAsrForCODemoProductIfNecessary(ProductInfo productInfo)
        {
            TrustedStorageAccessor tsAccessor = null;

            // load trial for the demo product if it is installed
            try
            {
                if (productInfo.Name == ProductName.STD_BITRIAL || productInfo.Name == ProductName.PRO_BITRIAL)
                {
                    tsAccessor = this.GetNewTrustedStorageAccessor();
                    tsAccessor.LoadBITrialAsrForCODemoProductIfNecessary(productInfo);
                }
            }
            catch
            {
                // ignore exceptions
            }
            finally
            {
                if (tsAccessor != null)
                {
                    tsAccessor.Dispose();
                }
            }
        }

        /// <summary>
        /// Needs Initialize to have run first, since _sfCommunication is only set there.
        /// </summary>
        internal void StartDownloadingSalesForceXml()
        {
            Trace.LogEnter("NewLicController", "StartDownloadingSalesForceXml");

            this._sfCommunication.StartDownload();
        }
    }
}
