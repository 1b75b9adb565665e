//////////////////////////////////////////////////////////////////////////////
// File:    Feature.cs
//
// Feature object. Interface for working with Flexnet features. 
//////////////////////////////////////////////////////////////////////////////

using System;
using System.IO;
using System.Runtime.InteropServices;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Constants;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Enums;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Exceptions.FlexNetExceptions;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Model;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Versioning;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Licensing.Native
{
    /// <summary>
    /// Checks whether the licence allows a feature and switches the codec driver on or off.
    /// CheckOut takes one licence and hands it straight back, so a check never holds a licence.
    /// CheckIfFeatureValid adds a pass over the known products for that feature. The virtual Native
    /// methods let a derived type replace the two native calls.
    /// </summary>
    internal class Feature
    {
        [DllImport("senl.dll", CharSet = CharSet.Ansi)]
        private static extern int FNP_checkout(string featureName, string featureVersion, int numberOfLicenses, string licPath);
        [DllImport("senl.dll", CharSet = CharSet.Ansi)]
        private static extern void FNP_checkin(string featureName);

        private const string PspgruFileName = "PSPGRU.ACM";
        /// <summary>
        /// Message code sent unchanged as wMessage to the driver's DriverProc.
        /// </summary>
        private const ushort DrvEnableGalneniaCodec = 0x4001;

        /// <summary>
        /// Bound by file name, so the driver is found through the normal DLL search on first call,
        /// apart from the System-folder check in EnableCodec.
        /// </summary>
        [DllImport(PspgruFileName, EntryPoint = "DriverProc", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern Int64 CodecDriverProc(UInt32 dwDriverID, IntPtr hDriver, UInt16 wMessage, int lParam1, int lParam2);

        internal virtual void CheckOut(FeatureName featureName, LicenseVersion licenseVersion)
        {
            Trace.LogEnter("Feature", "CheckOut");
            string featureNameString = featureName.ToString();
            // Requests one licence with "." as the licence path, and any nonzero return is a
            // failure code that goes into the exception.
            int checkOutResult = NativeCheckOut(featureNameString, licenseVersion.Version, 1, ".");
            if (checkOutResult != 0)
            {
                throw new FlexNetFeatureMissingException(featureName, checkOutResult);
            }

            // A checkin failure is only logged. The checkout already proved the feature, so the
            // check still succeeds.
            try
            {
                NativeCheckIn(featureNameString);
            }
            catch (Exception exception)
            {
                Trace.LogError(exception);
            }
        }

        internal virtual void CheckIfFeatureValid(FeatureName featureName, LicenseVersion licenseVersion)
        {
            Trace.LogEnter("Feature", "CheckIfFeatureValid");
            // Throws FlexNetFeatureMissingException if no licence can be checked out, before any
            // product is looked at.
            CheckOut(featureName, licenseVersion);
            ProductInfo[] availableProducts = ExistingVersionsOfProducts.I.GetProductsByFeature(featureName, licenseVersion);
            // The controller receives the products before the validity test, so it gets them even
            // when this method throws below.
            NewLicController.I.UpdateProducts(availableProducts);
            bool atLeastOneProductIsValid = false;
            foreach (var availableProduct in availableProducts)
            {
                // Expired and Unavailable products are skipped, and Valid or any other state falls
                // through to the IsExpired test. For the states [Expired, Valid with IsExpired
                // true, Valid with IsExpired false] the loop passes over the first two and stops
                // at the third.
                switch(availableProduct.State)
                {
                    case LicenseState.Expired:
                    case LicenseState.Unavailable:
                        continue;
                    case LicenseState.Valid: break;
                }
                if (!availableProduct.IsExpired)
                {
                    atLeastOneProductIsValid = true;
                    break;
                }
            }

            // An empty product list also ends here, so the feature counts as missing.
            if (!atLeastOneProductIsValid)
            {
                throw new FlexNetFeatureMissingException(featureName);
            }
        }

        internal virtual void EnableCodec()
        {
            Trace.LogEnter("Feature", "EnableCodec");
            EnableCodec(true);
        }

        internal virtual void DisableCodec()
        {
            Trace.LogEnter("Feature", "DisableCodec");
            EnableCodec(false);
        }

        private void EnableCodec(bool enable)
        {
            Trace.LogEnter("Feature", "EnableCodec", "{0}", enable);
            // Only the System folder is checked. If the file is absent the call is skipped without
            // error, and the driver's return value is ignored either way.
            var fileLocation = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), PspgruFileName);
            if (File.Exists(fileLocation))
            {
                CodecDriverProc(0, IntPtr.Zero, DrvEnableGalneniaCodec, enable ? 1 : 0, 0);
            }
        }

        #region Virtual methods

        /// <summary>
        /// Overriding this and NativeCheckIn changes what CheckOut calls without touching its
        /// logic.
        /// </summary>
        internal virtual int NativeCheckOut(string featureName, string licenseVersion, int numberOfLicenses, string licPath)
        {
            Trace.LogEnter("Feature", "NativeCheckOut", "{0}, {1}, {2}, {3}", featureName, licenseVersion, numberOfLicenses, licPath);
            return FNP_checkout(featureName, licenseVersion, numberOfLicenses, licPath);
        }

        internal virtual void NativeCheckIn(string featureName)
        {
            Trace.LogEnter("Feature", "NativeCheckIn", "{0}", featureName);
            FNP_checkin(featureName);
        }
        #endregion
    }
}
