/*
 * Builds fixed tables of licensable products, each a ProductInfo holding a version, a product name
 * and its feature names, and answers lookups against them for the worklist licensing code. The
 * constructor fills an old-products table and a current-products table keyed by LicenseVersion,
 * copies their keys into version lists, and then builds a map from four products to their update
 * products. Most queries read only the current table: by product type, by product name, by
 * feature, or by a product key string that is first checked against major version 11. The key
 * lookup stores the parsed key on the matched table entry, so that entry's state is shared by
 * every later caller.
 */
using Zentevik.GALNENIA.SpeechExec.Common.Enums;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Enums;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Model;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Versioning;
using System;
using System.Collections.Generic;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Constants
{
	public class ExistingVersionsOfProducts
	{
		/// <summary>
		/// Current products per version: 7.0, 8.0 and 10.0 hold only ExtenderDictation, while 11.0
		/// holds ExtenderDictation, ExtenderTranscription, OutpatientMedicalTypist and
		/// InpatientMedicalTypist. Every query method below reads this table.
		/// </summary>
		private Dictionary<LicenseVersion, List<ProductInfo>> _existingProducts;
		/// <summary>
		/// Earlier product sets for 7.0, 7.2, 8.0 and 10.0. Within this class it is read only to
		/// build _oldVersionNumbers.
		/// </summary>
		private Dictionary<LicenseVersion, List<ProductInfo>> _oldProducts;
		private List<LicenseVersion> _oldVersionNumbers;
		private List<LicenseVersion> _existingVersionNumbers;
		/// <summary>
		/// Maps PSDictation, OutpatientMedicalTypist, PSTranscription and InpatientMedicalTypist to
		/// their matching update product names.
		/// </summary>
		private Dictionary<ProductName, ProductName> _updateProductRelations;
		/// <summary>
		/// These shared instances are the dictionary keys. A lookup with another LicenseVersion
		/// object matches only if LicenseVersion's equality says so.
		/// </summary>
		public static readonly LicenseVersion Version70 = new LicenseVersion("7.0");
		public static readonly LicenseVersion Version72 = new LicenseVersion("7.2");
		public static readonly LicenseVersion Version80 = new LicenseVersion("8.0");
		public static readonly LicenseVersion Version100 = new LicenseVersion("10.0");
		public static readonly LicenseVersion Version110 = new LicenseVersion("11.0");

		/// <summary>
		/// Returns the field's list itself, not a copy, so a caller that changes it changes this
		/// instance's data.
		/// </summary>
		public List<LicenseVersion> OldVersionNumbers
		{
			get { return this._oldVersionNumbers; }
		}

		public List<LicenseVersion> ExistingVersionNumbers
		{
			get { return this._existingVersionNumbers; }
		}

		public Dictionary<ProductName, ProductName> UpdateProductRelations
		{
			get { return this._updateProductRelations; }
		}

		/// <summary>
		/// Resolves the instance through ObjectFactory.GetInstance with the argument true. Each
		/// read of the property makes that factory call again.
		/// </summary>
		public static ExistingVersionsOfProducts I
		{
			get
			{
				return ObjectFactory.GetInstance<ExistingVersionsOfProducts>(true);
			}
		}

		/// <summary>
		/// The order matters: GetVersionNumbers reads the dictionaries that GetProducts creates,
		/// and would fail on null dictionaries if it ran first.
		/// </summary>
		public ExistingVersionsOfProducts()
		{
			Trace.LogEnter(nameof(ExistingVersionsOfProducts), nameof(ExistingVersionsOfProducts));

			this.GetProducts();
			this.GetVersionNumbers();
			this.InitializeUpdateProductRelations();
		}

		private void GetProducts()
		{
			Trace.LogEnter(nameof(ExistingVersionsOfProducts), nameof(GetProducts));

			// Each version key may be added only once, because Dictionary.Add throws on a
			// duplicate key.
			this._oldProducts = new Dictionary<LicenseVersion, List<ProductInfo>>();
			List<ProductInfo> oldProductsForVersion72 = new List<ProductInfo>();
			oldProductsForVersion72.Add(new ProductInfo(Version72, ProductName.ExtenderDictation, new FeatureName[] { FeatureName.SDBI }));
			oldProductsForVersion72.Add(new ProductInfo(Version72, ProductName.ExtenderTranscription, new FeatureName[] { FeatureName.STBI }));
			oldProductsForVersion72.Add(new ProductInfo(Version72, ProductName.PSDictation, new FeatureName[] { FeatureName.PDBI }));
			oldProductsForVersion72.Add(new ProductInfo(Version72, ProductName.PSTranscription, new FeatureName[] { FeatureName.PTBI }));
			oldProductsForVersion72.Add(new ProductInfo(Version72, ProductName.PowerSpeechDictation, new FeatureName[] { FeatureName.PDSR }));
			oldProductsForVersion72.Add(new ProductInfo(Version72, ProductName.PowerSpeechTranscription, new FeatureName[] { FeatureName.PTSR }));
			oldProductsForVersion72.Add(new ProductInfo(Version72, ProductName.OutpatientMedicalTypist, new FeatureName[] { FeatureName.PDBI, FeatureName.PDSR }));
			oldProductsForVersion72.Add(new ProductInfo(Version72, ProductName.InpatientMedicalTypist, new FeatureName[] { FeatureName.PTBI, FeatureName.PTSR }));
			this._oldProducts.Add(Version72, oldProductsForVersion72);

			List<ProductInfo> oldProductsForVersion70 = new List<ProductInfo>();
			oldProductsForVersion70.Add(new ProductInfo(Version70, ProductName.ExtenderTranscription, new FeatureName[] { FeatureName.STBI }));
			oldProductsForVersion70.Add(new ProductInfo(Version70, ProductName.PSDictation, new FeatureName[] { FeatureName.PDBI }));
			oldProductsForVersion70.Add(new ProductInfo(Version70, ProductName.PSTranscription, new FeatureName[] { FeatureName.PTBI }));
			oldProductsForVersion70.Add(new ProductInfo(Version70, ProductName.PowerSpeechDictation, new FeatureName[] { FeatureName.PDSR }));
			oldProductsForVersion70.Add(new ProductInfo(Version70, ProductName.PowerSpeechTranscription, new FeatureName[] { FeatureName.PTSR }));
			oldProductsForVersion70.Add(new ProductInfo(Version70, ProductName.OutpatientMedicalTypist, new FeatureName[] { FeatureName.PDBI, FeatureName.PDSR }));
			oldProductsForVersion70.Add(new ProductInfo(Version70, ProductName.InpatientMedicalTypist, new FeatureName[] { FeatureName.PTBI, FeatureName.PTSR }));
			this._oldProducts.Add(Version70, oldProductsForVersion70);

			List<ProductInfo> oldProductsForVersion80 = new List<ProductInfo>();
			oldProductsForVersion80.Add(new ProductInfo(Version80, ProductName.ExtenderTranscription, new FeatureName[] { FeatureName.STBI }));
			oldProductsForVersion80.Add(new ProductInfo(Version80, ProductName.PSDictation, new FeatureName[] { FeatureName.PDBI }));
			oldProductsForVersion80.Add(new ProductInfo(Version80, ProductName.PSTranscription, new FeatureName[] { FeatureName.PTBI }));
			oldProductsForVersion80.Add(new ProductInfo(Version80, ProductName.PowerSpeechDictation, new FeatureName[] { FeatureName.PDSR }));
			oldProductsForVersion80.Add(new ProductInfo(Version80, ProductName.PowerSpeechTranscription, new FeatureName[] { FeatureName.PTSR }));
			oldProductsForVersion80.Add(new ProductInfo(Version80, ProductName.OutpatientMedicalTypist, new FeatureName[] { FeatureName.PDBI, FeatureName.PDSR }));
			oldProductsForVersion80.Add(new ProductInfo(Version80, ProductName.InpatientMedicalTypist, new FeatureName[] { FeatureName.PTBI, FeatureName.PTSR }));
			this._oldProducts.Add(Version80, oldProductsForVersion80);

			List<ProductInfo> oldProductsForVersion100 = new List<ProductInfo>();
			oldProductsForVersion100.Add(new ProductInfo(Version100, ProductName.ExtenderTranscription, new FeatureName[] { FeatureName.STBI }));
			oldProductsForVersion100.Add(new ProductInfo(Version100, ProductName.OutpatientMedicalTypist, new FeatureName[] { FeatureName.PDBI, FeatureName.PDSR }));
			oldProductsForVersion100.Add(new ProductInfo(Version100, ProductName.InpatientMedicalTypist, new FeatureName[] { FeatureName.PTBI, FeatureName.PTSR }));
			oldProductsForVersion100.Add(new ProductInfo(Version100, ProductName.OutpatientMedTypPlauderle, new FeatureName[] { FeatureName.PDBI, FeatureName.PDSR, FeatureName.PDDR }));
			oldProductsForVersion100.Add(new ProductInfo(Version100, ProductName.InpatientMedTypPlauderle, new FeatureName[] { FeatureName.PTBI, FeatureName.PTSR, FeatureName.PTDR }));
			this._oldProducts.Add(Version100, oldProductsForVersion100);

			this._existingProducts = new Dictionary<LicenseVersion, List<ProductInfo>>();
			List<ProductInfo> productsForVersion70 = new List<ProductInfo>();
			productsForVersion70.Add(new ProductInfo(Version70, ProductName.ExtenderDictation, new FeatureName[] { FeatureName.SDBI }));
			this._existingProducts.Add(Version70, productsForVersion70);

			List<ProductInfo> productsForVersion80 = new List<ProductInfo>();
			productsForVersion80.Add(new ProductInfo(Version80, ProductName.ExtenderDictation, new FeatureName[] { FeatureName.SDBI }));
			this._existingProducts.Add(Version80, productsForVersion80);

			List<ProductInfo> productsForVersion100 = new List<ProductInfo>();
			productsForVersion100.Add(new ProductInfo(Version100, ProductName.ExtenderDictation, new FeatureName[] { FeatureName.SDBI }));
			this._existingProducts.Add(Version100, productsForVersion100);

			List<ProductInfo> productsForVersion110 = new List<ProductInfo>();
			productsForVersion110.Add(new ProductInfo(Version110, ProductName.ExtenderDictation, new FeatureName[] { FeatureName.SDBI }));
			productsForVersion110.Add(new ProductInfo(Version110, ProductName.ExtenderTranscription, new FeatureName[] { FeatureName.STBI }));
			productsForVersion110.Add(new ProductInfo(Version110, ProductName.OutpatientMedicalTypist, new FeatureName[] { FeatureName.PDBI, FeatureName.PDSR }));
			productsForVersion110.Add(new ProductInfo(Version110, ProductName.InpatientMedicalTypist, new FeatureName[] { FeatureName.PTBI, FeatureName.PTSR }));
			this._existingProducts.Add(Version110, productsForVersion110);
		}

		private void GetVersionNumbers()
		{
			Trace.LogEnter(nameof(ExistingVersionsOfProducts), nameof(GetVersionNumbers));

			// The version lists are snapshots of the keys taken at construction. They are not tied
			// to the dictionaries afterwards.
			this._oldVersionNumbers = new List<LicenseVersion>(this._oldProducts.Keys);
			this._existingVersionNumbers = new List<LicenseVersion>(this._existingProducts.Keys);
		}

		private void InitializeUpdateProductRelations()
		{
			Trace.LogEnter(nameof(ExistingVersionsOfProducts), nameof(InitializeUpdateProductRelations));

			this._updateProductRelations = new Dictionary<ProductName, ProductName>
						       {
							       { ProductName.PSDictation, ProductName.PSDictationUpdate },
							       { ProductName.OutpatientMedicalTypist, ProductName.OutpatientMedicalTypistUpdate },
							       { ProductName.PSTranscription, ProductName.PSTranscriptionUpdate },
							       { ProductName.InpatientMedicalTypist, ProductName.InpatientMedicalTypistUpdate },
						       };

		}

		/// <summary>
		/// Returns the base product for a type at a version, or null for other types or when that
		/// version's list lacks the product. For example, Dictation at 11.0 gives
		/// OutpatientMedicalTypist, while Dictation at 7.0 gives null because that list holds only
		/// ExtenderDictation. A version missing from _existingProducts makes the indexer throw
		/// KeyNotFoundException.
		/// </summary>
		internal virtual ProductInfo GetBaseProduct(ProductType productType, LicenseVersion productVersion)
		{
			Trace.LogEnter(nameof(ExistingVersionsOfProducts), nameof(GetBaseProduct));

			switch (productType)
			{
				case ProductType.Dictation:
					return this._existingProducts[productVersion].Find(x => x.Name == ProductName.OutpatientMedicalTypist);
				case ProductType.Transcription:
					return this._existingProducts[productVersion].Find(x => x.Name == ProductName.InpatientMedicalTypist);
				case ProductType.SDK:
					return this._existingProducts[productVersion].Find(x => x.Name == ProductName.ExtenderDictation);
				case ProductType.GspTranscription:
					return this._existingProducts[productVersion].Find(x => x.Name == ProductName.ExtenderTranscription);
				default:
					return null;
			}
		}

		/// <summary>
		/// Returns the first product in the version's list whose name matches any of the three
		/// names for the type. At 11.0 only OutpatientMedicalTypist or InpatientMedicalTypist can
		/// match, since the other names are not in that list. SDK and GspTranscription return null.
		/// </summary>
		internal virtual ProductInfo GetSRProduct(ProductType productType, LicenseVersion productVersion)
		{
			Trace.LogEnter(nameof(ExistingVersionsOfProducts), nameof(GetSRProduct));

			switch (productType)
			{
				case ProductType.Dictation:
					return this._existingProducts[productVersion].Find(x => x.Name == ProductName.PowerSpeechDictation || x.Name == ProductName.OutpatientMedicalTypist || x.Name == ProductName.OutpatientMedTypPlauderle);
				case ProductType.Transcription:
					return this._existingProducts[productVersion].Find(x => x.Name == ProductName.PowerSpeechTranscription || x.Name == ProductName.InpatientMedicalTypist || x.Name == ProductName.InpatientMedTypPlauderle);
				default:
					return null;
			}
		}

		internal virtual ProductInfo GetSupportedProductByKey(string productKeyString)
		{
			Trace.LogEnter(nameof(ExistingVersionsOfProducts), nameof(GetSupportedProductByKey), "{0}", productKeyString);

			// Builds the ProductKey from the raw string through ObjectFactory, passing false. Its
			// Version decides which product list is searched.
			ProductKey productKey = ObjectFactory.GetInstance<ProductKey>(false, productKeyString);

			LicenseVersion version = productKey.Version;
			// Rejects keys whose major version differs from 11, or whose version is null, before
			// the table is indexed.
			if (!IsLicenseVersionSupported(version))
			{
				return null;
			}

			// Returns the first product, in list order, for which the key reports Valid. If none
			// does, the method falls through to null.
			foreach (var product in this._existingProducts[version])
			{
				if (ProductKeyValidationResult.Valid == productKey.IsValidForProduct(product.Name))
				{
					// This writes onto the ProductInfo held in _existingProducts, so any later
					// lookup that returns this entry carries the same key.
					product.ProductKey = productKey;
					return product;
				}
			}

			return null;
		}

		/// <summary>
		/// Gives the base feature for each of the four product types, the same feature each base
		/// product carries at 11.0. Any other type throws ArgumentException.
		/// </summary>
		internal virtual FeatureName GetBaseFeatureNameForProductType(ProductType productType)
		{
			Trace.LogEnter(nameof(ExistingVersionsOfProducts), nameof(GetBaseFeatureNameForProductType));

			switch (productType)
			{
				case ProductType.Dictation:
					return FeatureName.PDBI;
				case ProductType.Transcription:
					return FeatureName.PTBI;
				case ProductType.SDK:
					return FeatureName.SDBI;
				case ProductType.GspTranscription:
					return FeatureName.STBI;
				default:
					throw new ArgumentException("Invalid product type: " + productType.ToString());
			}
		}

		/// <summary>
		/// Only Dictation and Transcription have a speech-recognition feature. SDK and
		/// GspTranscription throw ArgumentException here, unlike GetSRProduct, which returns null
		/// for them.
		/// </summary>
		internal virtual FeatureName GetSRFeatureNameForProductType(ProductType productType)
		{
			Trace.LogEnter(nameof(ExistingVersionsOfProducts), nameof(GetSRFeatureNameForProductType));

			switch (productType)
			{
				case ProductType.Dictation:
					return FeatureName.PDSR;
				case ProductType.Transcription:
					return FeatureName.PTSR;
				default:
					throw new ArgumentException("Invalid product type: " + productType.ToString());
			}
		}

		/// <summary>
		/// Returns PDDR or PTDR, the third feature of the 10.0 Plauderle products in the old table.
		/// No current product carries either feature, so GetProductsByFeature finds nothing for
		/// them.
		/// </summary>
		internal virtual FeatureName GetDragonSDKFeatureNameForProductType(ProductType productType)
		{
			Trace.LogEnter(nameof(ExistingVersionsOfProducts), nameof(GetDragonSDKFeatureNameForProductType));

			switch (productType)
			{
				case ProductType.Dictation:
					return FeatureName.PDDR;
				case ProductType.Transcription:
					return FeatureName.PTDR;
				default:
					throw new ArgumentException("Invalid product type: " + productType.ToString());
			}
		}

		/// <summary>
		/// Collects every product at the version whose feature list contains the feature, as a new
		/// array. An unknown version gives an empty array instead of throwing. For example, PDBI at
		/// 11.0 yields only OutpatientMedicalTypist.
		/// </summary>
		internal virtual ProductInfo[] GetProductsByFeature(FeatureName feature, LicenseVersion version)
		{
			Trace.LogEnter(nameof(ExistingVersionsOfProducts), nameof(GetProductsByFeature));

			var productInfoList = new List<ProductInfo>();

			if (this._existingProducts.ContainsKey(version))
			{
				foreach (var product in this._existingProducts[version])
				{
					foreach (FeatureName productFeaturName in product.Features)
					{
						if (feature == productFeaturName)
						{
							productInfoList.Add(product);
							// Stops scanning this product's features once one matches, so a
							// product is added at most once.
							break;
						}
					}
				}
			}

			return productInfoList.ToArray();
		}

		/// <summary>
		/// Compares only the part before the first dot: "11.0" becomes "11" and "7.2" becomes "7".
		/// The result comes from StringHelper.compare on those two strings with false as its third
		/// argument. A null version returns false.
		/// </summary>
		internal virtual bool IsLicenseVersionSupported(LicenseVersion version)
		{
			Trace.LogEnter(nameof(ExistingVersionsOfProducts), nameof(IsLicenseVersionSupported));

			// A string without a dot makes IndexOf return -1, and String.Remove throws
			// ArgumentOutOfRangeException for that.
			Func<string, string> removeExtraPathFromVersionNumber = (ver) => ver.Remove(ver.IndexOf('.'));

			if (version != null)
			{
				string majorVersionToCheck = removeExtraPathFromVersionNumber(version.Version);
				string majorVersionsList = removeExtraPathFromVersionNumber("11.0");
				return StringHelper.compare(majorVersionsList, majorVersionToCheck, false);
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Returns null when the name is absent from that version's list. A version missing from
		/// _existingProducts throws KeyNotFoundException.
		/// </summary>
		internal virtual ProductInfo GetProductByVersionAndName(LicenseVersion version, ProductName productName)
		{
			Trace.LogEnter(nameof(ExistingVersionsOfProducts), "GetProductByTypeAndVersion");

			ProductInfo returnValue = this._existingProducts[version].Find(product => product.Name == productName);
			return returnValue;
		}

		/// <summary>
		/// True when the product is the object, compared with ==, that GetBaseProduct returns for
		/// the product's own type and version. A null product throws on the ProductType read, and a
		/// version absent from the table throws in GetBaseProduct.
		/// </summary>
		internal virtual bool IsSupportedBaseProduct(ProductInfo product)
		{
			Trace.LogEnter(nameof(ExistingVersionsOfProducts), nameof(IsSupportedBaseProduct));

			return product == GetBaseProduct(product.ProductType, product.LicenseVersion);
		}

		/// <summary>
		/// Gives the same names that GetBaseProduct searches for, without needing a version.
		/// Unknown types throw ArgumentException.
		/// </summary>
		internal virtual ProductName GetProductNameForSE11ProductType(ProductType productType)
		{
			Trace.LogEnter(nameof(ExistingVersionsOfProducts), nameof(GetProductNameForSE11ProductType));

			switch (productType)
			{
				case ProductType.Dictation:
					return ProductName.OutpatientMedicalTypist;
				case ProductType.Transcription:
					return ProductName.InpatientMedicalTypist;
				case ProductType.SDK:
					return ProductName.ExtenderDictation;
				case ProductType.GspTranscription:
					return ProductName.ExtenderTranscription;
				default:
					throw new ArgumentException("Invalid product type: " + productType.ToString());
			}
		}

		/// <summary>
		/// Scans the 11.0 list in its insertion order and returns the first entry whose ProductType
		/// equals the argument, or null when none does.
		/// </summary>
		internal virtual ProductInfo GetSupportedSE11ProductByProductType(ProductType productType)
		{
			Trace.LogEnter(nameof(ExistingVersionsOfProducts), nameof(GetSupportedSE11ProductByProductType));

			foreach (var product in this._existingProducts[Version110])
			{
				if (product.ProductType == productType)
				{
					return product;
				}
			}
			return null;
		}
	}
}
