using System;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Enums;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Licensing.Native;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Model;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Licensing
{
	/// <summary>
	/// This class is a wrapper around the ApplicationActivation class for performing activations.
	/// </summary>
	public class ActivationPerformer
	{
		#region Data members

		private CommonLibrary _appLibrary;
		private string _serverAddress;

		#endregion

		#region Events

		internal Action<string, int> ProgressChanged;

		#endregion

		#region Constructors

		internal ActivationPerformer( CommonLibrary appLibrary )
		{
			Trace.LogEnter( nameof( ActivationPerformer ), nameof( ActivationPerformer ) );

			_appLibrary = appLibrary;
		}

		#endregion

		#region Properties

		public ProductInfo Product { get; internal set; }

		public ActivationResult Result { get; private set; }

		#endregion

		#region Methods

		#region Short codes

		/// <summary>
		/// Returns the Short Code that was being generated last time for this Asr.
		/// </summary>
		/// <param name="asrFilePath">The (full) name of the asr for which to get the short code.</param>
		/// <returns>The short code for a given Asr.</returns>
		public virtual string GetPendingShortCode( string asrFilePath )
		{
			Trace.LogEnter( nameof( ActivationPerformer ), nameof( GetPendingShortCode ), "{0}", asrFilePath );

			ApplicationActivation appActivation = null;
			try
			{
				appActivation = ObjectFactory.GetInstance<ApplicationActivation>( false, _appLibrary );
				return appActivation.ShortCodePending( asrFilePath );
			}
			catch
			{
				return null;
			}
			finally
			{
				appActivation?.Dispose();
			}
		}

		/// <summary>
		/// Validates the asr file and generates an identification (short-code) token.
		/// </summary>
		/// <param name="asrFilePath">The (full) name of the asr for which to generate the short code.</param>
		internal virtual string GenerateShortCode( string asrFilePath )
		{
			Trace.LogEnter( nameof( ActivationPerformer ), nameof( GenerateShortCode ), "{0}", asrFilePath );

			ApplicationActivation appActivation = null;
			try
			{
				appActivation = ObjectFactory.GetInstance<ApplicationActivation>( false, _appLibrary );
				return appActivation.ShortCodeGenerate( asrFilePath );
			}
			finally
			{
				appActivation?.Dispose();
			}
		}

		internal virtual void CancelPendingShortCode( string asrFilePath )
		{
			Trace.LogEnter( nameof( ActivationPerformer ), nameof( CancelPendingShortCode ), "{0}", asrFilePath );

			ApplicationActivation appActivation = null;

			try
			{
				appActivation = ObjectFactory.GetInstance<ApplicationActivation>( false, _appLibrary );

				appActivation.ShortCodeCancel( asrFilePath );
			}
			finally
			{
				appActivation?.Dispose();
			}
		}

		internal virtual void ProcessResponseCode( string responseCode )
		{
			Trace.LogEnter( nameof( ActivationPerformer ), nameof( ProcessResponseCode ), "{0}", responseCode );

			ApplicationActivation appActivation = null;

			try
			{
				appActivation = ObjectFactory.GetInstance<ApplicationActivation>( false, _appLibrary );

				appActivation.ProcessResponseCode( responseCode );
			}
			finally
			{
				appActivation?.Dispose();
			}
		}

		#endregion

		#region Online Activation

		public virtual void Activate( string serverAddress, ProductInfo product, CustomerInfo customerInfo )
		{
			Trace.LogEnter( nameof( ActivationPerformer ), nameof( Activate ), "{0}", serverAddress );

			_serverAddress = serverAddress;
			Product = product;

			ApplicationActivation appActivation = null;

			try
			{
				SetCommunicationDetails();
				appActivation = CreateActivationClient( customerInfo );
				appActivation.SendActivationRequest();
			}
			finally
			{
				appActivation?.Dispose();
			}
		}

		#endregion

		#region Entitlement Service Activation

		/// <summary>
		/// Used by the New Licensing Entitlement Service to create the activation request that is transmitted via an XmlHttpRequest (the input is returned in a dedicated class).
		/// </summary>
		internal CreateActivationRequestResult CreateActivationRequest( string serverAddress, ProductInfo product, CustomerInfo customerInfo )
		{
			_serverAddress = serverAddress;
			Product = product;
			var result = CreateActivationRequestResult.Empty();

			ApplicationActivation appActivation = null;
			try
			{
				SetCommunicationDetails();
				appActivation = CreateActivationClient( customerInfo );
				result = CreateActivationRequestResult.FromString( appActivation.CreateRequest() );
			}
			finally
			{
				appActivation?.Dispose();
			}

			return result;
		}

		#endregion

		private void SetCommunicationDetails()
		{
			Trace.LogEnter( nameof( ActivationPerformer ), nameof( SetCommunicationDetails ) );

			_appLibrary.SetActivationServer( _serverAddress );
			_appLibrary.SetCommunicationType( CommunicationTypes.OperationsServer );
		}

		private ApplicationActivation CreateActivationClient( CustomerInfo customerInfo )
		{
			Trace.LogEnter( nameof( ActivationPerformer ), nameof( CreateActivationClient ) );

			ApplicationActivation appActivation = ObjectFactory.GetInstance<ApplicationActivation>( false, _appLibrary );
			if ( customerInfo != null )
			{
				appActivation.SetVendorDataWithXmlEscaping( "FirstName", customerInfo.FirstName );
				appActivation.SetVendorDataWithXmlEscaping( "LastName", customerInfo.LastName );
				appActivation.SetVendorDataWithXmlEscaping( "EmailAddress", customerInfo.Email );
				appActivation.SetVendorDataWithXmlEscaping( "FieldOfProfession", customerInfo.FieldOfProfessionCode );
				appActivation.SetVendorDataWithXmlEscaping( "CompanyName", customerInfo.CompanyName );
				appActivation.SetVendorDataWithXmlEscaping( "Country", customerInfo.CountryCode );
				appActivation.SetVendorDataWithXmlEscaping( "AllowAdvertisementBool", ( customerInfo.AllowAdvertisement != 0 ).ToString().ToLower() );
				appActivation.SetExpirationDate( string.Format( @"31-dec-{0}", DateTime.Now.AddYears( 1 ).Year ) );
			}
			appActivation.SetActivationId( Product.ProductKey.Key );
			return appActivation;
		}

		#endregion
	} // Class

	/// <summary>
	/// Used by the New Licensing Entitlement Service to create the activation request that is transmitted via an XmlHttpRequest (the input is returned in a dedicated class).
	/// </summary>
	internal struct CreateActivationRequestResult
	{
		internal string ActivationXMLContent { get; private set; }

		internal static CreateActivationRequestResult Empty()
		{
			return new CreateActivationRequestResult();
		}

		internal static CreateActivationRequestResult FromString( string v )
		{
			return new CreateActivationRequestResult { ActivationXMLContent = v };
		}
	}
} // Namespace
