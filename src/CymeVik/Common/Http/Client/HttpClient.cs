/*
 * Sends JSON HTTP requests through one shared client, built in the static constructor with a retry
 * handler wrapped around the default handler. Each public method builds its request with
 * CreateRequest, which adds the headers and, when data is given, a UTF-8 JSON body. SendAndReceive
 * sends the request and throws HttpException on a non-success status. Otherwise it returns the
 * body either as a string or deserialized from JSON. Delete and GetResponse send their requests
 * directly instead.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using CymeVik.Web.UI.Utils;

namespace CymeVik.Common.Http.Client
{
	public static class HttpClient
	{
		private static readonly System.Net.Http.HttpClient Client;

		static HttpClient() {
			var comprehensiveSecurityProtocols = ( SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12 );
			// ServicePointManager.SecurityProtocol is process-wide, so this setting runs once on
			// first use of the class and applies to every other connection in the process.
			ServicePointManager.SecurityProtocol = comprehensiveSecurityProtocols;

			var handler = new HttpRequestRetryHandler( 3, 500 ) { InnerHandler = new HttpClientHandler() };
			Client = new System.Net.Http.HttpClient( handler );
		}

		public static async Task Delete( string url, IEnumerable<HttpHeader> headers = null ) {
			var request = CreateRequest<object>( HttpMethod.Delete, url, null, headers );
			var response = await Client.SendAsync( request ).ConfigureAwait( false );
			// The body is never read here, so the exception carries null content.
			if( !response.IsSuccessStatusCode ) {
				throw new HttpException( HttpMethod.Delete, response.ReasonPhrase, response.StatusCode, url, null );
			}
		}

		public static async Task<TReturn> Get<TReturn>( string url, IEnumerable<HttpHeader> headers = null ) {
			return await SendAndReceive<object, TReturn>( HttpMethod.Get, url, null, headers ).ConfigureAwait( false );
		}

		public static async Task<string> Get( string url, IEnumerable<HttpHeader> headers = null ) {
			return await SendAndReceive<object, string>( HttpMethod.Get, url, null, headers ).ConfigureAwait( false );
		}

		public static async Task<HttpResponseMessage> GetResponse( string url, IEnumerable<HttpHeader> headers = null,
			HttpCompletionOption completionOption = HttpCompletionOption.ResponseContentRead,
			CancellationToken cancellationToken = new CancellationToken() ) {
			var request = CreateRequest<object>( HttpMethod.Get, url, null, headers );
			// Returns the response without checking its status, and the caller owns and disposes
			// it.
			return await Client.SendAsync( request, completionOption, cancellationToken ).ConfigureAwait( false );
		}

		public static async Task<TReturn> Post<TData, TReturn>( string url, TData data, params HttpHeader[] headers )
			where TData : class {
			return await SendAndReceive<TData, TReturn>( HttpMethod.Post, url, data, headers ).ConfigureAwait( false );
		}

		public static async Task<TReturn> Put<TData, TReturn>( string url, TData data, IEnumerable<HttpHeader> headers = null )
			where TData : class {
			return await SendAndReceive<TData, TReturn>( HttpMethod.Put, url, data, headers ).ConfigureAwait( false );
		}

		private static async Task<TReturn> SendAndReceive<TData, TReturn>( HttpMethod method, string url, TData data,
			IEnumerable<HttpHeader> headers = null ) where TData : class {
			var request = CreateRequest( method, url, data, headers );
			var response = await Client.SendAsync( request ).ConfigureAwait( false );
			// The body is read before the status check so that error responses carry their content
			// into HttpException.
			var responseString = await response.Content.ReadAsStringAsync().ConfigureAwait( false );
			if( !response.IsSuccessStatusCode ) {
				throw new HttpException( method, response.ReasonPhrase, response.StatusCode, url, responseString );
			}

			// String results skip JSON parsing, so Get(url) returns the raw body even when it is
			// not JSON.
			if( typeof( TReturn ) == typeof( string ) ) {
				return (TReturn)(object)responseString;
			}

			var responseData = JsonUtils.FromJson<TReturn>( responseString, true );
			return responseData;
		}

		private static HttpRequestMessage CreateRequest<TData>( HttpMethod method, string url, TData data,
			IEnumerable<HttpHeader> headers = null ) where TData : class {
			var request = new HttpRequestMessage( method, url );
			AddHeadersToRequest( headers, request );

			// Null data, as Get and Delete pass, leaves the request with no content.
			if( data != null ) {
				AddContentToRequest( data, request );
			}

			return request;
		}

		private static void AddContentToRequest<TData>( TData data, HttpRequestMessage request ) {
			var json = JsonUtils.ToJson( data, true, true );
			request.Content = new StringContent( json, Encoding.UTF8, "application/json" );
		}

		private static void AddHeadersToRequest( IEnumerable<HttpHeader> headers, HttpRequestMessage request ) {
			if( headers == null ) {
				return;
			}

			foreach( var header in headers ) {
				// HttpRequestHeaders.Add rejects content headers such as Content-Type. A repeated
				// name adds another value instead of replacing the first one.
				request.Headers.Add( header.Name, header.Value );
			}
		}
	}
}
