/*
 * Parses and validates 31-character product keys: a four-character product prefix, a dash, three
 * version digits, then four groups of four and one group of two, each group preceded by a dash.
 * The constructor upper-cases the text and turns the version digits into a LicenseVersion.
 * IsValidForProduct then checks version support, product prefix, layout and product match, and
 * finally a two-character checksum computed by the nested HashCalculator. Separate helpers
 * recognise the fixed common demo keys per product type and keys marked as demo by a D at index 9.
 */
#region
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Zentevik.GALNENIA.SpeechExec.Common.Enums;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Constants;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Versioning;
using Zentevik.GALNENIA.SpeechExec.Core;
#endregion

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Model {
  public class ProductKey {
    public const int KEY_LENGTH = 31;

    /// <summary>
    /// Characters 5 to 7, right after the product prefix and its dash, hold the version digits.
    /// </summary>
    private const int VERSION_START_POS = 5;
    private const int VERSION_LENGTH = 3;

    /// <summary>
    /// The checksum is the last two characters; the dash before them is excluded from hashing.
    /// </summary>
    private const int HASH_CODE_LENGTH = 2;

    private const char DEMO_PK_INDICATOR_CHAR = 'D';

    private const string BI_PK_INDICATOR = "BI";
    private const string CO_PK_INDICATOR = "CO";

    private const string DictateCommonDemoKey = "<DICTATE_DEMO_PRODUCT_KEY>";
    private const string ProDictateCommonDemoKey = "<PRO_DICTATE_DEMO_PRODUCT_KEY>";
    private const string ProDictateWithDragonCommonDemoKey = "<PRO_DICTATE_DRAGON_DEMO_PRODUCT_KEY>";
    private const string TranscribeCommonDemoKey = "<TRANSCRIBE_DEMO_PRODUCT_KEY>";
    private const string ProTranscribeCommonDemoKey = "<PRO_TRANSCRIBE_DEMO_PRODUCT_KEY>";
    private const string ProTranscribeWithDragonCommonDemoKey = "<PRO_TRANSCRIBE_DRAGON_DEMO_PRODUCT_KEY>";

    #region constructors
    public ProductKey(string key) {
      Trace.LogEnter("ProductKey", "ProductKey");
      // Null becomes an empty key, and the text is upper-cased so the StartsWith checks against
      // the upper-case enum names and the D indicator work whatever the input case.
      this.Key = (key == null ? "" : key.ToUpper());
      this.Version = GetLicenseVersion();
    }
    #endregion

    #region member information
    public string Key { get; internal set; }

    public virtual LicenseVersion Version { get; private set; }
    #endregion
    #region methods
    #region internal
    private LicenseVersion GetLicenseVersion() {
      Trace.LogEnter("ProductKey", "GetLicenseVersion");
      // Keys of the wrong length, including the empty key, have no version.
      if (this.Key.Length != KEY_LENGTH)
        return null;

      var versionString = this.Key.Substring(VERSION_START_POS, VERSION_LENGTH);
      try {
        // The first two digits lose leading zeros and the third becomes the minor part: "113"
        // gives "11.3" and "052" gives "5.2". A failed parse lands in the catch and yields null.
        var version = new LicenseVersion(versionString.Substring(0, 2).TrimStart('0') + "." + versionString[2]);

        // When the parsed version equals a known version, that known instance is returned instead
        // of the new one; otherwise the parsed version itself is returned.
        foreach (var existingVersion in ExistingVersionsOfProducts.I.ExistingVersionNumbers) {
          if (version == existingVersion)
            return existingVersion;
        }

        foreach (var existingVersion in ExistingVersionsOfProducts.I.ExistingVersionNumbers) {
          if (version == existingVersion)
            return existingVersion;
        }

        return version;
      }
      catch (Exception) {
        return null;
      }
    }
    #endregion
    #region public
    public virtual ProductKeyValidationResult IsValidForProduct(ProductName productName) {
      Trace.LogEnter("ProductKey", "IsValidForProduct");
      return IsValidForProduct(productName, false);
    }

    public virtual ProductKeyValidationResult IsValidForProduct(ProductName productName, bool isDemoProductKey) {
      Trace.LogEnter("ProductKey", "IsValidForProduct");
      // is version correct for actual installation
      if (!ExistingVersionsOfProducts.I.IsLicenseVersionSupported(Version))
        return ProductKeyValidationResult.Invalid;

      // is product correct
      bool foundProduct = false;

      // Here the key only needs to begin with the name of some ProductName member; the match with
      // the requested product is checked further down.
      foreach (ProductName knownProduct in System.Enum.GetValues(typeof(ProductName))) {
        if (this.Key.StartsWith(knownProduct.ToString())) {
          foundProduct = true;
          break;
        }
      }

      if (!foundProduct) {
        return ProductKeyValidationResult.Invalid;
      }

      // PK must have specific format: "AAAA-NNN-ABCD-AB12-AB12-AB12-AB12"
      if (!Regex.IsMatch(this.Key.Substring(8), "(-[0-9A-Z]{4}-[0-9A-Z]{4}-[0-9A-Z]{4}-[0-9A-Z]{4}-[0-9A-Z]{2})", RegexOptions.IgnoreCase)) {
        // Skipping the first 8 characters drops the prefix, dash and version digits, so the
        // pattern is tested on the dash-separated groups that follow.
        return ProductKeyValidationResult.Invalid;
      }

      // A key for another product is still accepted when it starts with the product listed for
      // productName in UpdateProductRelations.
      if (!Key.StartsWith(productName.ToString())) {
        // PK is not valid if base product types do not match
        if (!ExistingVersionsOfProducts.I.UpdateProductRelations.ContainsKey(productName) ||
          !Key.StartsWith(ExistingVersionsOfProducts.I.UpdateProductRelations[productName].ToString())) {
          // One exception: when entering generic demo PK for pro product, it has PDBI or PTBI ProductName. Then it must be valid for pro demo PK.

          bool proDemoPK = productName.ToString().EndsWith(CO_PK_INDICATOR) && isDemoProductKey;
          bool samePKProType = productName.ToString().Substring(0, 2) == Key.Substring(0, 2); // such as 'PD' for pro dictate
          bool baseProDemoPK = Key.Substring(2, 2) == BI_PK_INDICATOR; // BI from 11.3 key as 'PDBI'

          // All three must hold to continue: productName ends in CO and the caller flagged a demo
          // key, the first two letters agree, and the key's third and fourth letters are BI. For
          // example, asking for PDCO with a PDBI demo key passes, while a PTBI key is reported as
          // valid but for the wrong product.
          if (!proDemoPK || !samePKProType || !baseProDemoPK)
            return ProductKeyValidationResult.ValidButWrongProductOrVersion;
        }
      }

      // The checksum is checked last, so a key for the wrong product is reported as such before
      // its hash is examined.
      if (!ObjectFactory.GetInstance<HashCalculator>(true).IsHashCodeValidInProductKey(Key)) {
        return ProductKeyValidationResult.Invalid;
      }

      return ProductKeyValidationResult.Valid;
    }

    #region demo product keys

    /// <summary>
    /// DEMO product key shipped with Dictate SpeechExec installations
    /// </summary>
    public virtual bool IsCommonDemoKeyForProductType(ProductType productType) {
      Trace.LogEnter("ProductKey", "IsCommonDemoKeyForProductType", "productType = {0}", productType);
      // Compares the whole key, ignoring case, with the fixed demo key text for the type: PD and
      // PT accept two texts each, SD and ST one each, and any other type none.
      switch (productType) {
        case ProductType.PD:
          return (string.Compare(ProDictateCommonDemoKey, Key, ignoreCase: true) == 0)
                 || (string.Compare(ProDictateWithDragonCommonDemoKey, Key, ignoreCase: true) == 0);
        case ProductType.PT:
          return (string.Compare(ProTranscribeCommonDemoKey, Key, ignoreCase: true) == 0)
                 || (string.Compare(ProTranscribeWithDragonCommonDemoKey, Key, ignoreCase: true) == 0);
        case ProductType.SD:
          return string.Compare(DictateCommonDemoKey, Key, ignoreCase: true) == 0;
        case ProductType.ST:
          return string.Compare(TranscribeCommonDemoKey, Key, ignoreCase: true) == 0;
        default:
          return false;
      }
    }

    public virtual bool IsDemoProductKey {
      get {
        // Index 9 is the first character of the group after the version, so a D there marks a demo
        // key; keys of the wrong length are never demo keys.
        return Key.Length == KEY_LENGTH && Key[9] == DEMO_PK_INDICATOR_CHAR;
      }
    }
    #endregion
    #endregion
    #endregion

    internal class HashCalculator {
      internal virtual bool IsHashCodeValidInProductKey(string productKey) {
        Trace.LogEnter("HashCalculator", "IsHashCodeValidInProductKey");
        // For a 31-character key the first 28 characters are hashed, leaving out the final dash,
        // and the last 2 are the stored checksum.
        var productKeyWithoutHash = productKey.Substring(0, productKey.Length - HASH_CODE_LENGTH - 1);
        var productKeyHashFromPK = productKey.Substring(productKey.Length - HASH_CODE_LENGTH);

        var hashNeeded = CalculateTwoCharHash(productKeyWithoutHash);

        return productKeyHashFromPK == hashNeeded;

      }

      private string CalculateTwoCharHash(string productKeyWithoutHash) {
        Trace.LogEnter("HashCalculator", "CalculateTwoCharHash");
        var temp3 = CalculateHash(productKeyWithoutHash);

        // Folds the 32-bit FNV-1a result to 16 bits by XORing its upper half into the lower half.
        var xorStep = (temp3 >> 16) ^ temp3;

        var temp4 = xorStep & 0xFFFF;
        var hashString = "";

        // Take first 5 bits, and convert to single character
        var temp5 = (temp4 >> 5) & 0x1F;
        // The first character comes from bits 5 to 9 and the second from bits 0 to 4, each a value
        // from 0 to 31.
        hashString += ConvertNumberToAlphanum(temp5);

        // Take second 5 bits, and convert to single character
        hashString += ConvertNumberToAlphanum(temp4 & 0x1F);

        return hashString;
      }

      private uint CalculateHash(string HashString) {
        Trace.LogEnter("HashCalculator", "CalculateHash");
        uint ret;

        var dwLen = HashString.Length;

        // offset basis
        ret = 0x811c9dc5;
        // This is 32-bit FNV-1a: each UTF-16 char is XORed in, then multiplied by the prime, and
        // the product wraps modulo 2^32 because C# uint arithmetic is unchecked by default.
        for (var i = 0; i < dwLen; i++) {
          ret = ret ^ HashString[i];

          // multiply by FNV prime
          ret = ret * 0x01000193;
        }

        return ret;
      }

      private string ConvertNumberToAlphanum(uint InputNumber) {
        Trace.LogEnter("HashCalculator", "ConvertNumberToAlphanum", "{0}", InputNumber);
        string result;

        // Maps 0 to 9 to digits and 10 to 31 to letters counting from 'A': 10 gives A and 31 gives
        // V, so checksum characters stay within 0-9 and A-V.
        if (InputNumber < 10) {
          result = InputNumber.ToString();
        }
        else {
          result = ((char)(65 + (InputNumber - 10))).ToString();
        }

        return result;
      }

    }
  }
}
