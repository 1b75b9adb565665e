/*
 * Wraps a native product license specification handle from senl.dll and reads its fields through
 * P/Invoke calls that each take the stored Handle. String fields come back as ANSI pointers turned
 * into managed strings; flags and types come back as unsigned integers cast to enums.
 * GetExpirationDate and IsPermanent read the same expiration string but interpret it separately.
 * CheckForExactMatchingFeatures parses the feature lines to verify an exact feature set at the
 * expected version, and ToString assembles every field into a diagnostic block. Every getter
 * passes Handle straight to native code, so the handle has to stay valid while the object is used.
 */
using Zentevik.GALNENIA.SpeechExec.Core.Extensions;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Enums;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Exceptions;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Licensing.Native;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Versioning;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Licensing.Native
{
    internal class ProductLicenseSpecification : FLEXObject
    {
        #region Native product license specification dll calls

        /// <summary>
        /// Native entry points, all cdecl with ANSI strings; each takes the specification handle,
        /// and string results arrive as pointers that the getters below convert.
        /// </summary>
        [DllImport("senl.dll", EntryPoint = "flxActCommonProdLicSpcFeatureLineGet", CharSet = CharSet.Ansi,
                   CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr flxActCommonProdLicSpcFeatureLineGet(IntPtr prodLicenseSpecHandle);

        [DllImport("senl.dll", EntryPoint = "flxActCommonProdLicSpcFulfillmentIdGet", CharSet = CharSet.Ansi,
                   CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr flxActCommonProdLicSpcFulfillmentIdGet(IntPtr prodLicenseSpecHandle);

        [DllImport("senl.dll", EntryPoint = "flxActCommonProdLicSpcTrustFlagsGet", CharSet = CharSet.Ansi,
                   CallingConvention = CallingConvention.Cdecl)]
        private static extern UInt32 flxActCommonProdLicSpcTrustFlagsGet(IntPtr prodLicenseSpecHandle);

        [DllImport("senl.dll", EntryPoint = "flxActCommonProdLicSpcFulfillmentTypeGet",
                   CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern UInt32 flxActCommonProdLicSpcFulfillmentTypeGet(IntPtr prodLicenseSpecHandle);

        [DllImport("senl.dll", EntryPoint = "flxActCommonProdLicSpcProductIdGet", CharSet = CharSet.Ansi,
                   CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr flxActCommonProdLicSpcProductIdGet(IntPtr prodLicenseSpecHandle);

        [DllImport("senl.dll", EntryPoint = "flxActCommonProdLicSpcEntitlementIdGet",
                   CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr flxActCommonProdLicSpcEntitlementIdGet(IntPtr prodLicenseSpecHandle);

        [DllImport("senl.dll", EntryPoint = "flxActCommonProdLicSpcSuiteIdGet", CharSet = CharSet.Ansi,
                   CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr flxActCommonProdLicSpcSuiteIdGet(IntPtr prodLicenseSpecHandle);

        [DllImport("senl.dll", EntryPoint = "flxActCommonProdLicSpcExpDateGet", CharSet = CharSet.Ansi,
                   CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr flxActCommonProdLicSpcExpDateGet(IntPtr prodLicenseSpecHandle);

        [DllImport("senl.dll", EntryPoint = "flxActCommonProdLicSpcIsDisabled", CharSet = CharSet.Ansi,
                   CallingConvention = CallingConvention.Cdecl)]
        private static extern UInt32 flxActCommonProdLicSpcIsDisabled(IntPtr prodLicenseSpecHandle);

        #endregion Native product license specification dll calls

        /// <summary>
        /// Passes null as the second base argument, then stores the given handle in Handle, the
        /// value every getter hands to native code.
        /// </summary>
        public ProductLicenseSpecification(CommonLibrary appLibrary, IntPtr handle)
            : base(appLibrary, null)
        {
            Trace.LogEnter("ProductLicenseSpecification", "ProductLicenseSpecification");
            Handle = handle;
        }

        /// <summary>
        /// Marshal.PtrToStringAnsi copies characters up to the first NUL, and a zero pointer yields
        /// null rather than an empty string; the other string getters behave the same.
        /// </summary>
        public virtual string GetFulfillmentId()
        {
            Trace.LogEnter("ProductLicenseSpecification", "GetFulfillmentId");
            IntPtr ptr = flxActCommonProdLicSpcFulfillmentIdGet(Handle);
            return Marshal.PtrToStringAnsi(ptr);
        }

        public virtual string GetFeatureLines()
        {
            Trace.LogEnter("ProductLicenseSpecification", "GetFeatureLines");
            IntPtr info = flxActCommonProdLicSpcFeatureLineGet(Handle);
            return Marshal.PtrToStringAnsi(info);
        }

        /// <summary>
        /// The native value is cast straight to TrustFlags, so unnamed bits are kept as they are;
        /// ToString tests the individual bits.
        /// </summary>
        public virtual TrustFlags GetTrustFlags()
        {
            Trace.LogEnter("ProductLicenseSpecification", "GetTrustFlags");

            return (TrustFlags)flxActCommonProdLicSpcTrustFlagsGet(Handle);
        }

        /// <summary>
        /// Cast without range checking; ToString maps anything above UnitTest to Unknown before
        /// printing.
        /// </summary>
        public virtual FulfillmentTypes GetFulfillmentType()
        {
            Trace.LogEnter("ProductLicenseSpecification", "GetFulfillmentType");

            return (FulfillmentTypes)flxActCommonProdLicSpcFulfillmentTypeGet(Handle);
        }

        public virtual string GetProductId()
        {
            Trace.LogEnter("ProductLicenseSpecification", "GetProductId");
            IntPtr info = flxActCommonProdLicSpcProductIdGet(Handle);
            return Marshal.PtrToStringAnsi(info);
        }

        public string GetEntitlementId()
        {
            Trace.LogEnter("ProductLicenseSpecification", "GetEntitlementId");
            IntPtr info = flxActCommonProdLicSpcEntitlementIdGet(Handle);
            return Marshal.PtrToStringAnsi(info);
        }

        public string GetSuiteId()
        {
            Trace.LogEnter("ProductLicenseSpecification", "GetSuiteId");
            IntPtr info = flxActCommonProdLicSpcSuiteIdGet(Handle);
            return Marshal.PtrToStringAnsi(info);
        }

        public virtual DateTime GetExpirationDate()
        {
            Trace.LogEnter("ProductLicenseSpecification", "GetExpirationDate");
            IntPtr info = flxActCommonProdLicSpcExpDateGet(Handle);
            var expiration = Marshal.PtrToStringAnsi(info);

            // Null, empty or the literal "permanent" give DateTime.MaxValue, which sorts after
            // every real date.
            if (string.IsNullOrEmpty(expiration) || expiration == "permanent")
            {
                return DateTime.MaxValue;
            }

            // Parsing uses an en-US format with user overrides turned off, so English month
            // abbreviations are expected whatever the machine's regional settings.
            var dtfi = new CultureInfo("en-US", false).DateTimeFormat;

            DateTime expirationDate;
            // A two-digit day matches the first pattern and a single-digit day only the second;
            // strings matching neither fall through to MaxValue, the same result as a permanent
            // license.
            if (DateTime.TryParseExact(expiration, "dd-MMM-yyyy", dtfi, DateTimeStyles.None, out expirationDate)
                || DateTime.TryParseExact(expiration, "d-MMM-yyyy", dtfi, DateTimeStyles.None, out expirationDate))
            {
                return expirationDate;
            }
            return DateTime.MaxValue;
        }

        /// <summary>
        /// True only for the exact, case-sensitive text "permanent"; an empty expiration makes
        /// GetExpirationDate return MaxValue but this method return false.
        /// </summary>
        public bool IsPermanent()
        {
            Trace.LogEnter("ProductLicenseSpecification", "IsPermanent");
            IntPtr info = flxActCommonProdLicSpcExpDateGet(Handle);
            var expiration = Marshal.PtrToStringAnsi(info);

            return !string.IsNullOrEmpty(expiration) && expiration == "permanent";
        }

        /// <summary>
        /// Only a native result of exactly 1 counts as disabled; zero or any other value reads as
        /// enabled.
        /// </summary>
        public virtual bool IsDisabled()
        {
            Trace.LogEnter("ProductLicenseSpecification", "IsDisabled");
            return (flxActCommonProdLicSpcIsDisabled(Handle) == 1);
        }

        ///<summary>
        /// Compare FeatureLine info with product profile configuration
        /// Used for a verification of the validity of the product.
        ///</summary>
        internal virtual void CheckForExactMatchingFeatures(FeatureName[] requiredFeatures, LicenseVersion version)
        {
            Trace.LogEnter("ProductLicenseSpecification", "CheckForExactMatchingFeatures");
            var actualFeatures = new List<FeatureName>();

            string featureLines = GetFeatureLines();
            // Finds every "INCREMENT name pspd version" entry, ignoring case; for "INCREMENT abc
            // pspd 4.1" group 1 is "abc" and group 2 is "4.1". The version must be one or two
            // digits without a leading zero, a dot, then one digit.
            Match matchFeatureLine = Regex.Match(featureLines, @"INCREMENT ([A-Za-z]+) pspd ([1-9][0-9]?\.[0-9])", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

            while (matchFeatureLine.Success)
            {
                FeatureName feature;
                // Enum.TryParse is case-sensitive here, so a name must match a FeatureName member
                // exactly; the first unknown name throws and stops the scan.
                if (!Enum.TryParse(matchFeatureLine.Groups[1].Value, out feature))
                {
                    throw new IncorrectFeaturesInProductException(matchFeatureLine.Groups[1].Value + " feature is not supported in SpeechExec.");
                }

                // The captured version is compared as text with version.Version, so both must be
                // written the same way.
                if (matchFeatureLine.Groups[2].Value != version.Version)
                {
                    throw new IncorrectFeaturesInProductException(matchFeatureLine.Groups[2].Value + " feature has incorrect version.");
                }

                actualFeatures.Add(feature);

                matchFeatureLine = matchFeatureLine.NextMatch();
            }

            // After every entry passed, the collected names are compared with requiredFeatures
            // through CollectionsEqual; with no INCREMENT entries the list is empty.
            if (!requiredFeatures.CollectionsEqual(actualFeatures))
            {
                throw new IncorrectFeaturesInProductException("The product does not have the proper feature set.");
            }
        }

        /// <summary>
        /// Builds a multi-line report of all specification fields between two dashed rules; each
        /// getter is a fresh native call, and the ID getters and GetFeatureLines run twice, once
        /// for the emptiness check and once for the text.
        /// </summary>
        public override string ToString()
        {
            var buffer = new StringBuilder();

            buffer.AppendLine("----------------------------------------------------------------------------------------------------------------------------------------");

            var trustFlags = GetTrustFlags();

            buffer.Append("Trust Flags: ");

            // The fully trusted value is printed as such; otherwise the report names each missing
            // bit among restore, host and time, and first keeps a comma from preceding the first
            // name.
            if (trustFlags == TrustFlags.FullyTrusted)
            {
                buffer.AppendLine("FULLY TRUSTED");
            }
            else
            {
                bool first = true;

                buffer.Append("**BROKEN**");

                if ((trustFlags & TrustFlags.TrustRestore) != TrustFlags.TrustRestore)
                {
                    buffer.Append("RESTORE");
                    first = false;
                }

                if ((trustFlags & TrustFlags.TrustHost) != TrustFlags.TrustHost)
                {
                    if (!first) buffer.Append(", ");

                    buffer.Append("HOST");
                    first = false;
                }

                if ((trustFlags & TrustFlags.TrustTime) != TrustFlags.TrustTime)
                {
                    if (!first) buffer.Append(", ");

                    buffer.Append("TIME");
                    first = false;
                }
                buffer.AppendLine();
            }

            var fulfillmentType = GetFulfillmentType();

            // A native value beyond UnitTest is reported as Unknown instead of being passed to
            // GetDescriptionForEnum as it is.
            if (fulfillmentType > FulfillmentTypes.UnitTest)
            {
                fulfillmentType = FulfillmentTypes.Unknown;
            }

            buffer.AppendLine("Fulfillment Type: " + CommonLibrary.GetDescriptionForEnum(fulfillmentType).ToUpper());
            buffer.AppendLine("Status: " + (IsDisabled() ? "**DISABLED**" : "ENABLED"));
            buffer.AppendLine("Fulfillment ID: " + (!string.IsNullOrEmpty(GetFulfillmentId()) ? GetFulfillmentId() : "NONE"));
            buffer.AppendLine("Entitlement ID: " + (!string.IsNullOrEmpty(GetEntitlementId()) ? GetEntitlementId() : "NONE"));
            buffer.AppendLine("Product ID: " + (!string.IsNullOrEmpty(GetProductId()) ? GetProductId() : "NONE"));
            buffer.AppendLine("Suite ID: " + (!string.IsNullOrEmpty(GetSuiteId()) ? GetSuiteId() : "NONE"));

            buffer.Append("Expiration date: ");
            // An empty or unparseable date is not permanent, so it falls to the else branch and
            // prints DateTime.MaxValue.
            if (IsPermanent())
            {
                buffer.AppendLine("PERMANENT");
            }
            else
            {
                // Formatting without a provider uses the current culture, so the printed month
                // abbreviation may differ from the English form the native string is parsed in.
                buffer.AppendLine(GetExpirationDate().ToString("dd-MMM-yyyy"));
            }
            buffer.AppendLine("Feature line(s):");
            buffer.AppendLine(!string.IsNullOrEmpty(GetFeatureLines()) ? GetFeatureLines() : "NONE");

            buffer.AppendLine("----------------------------------------------------------------------------------------------------------------------------------------");

            return buffer.ToString();
        }
    }
}
