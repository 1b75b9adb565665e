using System;
using System.IO;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.Core.IO;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Model;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Resources;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Licensing
{
	/// <summary>
	/// Creates the license-related files. 
	/// </summary>
	public class LicenseRelatedFileCreator
	{
		internal const string FaxPhoneActivationFileName = "SpeechExecOfflineActivation";

		/// <summary>
		/// Generates a temp short code asr file for the chosen product.
		/// </summary>
		internal virtual string GenerateTempShortCodeAsrForProduct(ProductInfo product)
		{
			Trace.LogEnter(nameof(LicenseRelatedFileCreator), nameof(GenerateTempShortCodeAsrForProduct));

			var resourceName = $@"{product.Name}_{product.LicenseVersion.Version.Replace( '.', '_' )}_SC";
			var asrAsBytes = AsrResources.ResourceManager.GetObject(resourceName) as byte[];

			return ObjectFactory.GetInstance<CoreIOOperation>( true ).CreateTempFile( asrAsBytes );
		}

		/// <summary>
		/// Generates a temp trial file for the chosen product.
		/// </summary>
		internal virtual string GenerateTempTrialAsrForProduct(ProductInfo product)
		{
			Trace.LogEnter(nameof(LicenseRelatedFileCreator), nameof(GenerateTempTrialAsrForProduct));

			var resourceName = $@"{product.Name}_{product.LicenseVersion.Version.Replace( '.', '_' )}_Trial";
			var asrAsBytes = AsrResources.ResourceManager.GetObject(resourceName) as byte[];

			return ObjectFactory.GetInstance<CoreIOOperation>( true ).CreateTempFile( asrAsBytes );
		}

		/// <summary>
		/// Generates a file with customer information and short code that can be used for offline activation and returns its path.
		/// The file is saved to the documents folder of the windows user.
		/// </summary>
		internal virtual string GenerateFileForOfflineActivationWithFaxOrPhone(CustomerInfo customerInfo, string productKey, string shortCode)
		{
			Trace.LogEnter(nameof(LicenseRelatedFileCreator), nameof(GenerateFileForOfflineActivationWithFaxOrPhone));

			var fileContent = CreateOfflineActivationContent( Strings.OfflineActivationFaxPhoneTemplate, customerInfo, productKey,
				shortCode );
			var coreIOOperation = ObjectFactory.GetInstance<CoreIOOperation>( true );
			var fileName =
				Path.Combine(
					coreIOOperation.GetSpecialFolderPath( Environment.SpecialFolder.Personal ),
					FaxPhoneActivationFileName + DateTime.Now.ToString( "yyyyMMddHHmmss" ) + ".txt" );
			coreIOOperation.CreateFile(
				fileName,
				fileContent );
			return fileName;
		}

		internal virtual string CreateOfflineActivationContent(string template, CustomerInfo customerInfo, string productKey, string shortCode)
		{
			Trace.LogEnter(nameof(LicenseRelatedFileCreator), nameof(CreateOfflineActivationContent), "{0}", template);

			return template.Replace(@"[Name]", customerInfo.FirstName + " " + customerInfo.LastName)
				.Replace(@"[Email]", customerInfo.Email)
				.Replace(@"[CompanyName]", customerInfo.CompanyName)
				.Replace(@"[Country]", customerInfo.CountryCode)
				.Replace(@"[FieldOfProfession]", customerInfo.FieldOfProfessionCode)
				.Replace(@"[ProductKey]", productKey)
				.Replace(@"[ActivationRequestCode]", shortCode);
		}
	} // Class
} // Namespace
