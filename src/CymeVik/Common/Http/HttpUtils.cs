/*
 * Helpers for Web API responses and outgoing checks. GetMediaType maps a file name to a content
 * type, and the cacheable and non-cacheable handlers, SetContentType and the attachment header all
 * build on it. HandleCacheableResource pairs a whole-second Last-Modified time with a hashed ETag
 * and answers a matching If-Modified-Since with 304. The rest validate or fetch URLs over HTTP and
 * tell whether the current caller is on the server machine.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Http;

namespace CymeVik.Common.Http
{
	public static class HttpUtils
	{
		/// <summary>
		/// Requires an http or https scheme and a last character outside ".,;:!?". The pattern is
		/// not anchored, so Uri.TryCreate in IsValidUrlSyntax does the whole-string check.
		/// </summary>
		private const string WebAddressValidationRegex =
			@"http[s]?://[-a-zA-Z0-9+&@#/%?=~_|!:,.;]*[a-zA-Z0-9+&@#/%=~_|]";

		/// <summary>
		/// Both the IPv4 and IPv6 loopback addresses count as local.
		/// </summary>
		private static readonly IPAddress[] LoopbackAddress = { IPAddress.Loopback, IPAddress.IPv6Loopback };

		public const string DefaultMediaType = "application/octet-stream";

		public static void AddAttachmentHeader( HttpResponseMessage response, string filename ) {
			// The quoted name serves plain clients, and the percent-escaped UTF-8 form serves
			// names with other characters; for example "a b.pdf" gives filename*=UTF-8''a%20b.pdf.
			var contentDisposition = "attachment; filename=\"" + filename + "\"; filename*=UTF-8''" + Uri.EscapeDataString( filename );
			// Response content must already be set, since the header goes on the content headers.
			response.Content.Headers.Add( "Content-Disposition", contentDisposition );
		}

		public static void AddMediaTypeHeader( HttpResponseMessage response, string mediaType ) {
			response.Content.Headers.ContentType = new MediaTypeHeaderValue( mediaType );
		}

		/// <summary>
		/// The formatter is chosen from the request's Accept headers against the formatters
		/// configured for that request.
		/// </summary>
		public static HttpContent GetContent<T>( HttpRequestMessage request, T data ) {
			var config = request.GetConfiguration();
			var negotiator = config.Services.GetContentNegotiator();
			var supportedFormats = config.Formatters;

			var negotiationResult = negotiator.Negotiate( typeof( T ), request, supportedFormats );

			return new ObjectContent( typeof( T ), data, negotiationResult.Formatter );
		}

		/// <summary>
		/// An MD5 hash of the key followed by the timestamp's text, as 32 uppercase hex digits in
		/// double quotes, because an entity tag must be a quoted string. The same key and time
		/// always give the same tag.
		/// </summary>
		public static string GetETag( string key, DateTime timestamp ) {
			var tag = key + timestamp.ToString();
			var tagBytes = Encoding.UTF8.GetBytes( tag );
			var md5 = MD5.Create();

			var hash = BitConverter.ToString( md5.ComputeHash( tagBytes ) ).Replace( "-", "" );
			hash = "\"" + hash + "\"";

			return hash;
		}

		/// <summary>
		/// Maps the reverse way to GetMediaType, with no leading dot, but covers fewer types; for
		/// example "text/css" throws.
		/// </summary>
		public static string GetFileExtensionFromMediaType( string mediaType ) {
			switch( mediaType ) {
				case "text/html":
					return "html";
				case "image/gif":
					return "gif";
				case "image/png":
					return "png";
				case "image/tiff":
					return "tiff";
				case "image/jpeg":
					return "jpg";
				case "application/msword":
					return "doc";
				case "application/vnd.openxmlformats-officedocument.wordprocessingml.document":
					return "docx";
				case "application/vnd.ms-excel":
					return "xls";
				case "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet":
					return "xlsx";
				case "application/vnd.ms-powerpoint":
					return "ppt";
				case "application/vnd.openxmlformats-officedocument.presentationml.presentation":
					return "pptx";
				case "text/plain":
					return "txt";
				case "application/pdf":
					return "pdf";
			}

			throw new Exception( "Cannot find extension for unknown Media Type: " + mediaType );
		}

		public static HttpResponseMessage HandleCacheableResource( HttpRequestMessage request, DateTime lastModified, string fileName,
			Func<HttpResponseMessage, HttpContent> action ) {
			// Need to round to nearest second since HTTP timestamp does not include millis
			var rounded = lastModified.ToUniversalTime();
			// Drops the sub-second ticks; for example 12:00:00.750 becomes 12:00:00, matching what
			// a client echoes back.
			rounded = rounded.AddTicks( -( rounded.Ticks % TimeSpan.TicksPerSecond ) );

			// Only an exact match counts, so a client date that is earlier or later gets the full
			// resource again.
			if( request.Headers.IfModifiedSince != null &&
			    request.Headers.IfModifiedSince.Value.UtcDateTime == rounded ) {
				var notModifiedResponse = new HttpResponseMessage( HttpStatusCode.NotModified );
				notModifiedResponse.Headers.CacheControl = new CacheControlHeaderValue();
				notModifiedResponse.Headers.CacheControl.Public = false;
				notModifiedResponse.Headers.CacheControl.MustRevalidate = true;
				return notModifiedResponse;
			}

			var response = new HttpResponseMessage( HttpStatusCode.OK );
			response.Headers.ETag = new EntityTagHeaderValue( GetETag( request.RequestUri.ToString(), rounded ) );
			response.Headers.CacheControl = new CacheControlHeaderValue();
			response.Headers.CacheControl.Public = false;
			response.Headers.CacheControl.MustRevalidate = true;
			// The callback receives the response and must return non-null content, since headers
			// are set on that content next. The content type set after it replaces any the
			// callback chose.
			response.Content = action.Invoke( response );
			response.Content.Headers.LastModified = rounded;
			response.Content.Headers.ContentType = new MediaTypeHeaderValue( GetMediaType( fileName ) );

			return response;
		}

		public static HttpResponseMessage HandleNonCacheableResource( Stream stream, string filename, bool attachment ) {
			var response = new HttpResponseMessage( HttpStatusCode.OK );
			// StreamContent owns the stream from here, so disposing the response disposes it.
			response.Content = new StreamContent( stream );
			response.Content.Headers.ContentType = new MediaTypeHeaderValue( GetMediaType( filename ) );

			if( attachment ) {
				AddAttachmentHeader( response, filename );
			}

			return response;
		}

		public static string GetMediaType( string fileName ) {
			if( string.IsNullOrEmpty( fileName ) || fileName.LastIndexOf( '.' ) < 0 ) {
				return DefaultMediaType;
			}

			// The part after the last dot is lowercased; for example "Report.PDF" gives "pdf",
			// while "photo.jpeg" and "a" both fall to DefaultMediaType.
			var extension = fileName.Substring( fileName.LastIndexOf( '.' ) + 1 );
			extension = extension.ToLower();
			var result = extension switch {
				"css" => "text/css",
				"js" => "text/javascript",
				"map" or "json" => "application/json",
				"html" => "text/html",
				"gif" => "image/gif",
				"png" => "image/png",
				"tiff" => "image/tiff",
				"jpg" => "image/jpeg",
				"doc" => "application/msword",
				"docx" => "application/vnd.openxmlformats-officedocument.wordprocessingml.document",
				"xls" => "application/vnd.ms-excel",
				"xlsx" => "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet",
				"ppt" => "application/vnd.ms-powerpoint",
				"pptx" => "application/vnd.openxmlformats-officedocument.presentationml.presentation",
				"pdf" => "application/pdf",
				"log" or "txt" => "text/plain",
				_ => DefaultMediaType,
			};
			return result;
		}

		public static string GetUrlText( string url ) {
			return GetPageHtml( url );
		}

		/// <summary>
		/// A synchronous GET that reads the whole body; an error status makes GetResponse throw.
		/// </summary>
		public static string GetPageHtml( string url ) {
			WebRequest request = WebRequest.Create( url );
			request.Method = "GET";

			WebResponse response = request.GetResponse();
			string html = ( new StreamReader( response.GetResponseStream() ) ).ReadToEnd();
			response.Close();
			return html;
		}

		/// <summary>
		/// An unparsable caller address gives false. Otherwise the caller is local if it uses a
		/// loopback address or one that DNS resolves for the server's machine name.
		/// </summary>
		public static bool IsLocalhost() {
			if( !IPAddress.TryParse( HttpContext.Current.Request.UserHostAddress, out var userIpAddress ) ) {
				return false;
			}

			var hostEntry = Dns.GetHostEntry( HttpContext.Current.Server.MachineName );

			if( LoopbackAddress.Contains( userIpAddress ) ) {
				return true;
			}

			return hostEntry.AddressList.Any( a => a.Equals( userIpAddress ) );
		}

		/// <summary>
		/// After the syntax check, a HEAD request with a 2-second timeout is sent, and only a final
		/// 200 counts. Timeouts and error statuses throw and end in false.
		/// </summary>
		public static bool IsValidUrl( string url ) {
			if( !IsValidUrlSyntax( url ) ) {
				return false;
			}

			var request = (HttpWebRequest)WebRequest.Create( url );
			request.Timeout = 2000;
			request.KeepAlive = false;
			request.Method = "HEAD";
			try {
				using( var response = (HttpWebResponse)request.GetResponse() ) {
					if( response.StatusCode == HttpStatusCode.OK ) {
						return true;
					}
				}
			}
			catch( Exception e ) {
				var error = e.Message;
			}
			return false;
		}

		/// <summary>
		/// The URL must match the pattern, parse as an absolute URI and use http or https.
		/// </summary>
		public static bool IsValidUrlSyntax( string url ) {
			if( string.IsNullOrEmpty( url ) ) {
				return false;
			}

			Uri uri;
			return Regex.IsMatch( url, WebAddressValidationRegex )
				&& Uri.TryCreate( url, UriKind.Absolute, out uri )
				&& ( uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps );
		}

		/// <summary>
		///     Uses a simple mapping of some of the more common mime types to set the response for CSS, HTML, images, js and more
		/// </summary>
		/// <returns> The media type that was used </returns>
		public static string SetContentType( string fileName, HttpResponse response ) {
			// Unknown extensions set the response to DefaultMediaType.
			var mediaType = GetMediaType( fileName );
			if( mediaType != null ) {
				response.ContentType = mediaType;
			}

			return mediaType;
		}
	}
}
