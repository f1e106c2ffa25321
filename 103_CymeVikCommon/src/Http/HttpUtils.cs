using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Linq;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Common.Http
{
	public static class HttpUtils
	{
		public const string DEFAULT_MIME_TYPE = "application/octet-stream";

		/// <summary>
		/// Regex.IsMatch is unanchored, so any string containing an http or https address passes.
		/// </summary>
		private const string WebAddressValidationRegex = "http[s]?://[-a-zA-Z0-9+&@#/%?=~_|!:,.;]*[a-zA-Z0-9+&@#/%=~_|]";

		static readonly IPAddress[] LoopbackAddress = { IPAddress.Loopback, IPAddress.IPv6Loopback };

		public static void AddAttachmentHeader(HttpResponseMessage response, string filename)
		{
			// Gives a quoted plain filename and an RFC 5987 UTF-8 filename*; a filename containing
			// a double quote breaks the plain form.
			var headerValue = @"attachment; filename=""" + filename + @"""; filename*=UTF-8''" + Uri.EscapeDataString(filename);
			response.Content.Headers.Add("Content-Disposition", headerValue);
		}

		public static void AddMimeTypeHeader(HttpResponseMessage response, string mimeType)
		{
			response.Content.Headers.ContentType = new MediaTypeHeaderValue(mimeType);
		}

		/// <summary>
		/// key + timestamp uses the current culture's DateTime format, so the same key and time can
		/// hash differently under other cultures.
		/// </summary>
		public static string GetETag(string key, DateTime timestamp)
		{
			var line = key + timestamp;
			var encoding = new UTF8Encoding();
			var data = encoding.GetBytes(line);
			var md5 = MD5.Create();
			var hash = md5.ComputeHash(data);
			// An MD5 hash of 16 bytes gives 32 uppercase hex characters; the quotes make it a
			// valid strong entity tag.
			var etag = BitConverter.ToString(hash).Replace("-", "");
			etag = @"""" + etag + @"""";
			return etag;
		}

		/// <summary>
		/// Reverse of GetMimeType, except that "log" is not produced and unknown types throw
		/// instead of defaulting.
		/// </summary>
		public static string GetFileExtensionFromMimeType(string mimeType)
		{
			switch (mimeType)
			{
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
				default:
					throw new Exception("Cannot find extension for unknown MIME Type: " + mimeType);
			}
		}

		public static HttpResponseMessage HandleCachableResource(HttpRequestMessage request, DateTime lastModified, string mediaType, Func<HttpResponseMessage, HttpContent> action)
		{
			var utcLastModified = lastModified.ToUniversalTime();

			// Check that the timestamp is clean.  If there are milliseconds on it it will break caching, because the ifModifiedSince header
			// does not have sub-second resolution.  By subtracting off the sub-second part from the lastModified time (so the remaining time is obviously granular to the second)
			// we can guarantee that the determination of whether or not a 304 will be emitted instead of a file is without fail.

			// There are 10,000 ticks in a millisecond, and therefore 10,000,000 ticks in a second.
			// The modulo of the ticks by the ticks per second gives us the number of left-over ticks since the last second.
			utcLastModified = utcLastModified.AddTicks(-(utcLastModified.Ticks % 10000000));

			// Check whether the request has our ifModifiedSince header, and if so check if the resource has been modified since then.
			HttpResponseMessage responseMessage;
			var ifModifiedSince = request.Headers.IfModifiedSince;
			if (ifModifiedSince != null)
			{
				// Only exact equality yields 304; an If-Modified-Since later than the resource
				// time still gets a full response.
				if (ifModifiedSince.Value.UtcDateTime == utcLastModified)
				{
					// Okay, the resource has not been modified since the client last requested it, so let them know by 
					// sending back an error saying the resource has not been modified with cache related headers telling the
					// client how long it should continue to cache the resource.  The client does not need to ask us again
					// with another request because the max-age tells them how long... so they won't.  WAY better than the old way
					// of getting all these requests that just come back saying not-modified.

					responseMessage = new HttpResponseMessage(HttpStatusCode.NotModified);
					responseMessage.Headers.CacheControl = new CacheControlHeaderValue
					                                       {
						                                       // This is controversial, and is a result of Information Security 
						                                       // needing the CORS header to be off for all responses.   Which disallows
						                                       // caching of responses.
						                                       Public = false,
						                                       MustRevalidate = true
					                                       };
					return responseMessage;
				}
			}

			responseMessage = new HttpResponseMessage(HttpStatusCode.OK);

			// The ETag depends on the full request URI, so the same file at different query
			// strings gets different tags.
			responseMessage.Headers.ETag = new EntityTagHeaderValue(GetETag(request.RequestUri.ToString(), utcLastModified));

			// Set cache-related headers

			responseMessage.Headers.CacheControl = new CacheControlHeaderValue
			                                       {
				                                       // This is controversial, and is a result of Information Security 
				                                       // needing the CORS header to be off for all responses.   Which disallows
				                                       // caching of responses.
				                                       Public = false,
				                                       MustRevalidate = true
			                                       };

			// Default response.
			responseMessage.Content = action.Invoke(responseMessage);
			// LastModified is set after the action so the truncated time always wins.
			responseMessage.Content.Headers.LastModified = utcLastModified;
			responseMessage.Content.Headers.ContentType = new MediaTypeHeaderValue(mediaType);

			return responseMessage;
		}

		public static HttpResponseMessage HandleNoncachableResource(Stream stream, string mediaType)
		{
			var responseMessage = new HttpResponseMessage(HttpStatusCode.OK);

			// Default response.
			responseMessage.Content = new StreamContent(stream);
			responseMessage.Content.Headers.ContentType = new MediaTypeHeaderValue(mediaType);

			return responseMessage;
		}

		public static string GetMimeType(string fileName)
		{
			// Names with no dot, and null or empty names, get the octet-stream default.
			if (string.IsNullOrEmpty(fileName) || fileName.LastIndexOf('.') < 0)
			{
				return DEFAULT_MIME_TYPE;
			}

			// Only the text after the last dot counts, so "a.tar.gz" is read as "gz".
			var extension = fileName.Substring(fileName.LastIndexOf('.') + 1);

			extension = extension.ToLower();

			string mimetype;
			switch (extension)
			{
				case "html":
					mimetype = "text/html";
					break;
				case "gif":
					mimetype = "image/gif";
					break;
				case "png":
					mimetype = "image/png";
					break;
				case "tiff":
					mimetype = "image/tiff";
					break;
				case "jpg":
					mimetype = "image/jpeg";
					break;
				case "doc":
					mimetype = "application/msword";
					break;
				case "docx":
					mimetype = "application/vnd.openxmlformats-officedocument.wordprocessingml.document";
					break;
				case "xls":
					mimetype = "application/vnd.ms-excel";
					break;
				case "xlsx":
					mimetype = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";
					break;
				case "ppt":
					mimetype = "application/vnd.ms-powerpoint";
					break;
				case "pptx":
					mimetype = "application/vnd.openxmlformats-officedocument.presentationml.presentation";
					break;
				case "pdf":
					mimetype = "application/pdf";
					break;
				case "txt":
				case "log":
					mimetype = "text/plain";
					break;
				default:
					mimetype = DEFAULT_MIME_TYPE;
					break;
			}

			return mimetype;
		}

		public static string GetUrlText(string url)
		{
			return GetPageHtml(url);
		}

		public static string GetPageHtml(string url)
		{
			var request = WebRequest.Create(url);
			request.Method = "GET";
			var response = request.GetResponse();
			var responseStream = response.GetResponseStream();

			var reader = new StreamReader(responseStream);
			var pageContent = reader.ReadToEnd();
			response.Close();

			return pageContent;
		}

		/// <summary>
		/// Relies on HttpContext.Current, so it fails outside a request.
		/// </summary>
		public static bool IsLocalhost()
		{
			IPAddress userIpAddress;
			if (!IPAddress.TryParse(HttpContext.Current.Request.UserHostAddress, out userIpAddress))
			{
				return false;
			}
			// The DNS lookup runs even when the loopback check below would already answer.
			var hostEntry = Dns.GetHostEntry(HttpContext.Current.Server.MachineName);

			if (LoopbackAddress.Contains(userIpAddress))
			{
				return true;
			}

			return hostEntry.AddressList.Any(a => a.Equals(userIpAddress));
		}

		public static bool IsValidUrl(string url)
		{
			if (!IsValidUrlSyntax(url))
			{
				return false;
			}

			// A HEAD request with a 2 second timeout; only status 200 counts, so redirects and
			// errors give false.
			var request = (HttpWebRequest)WebRequest.Create(url);
			request.Timeout = 2*1000; //2seconds
			request.KeepAlive = false; //recommended for use
			request.Method = "HEAD"; //Recommended for use

			try
			{
				using (var response = (HttpWebResponse)request.GetResponse())
				{
					if (response.StatusCode == HttpStatusCode.OK)
					{
						return true;
					}
				}
			}
			catch (Exception ex)
			{
				var exceptionMesage = ex.Message;
			}

			return false;
		}

		public static bool IsValidUrlSyntax(string url)
		{
			if (string.IsNullOrEmpty(url))
			{
				return false;
			}
			Uri uri;
			return Regex.IsMatch(url, WebAddressValidationRegex)
				&& Uri.TryCreate(url, UriKind.Absolute, out uri)
				&& (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
		}

		public static string SetContentType(string fileName, HttpResponse response)
		{
			var mimeType = GetMimeType(fileName);

			// GetMimeType never returns null, so the content type is always set.
			if (mimeType != null)
			{
				response.ContentType = mimeType;
			}

			return mimeType;
		}
	}
}
