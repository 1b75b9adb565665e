/*
 * Wraps a LicenseSpecification over the library's trusted storage. Queries first reload the
 * specification from storage and then scan every product entry. An entry matches a product when
 * the regex pulls a name and version from its product id that equal the product's name and license
 * version. Results fill ProductInfo objects, detect demo licenses, compute remaining trial days,
 * or add and remove trial ASR files through a temporary file. Dispose releases the specification,
 * and the finalizer calls it too.
 */
using System;
using System.Text.RegularExpressions;
using Zentevik.GALNENIA.SpeechExec.Common.Enums;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Constants;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Licensing.Native;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Model;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Versioning;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Enums;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.Core.IO;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Licensing
{
    public class TrustedStorageAccessor : IDisposable
    {
        private LicenseSpecification _licenseSpecification;
        /// <summary>
        /// Captures letters after NAME= and a version with a one- or two-digit major that does not
        /// start with 0, plus one minor digit. For example, "NAME=Controller;VERSION=3.1" gives
        /// "Controller" and "3.1". The pattern is unanchored, so a version "10.25" captures "10.2".
        /// </summary>
        string RegexNameVersion = @"NAME=([A-Za-z]+);VERSION=([1-9][0-9]?\.[0-9])";

        internal TrustedStorageAccessor(CommonLibrary appLibrary)
        {
            Initialize(appLibrary);
        }

        /// <summary>
        /// Safe to run after an explicit Dispose, because Dispose nulls the field and a second call
        /// does nothing.
        /// </summary>
        ~TrustedStorageAccessor()
        {
            Dispose();
        }

        public virtual void Dispose()
        {
            if (_licenseSpecification != null)
            {
                _licenseSpecification.Dispose();
                _licenseSpecification = null;
            }
        }

        internal virtual void Initialize(CommonLibrary appLibrary)
        {
            // Uses an instance registered in the object factory when there is one, otherwise
            // creates one directly.
            if (ObjectFactory.ContainsInstance<LicenseSpecification>())
            {
                _licenseSpecification = ObjectFactory.GetInstance<LicenseSpecification>(false, appLibrary);
            }
            else
            {
                _licenseSpecification = new LicenseSpecification(appLibrary);
            }
        }

        /// <summary>
        /// Reloads storage once for the whole batch. UpdateProduct does not reload, so calling it
        /// alone works on whatever was last loaded.
        /// </summary>
        internal virtual void UpdateProducts(ProductInfo[] productInfos)
        {
            _licenseSpecification.PopulateAllFromTrustedStorage();
            foreach (ProductInfo productInfo in productInfos)
            {
                UpdateProduct(productInfo);
            }
        }

        /// <summary>
        /// Resets the product, then scans the entries and skips disabled ones. Every matching entry
        /// updates the product, so a later match overwrites an earlier one, until one leaves the
        /// state Activated and stops the scan. The regex ignores case, but the final == comparisons
        /// are case-sensitive, so the captured name must match ProductName.ToString() exactly.
        /// </summary>
        internal virtual void UpdateProduct(ProductInfo productInfo)
        {
            productInfo.ResetLicenseInfo();

            uint numberOfProducts = _licenseSpecification.GetNumberOfProducts();
            for (int i = 0; i < numberOfProducts; i++)
            {
                ProductLicenseSpecification productLicSpec = _licenseSpecification.GetProduct(i);

                if (productLicSpec.IsDisabled()) continue;
                Match match = Regex.Match(productLicSpec.GetProductId(), RegexNameVersion, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

                if (match.Success)
                {
                    if (productInfo.Name.ToString() == match.Groups[1].Value && productInfo.LicenseVersion.Version == match.Groups[2].Value)
                    {
                        productInfo.UpdateLicenseInfo(productLicSpec);
                        if (productInfo.State == LicenseState.Activated)
                            break;
                    }
                }
            }
        }

        public virtual bool IsDemoProduct(ProductInfo productInfo)
        {
            return IsDemoProduct(productInfo.Name, productInfo.LicenseVersion);
        }

        /// <summary>
        /// A product counts as demo if any matching entry comes from publisher activation and has a
        /// finite expiration. Unlike UpdateProduct, disabled entries are not skipped here.
        /// </summary>
        public virtual bool IsDemoProduct(ProductName productName, LicenseVersion licenseVersion)
        {
            _licenseSpecification.PopulateAllFromTrustedStorage();
            uint numberOfProducts = _licenseSpecification.GetNumberOfProducts();
            for (int i = 0; i < numberOfProducts; i++)
            {
                ProductLicenseSpecification productLicSpec = _licenseSpecification.GetProduct(i);
                Match match = Regex.Match(productLicSpec.GetProductId(), RegexNameVersion, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

                if (match.Success && productName.ToString() == match.Groups[1].Value && licenseVersion.Version == match.Groups[2].Value)
                {
                    FulfillmentTypes fulfillmentType = productLicSpec.GetFulfillmentType();
                    DateTime expirationDate = productLicSpec.GetExpirationDate();
                    if (fulfillmentType == FulfillmentTypes.PublisherActivation && expirationDate != DateTime.MaxValue)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The temporary ASR file is deleted in the finally block even when adding it fails.
        /// </summary>
        internal virtual void LoadTrialAsrForProduct(ProductInfo productInfo)
        {
            string tempTrialAsrFileName = ObjectFactory.GetInstance<LicenseRelatedFileCreator>(true).GenerateTempTrialAsrForProduct(productInfo);
            try
            {
                _licenseSpecification.AddTrialASR(tempTrialAsrFileName);
            }
            finally
            {
                ObjectFactory.GetInstance<CoreIOOperation>(true).TryDeleteFile(tempTrialAsrFileName);                
            }
        }

        internal virtual void RemoveTrialAsrForProduct(ProductInfo productInfo)
        {
            string tempTrialAsrFileName =
                ObjectFactory.GetInstance<LicenseRelatedFileCreator>(true).GenerateTempTrialAsrForProduct(productInfo);
            try
            {
                _licenseSpecification.RemoveTrialASR(tempTrialAsrFileName);
            }
            finally
            {
                ObjectFactory.GetInstance<CoreIOOperation>(true).TryDeleteFile(tempTrialAsrFileName);
            }
        }

        /// <summary>
        /// Matches on fulfillment ID rather than name and version, returns the first hit, and
        /// returns null if nothing matches.
        /// </summary>
        internal virtual ProductLicenseSpecification GetProductLicenseSpecificationForProduct(ProductInfo product)
        {
            _licenseSpecification.PopulateFromTrustedStorage();
            uint numberOfProducts = _licenseSpecification.GetNumberOfProducts();
            for (int i = 0; i < numberOfProducts; i++)
            {
                ProductLicenseSpecification productLicSpec = _licenseSpecification.GetProduct(i);
                if (productLicSpec.GetFulfillmentId() == product.FulfillmentID)
                {
                    return productLicSpec;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the largest remaining-day count among matching time-limited entries. Permanent
        /// entries are skipped, so a product with only permanent licenses returns 0.
        /// </summary>
        internal virtual int GetRemainingTrialDaysForProduct(ProductInfo product)
        {
            _licenseSpecification.PopulateFromTrustedStorage();

            uint numberOfProducts = _licenseSpecification.GetNumberOfProducts();

            int remainingDays = 0; // '0' means that there are no valid trial ASRs for product 'product'

            for (int i = 0; i < numberOfProducts; i++)
            {
                ProductLicenseSpecification productLicSpec = _licenseSpecification.GetProduct(i);
                Match match = Regex.Match(productLicSpec.GetProductId(), RegexNameVersion, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

                if (match.Success)
                {
                    if (product.Name.ToString() == match.Groups[1].Value && product.LicenseVersion.Version == match.Groups[2].Value)
                    {
                        DateTime expirationDate = productLicSpec.GetExpirationDate();
                        if (expirationDate != DateTime.MaxValue)
                        {
                            // Days are counted inclusively and capped at 30. For example, expiring
                            // today gives 0+1 = 1, expiring in 45 days gives 30, and expired 3
                            // days ago gives -2, which never beats the 0 start value.
                            int remainingTrialDaysForTrialASR = expirationDate == DateTime.MaxValue ? int.MaxValue : (expirationDate.Date - DateTime.Now.Date).Days >= 30 ? 30 : (expirationDate.Date - DateTime.Now.Date).Days + 1;

                            if (remainingTrialDaysForTrialASR > remainingDays)
                            {
                                remainingDays = remainingTrialDaysForTrialASR;
                            }
                        }
                    }
                }
            }
            return remainingDays;
        }

        /// <summary>
        /// Acts only for Controller and SEProServer; other names do nothing. The scan looks for a
        /// time-limited publisher-activated entry of the product and a trial entry of its BI
        /// product with the same version. Each flag stops its own check once set. A trial ASR for
        /// the base product is loaded only when the first exists and the second does not.
        /// </summary>
        internal virtual void LoadBITrialAsrForCODemoProductIfNecessary(ProductInfo productInfo)
        {
            switch (productInfo.Name)
            {
                case ProductName.Controller:
                case ProductName.SEProServer:
                    ProductName BIProductName = productInfo.Name.GetBIProductName();
                    LicenseVersion licenseVersion = productInfo.LicenseVersion;

                    _licenseSpecification.PopulateAllFromTrustedStorage();

                    bool areValidInstalledFeatures = false;
                    bool areValidTrialLicenses = false;

                    uint numberOfProducts = _licenseSpecification.GetNumberOfProducts();
                    for (int i = 0; i < numberOfProducts; i++)
                    {
                        ProductLicenseSpecification productLicSpec = _licenseSpecification.GetProduct(i);
                        Match match = Regex.Match(productLicSpec.GetProductId(), RegexNameVersion,
                            RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

                        if (match.Success)
                        {
                            if (!areValidInstalledFeatures &&
                                productInfo.Name.ToString() == match.Groups[1].Value &&
                                licenseVersion.Version == match.Groups[2].Value)
                            {
                                FulfillmentTypes fulfillmentType = productLicSpec.GetFulfillmentType();
                                DateTime expirationDate = productLicSpec.GetExpirationDate();
                                if (fulfillmentType == FulfillmentTypes.PublisherActivation &&
                                    expirationDate != DateTime.MaxValue)
                                {
                                    areValidInstalledFeatures = true;
                                }
                            }

                            if (!areValidTrialLicenses &&
                                BIProductName.ToString() == match.Groups[1].Value &&
                                licenseVersion.Version == match.Groups[2].Value &&
                                productLicSpec.GetFulfillmentType() == FulfillmentTypes.Trial)
                            {
                                areValidTrialLicenses = true;
                            }
                        }
                    }

                    if (areValidInstalledFeatures && !areValidTrialLicenses)
                    {
                        LoadTrialAsrForProduct(ExistingVersionsOfProducts.I.GetBaseProduct(productInfo.ProductType,
                            productInfo.LicenseVersion));
                    }

                    break;
            }
        }
    } 
}
