/*
 * Sends a product key to a remote licensing endpoint as a small JSON body and turns the text of
 * the reply into a count of activatable items. It runs synchronously, makes one request per call
 * and keeps no state between calls.
 */
using System;
using System.IO;
using System.Net;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Model;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Licensing
{
	public class EntitlementServiceConnector
	{
		/// <summary>
		/// Synchronously queries the entitlement service for the activatable items for the given <paramref name="productKey"/>.
		/// </summary>
		public virtual int QueryActivatableItems( ProductKey productKey )
		{
			Trace.LogEnter( nameof( EntitlementServiceConnector ), nameof( QueryActivatableItems ) );

			var key = productKey.Key;

			var request =
				WebRequest.Create(
					@"https://licensing-functions.example/api/ckpra?code=<FUNCTION_KEY>" )
				as HttpWebRequest;
			// The cast yields null when the created request is not an HTTP request, so this throws
			// before any data is sent.
			if ( request == null ) throw new NullReferenceException( "request is not a http request" );

			request.Method = "POST";
			request.ContentType = "application/json";
			// The timeout is in milliseconds, so 30000 is 30 seconds.
			request.Timeout = 30000;
			request.KeepAlive = true;

			using ( var streamWriter = new StreamWriter( request.GetRequestStream() ) )
			{
				// For key ABC the body is { "res1": "ABC" }.
				var json = "{ \"res1\": \"" + key + "\" }";

				//write the data to the request body
				streamWriter.Write( json );
				streamWriter.Flush();
				streamWriter.Close();
			}

			var response = request.GetResponse() as HttpWebResponse;

			// A reply that is not an HTTP response counts as zero activations.
			if ( response == null ) return 0;
			if ( response.StatusCode != HttpStatusCode.OK )
				throw new Exception( string.Format( @"Querying number of remaining activations failed. Response status code: {0}",
					response.StatusCode ) );

			using ( var streamReader = new StreamReader( response.GetResponseStream() ) )
			{
				// Trim strips surrounding quotes, so a body of "5" is parsed from 5.
				var numberOfActivations = NumberHelper.innerStringToInt(
					streamReader.ReadToEnd().Trim( '"' ) );

				return numberOfActivations;
			}
		}
	} // Class
} // Namespace
