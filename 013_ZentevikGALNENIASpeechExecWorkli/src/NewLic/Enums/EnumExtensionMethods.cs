/*
 * Classifies ProductName values by the licensed features they carry and maps products to a
 * ProductType and on to a non-bundled product. GetBIProductName on a ProductName chains
 * GetProductTypeFromProductName with the ProductType overload, so it throws whenever either step
 * throws.
 */
using Zentevik.GALNENIA.SpeechExec.Common.Enums;
using System;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Enums
{
    public static class EnumExtensionMethods
    {
        /// <summary>
        /// True only for SmartMike3Std and SmartMike3Pro, both of which also appear in
        /// IsContainingSRFeature.
        /// </summary>
        public static bool IsStandaloneSRProduct(this ProductName product)
        {
            return product == ProductName.SmartMike3Std
                || product == ProductName.SmartMike3Pro;
        }

        /// <summary>
        /// Foot, FootFmaPlus, MouseFmaPlus and MouseGen3 are in both this set and
        /// IsContainingBaseFeature, so one product can report both features.
        /// </summary>
        public static bool IsContainingSRFeature(this ProductName product)
        {
            return product == ProductName.SmartMike3Std
                || product == ProductName.Foot
                || product == ProductName.SmartMike3Pro
                || product == ProductName.FootFmaPlus
                || product == ProductName.MouseFmaPlus
                || product == ProductName.MouseGen3;
        }

        public static bool IsContainingBaseFeature(this ProductName product)
        {
            return product == ProductName.Main
                || product == ProductName.Foot
                || product == ProductName.Mouse
                || product == ProductName.MainGen3
                || product == ProductName.FootFmaPlus
                || product == ProductName.MainFmaPlus
                || product == ProductName.MouseFmaPlus
                || product == ProductName.MouseGen3;
        }

        /// <summary>
        /// This is a very hacked up way to get this working as intended
        /// </summary>
        public static ProductType GetProductTypeFromProductName(this ProductName productName)
        {
            // The type is found by text: the first two characters of the enum name are compared
            // with each ProductType name, and the first exact, case-sensitive match is returned. A
            // name shorter than two characters makes Substring throw.
            string prefix = productName.ToString().Substring(0, 2);
            foreach (ProductType type in Enum.GetValues(typeof(ProductType)))
            {
                if (type.ToString() == prefix)
                {
                    return type;
                }
            }
            throw new Exception("Could not find product type for product name: " + productName.ToString());
        }

        // Product name is bundled; BI name, is non bundled
        public static ProductName GetBIProductName(this ProductName productName)
        {
            return productName.GetProductTypeFromProductName().GetBIProductName();
        }

        public static ProductName GetBIProductName(this ProductType productType)
        {
            // Only None, Standalone, Bluetooth and Expansion have a non-bundled product; any other
            // type throws.
            switch (productType)
            {
                case ProductType.None:
                    return ProductName.Main;
                case ProductType.Standalone:
                    return ProductName.Mouse;
                case ProductType.Bluetooth:
                    return ProductName.MainGen3;
                case ProductType.Expansion:
                    return ProductName.MainFmaPlus;
                default:
                    throw new Exception("BI product does not exist for product type: " + productType.ToString());
            }
        }
    }
}
