/*
 * Provides HTTP helpers for building responses, conditional caching, MIME type lookup, fetching
 * and probing URLs, and spotting local requests. HandleCachableResource rounds the last-modified
 * time down to whole seconds and uses that one value three ways: to compare with
 * If-Modified-Since, to hash into GetETag, and to set Last-Modified. GetMimeType takes a file
 * name's extension and passes it to a private lookup that falls back to DEFAULT_MIME_TYPE.
 * GetFileExtensionFromMimeType maps the other way but throws on unknown input. IsValidUrl checks
 * syntax before making any network call, and IsLocalhost needs a current ASP.NET request.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Security.Cryptography;

namespace CymeVik.Web.UI.Utils
{
    public static class HttpUtils
    {
		/// <summary>
		/// Returned by GetMimeType when the name is null or empty, has no dot, or has an extension
		/// the lookup doesn't know.
		/// </summary>
		public const string DEFAULT_MIME_TYPE = "application/octet-stream";

		/// <summary>
		/// The pattern has no anchors, so IsMatch succeeds when a matching substring appears
		/// anywhere in the input; the Uri checks in IsValidUrlSyntax then test the whole string.
		/// </summary>
		private const string WebAddressValidationRegex = @"http[s]?://[-a-zA-Z0-9+&@#/%?=~_|!:,.;]*[a-zA-Z0-9+&@#/%=~_|]";

		public static void AddAttachmentHeader(HttpResponseMessage response, string filename)
		{
			// the 'filename=' also contains non-ascii chars that may be needed for the client to save the file with the correct name
			var contentDisposition = "attachment; filename=\"" + filename + "\"; filename*=UTF-8''" + Uri.EscapeDataString(filename);
			// The header is added to the content headers, so response.Content must already be set.
			// For "a b.pdf" the second form is filename*=UTF-8''a%20b.pdf.
			response.Content.Headers.Add("Content-Disposition", contentDisposition);
		}

		public static void AddMimeTypeHeader(HttpResponseMessage response, string mimeType)
		{
			// Replaces any earlier content type and needs response.Content to be non-null.
			response.Content.Headers.ContentType = new MediaTypeHeaderValue(mimeType);
		}

		public static string GetETag(string key, DateTime timestamp)
		{
			// using key + timestamp as an ETag
			var keyAndTimestamp = key + timestamp;
			// The timestamp is turned into text with DateTime's default ToString, so the resulting
			// tag depends on the current culture's date format.
			var bytes = Encoding.UTF8.GetBytes(keyAndTimestamp);
			var md5 = MD5.Create();
			// BitConverter gives text like "9E-10-…"; removing the dashes leaves 32 uppercase hex
			// digits.
			var md5_hex = BitConverter.ToString(md5.ComputeHash(bytes)).Replace("-", "");
			// The quotes are needed because EntityTagHeaderValue only accepts a quoted string.
			md5_hex = "\"" + md5_hex + "\"";
			return md5_hex;
		}

		public static string GetFileExtensionFromMimeType(string mimeType)
		{
			// Matching is exact and case-sensitive. The mapping is not a full inverse of
			// GetMimeTypeFromFileExtension: "log" maps to text/plain, but text/plain maps back to
			// "txt".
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
					// Unlike GetMimeTypeFromFileExtension, which falls back to a default, an
					// unknown value throws here.
					throw new Exception("Cannot find extension for unknown MIME Type: " + mimeType);
			}
		}

		public static HttpResponseMessage HandleCachableResource(HttpRequestMessage request, DateTime lastModified, string mediaType, Func<HttpResponseMessage, HttpContent> action)
		{
			// truncate milliseconds from last modified, since HTTP dates carry whole seconds only
			var truncatedLastModified = lastModified.ToUniversalTime();
			// Example: a time of 12:00:05.750 has 7,500,000 leftover ticks, which are subtracted
			// to give 12:00:05.
			truncatedLastModified = truncatedLastModified.AddTicks(-(truncatedLastModified.Ticks % TimeSpan.TicksPerSecond));

			// Only an exact match returns 304; a client date that differs in either direction gets
			// a full 200 response.
			if ((request.Headers.IfModifiedSince != null) && request.Headers.IfModifiedSince.Value.UtcDateTime == truncatedLastModified)
			{
				// print NOT MODIFIED status code
				var response = new HttpResponseMessage(HttpStatusCode.NotModified);
				// The 304 response has the same cache settings as the 200 response, but no ETag
				// and no body.
				response.Headers.CacheControl = new CacheControlHeaderValue();
				response.Headers.CacheControl.Public = false;
				response.Headers.CacheControl.MustRevalidate = true;
				return response;
			}
			else
			{
				// resource changed, printing current file
				var response = new HttpResponseMessage(HttpStatusCode.OK);
				// The tag is built from the full request URI, so the same resource requested with
				// a different query string gets a different tag.
				response.Headers.ETag = new EntityTagHeaderValue(GetETag(request.RequestUri.ToString(), truncatedLastModified));
				response.Headers.CacheControl = new CacheControlHeaderValue();
				response.Headers.CacheControl.Public = false;
				response.Headers.CacheControl.MustRevalidate = true;

				// use Action object to allow writing to response stream
				response.Content = action.Invoke(response);

				// Set after the callback runs, because the callback supplies the Content object
				// these headers belong to.
				response.Content.Headers.LastModified = (DateTimeOffset?)truncatedLastModified;
				// Replaces any content type the callback set.
				response.Content.Headers.ContentType = new MediaTypeHeaderValue(mediaType);
				return response;
			}
		}

		public static string GetMimeType(string fileName)
		{
			if (string.IsNullOrEmpty(fileName) || fileName.LastIndexOf('.') < 0)
			{
				return DEFAULT_MIME_TYPE;
			}
			else
			{
				// The last dot is used, so "a.tar.gz" gives "gz", which falls back to the default,
				// and "name." gives an empty extension.
				var extension = fileName.Substring(fileName.LastIndexOf('.') + 1);
				return GetMimeTypeFromFileExtension(extension);
			}
		}

		public static string GetUrlText(string url)
		{
			return GetPageHtml(url);
		}

		public static string GetPageHtml(string url)
		{
			var request = WebRequest.Create(url);
			request.Method = "GET";
			// A non-success HTTP status makes GetResponse throw a WebException, and the exception
			// reaches the caller.
			var response = request.GetResponse();
			var reader = new System.IO.StreamReader(response.GetResponseStream());
			var htmlContent = reader.ReadToEnd();
			response.Close();
			return htmlContent;
		}

		private static readonly IPAddress[] LoopbackAddress = { IPAddress.Loopback, IPAddress.IPv6Loopback };

		public static bool IsLocalhost()
		{
			IPAddress userIpAddress;
			// An address that can't be parsed counts as not local.
			if (!IPAddress.TryParse(HttpContext.Current.Request.UserHostAddress, out userIpAddress))
				return false;

			var hostName = System.Net.Dns.GetHostEntry(System.Web.HttpContext.Current.Server.MachineName);

			if (LoopbackAddress.Contains(userIpAddress))
				return true;

			// Matches any address the server's machine name resolves to, so a request from the
			// server's own network address also counts as local.
			return hostName.AddressList.Any(a => a.Equals(userIpAddress));
		}

		public static bool IsValidUrl(string url)
		{
			if (!IsValidUrlSyntax(url))
				return false;

			var request = (HttpWebRequest)WebRequest.Create(url);
			request.Timeout = 2000; //set the timeout to 2 seconds to keep the user from waiting too long for the page to load
			request.KeepAlive = false;
			request.Method = "HEAD"; //Get only the header information – no need to download any content

			try
			{
				using (var response = (HttpWebResponse)request.GetResponse())
				{
					// Only 200 counts as valid; any other status returns false.
					if (response.StatusCode == HttpStatusCode.OK)
					{
						return true;
					}
				}
			}
			catch (Exception)
			{
			}
			return false;
		}

		public static bool IsValidUrlSyntax(string url)
		{
			if (string.IsNullOrEmpty(url))
				return false;

			Uri uri;
			// All three must pass: the pattern, parsing as an absolute URI, and an http or https
			// scheme.
			return Regex.IsMatch(url, WebAddressValidationRegex)
				&& Uri.TryCreate(url, UriKind.Absolute, out uri)
				&& (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
		}

		public static string SetContentType(string fileName, HttpResponse response)
		{
			string mimeType = GetMimeType(fileName);
			if (mimeType != null)
			{
				response.ContentType = mimeType;
			}
			return mimeType;
		}

		#region Helper methods

		private static string GetMimeTypeFromFileExtension(string extension)
		{
			// Lower-casing makes the lookup case-insensitive, so "PDF" and "pdf" both give
			// application/pdf.
			switch (extension.ToLower())
			{
				case "html":
					return "text/html";

				case "gif":
					return "image/gif";

				case "png":
					return "image/png";

				case "tiff":
					return "image/tiff";

				case "jpg":
					return "image/jpeg";

				case "doc":
					return "application/msword";

				case "docx":
					return "application/vnd.openxmlformats-officedocument.wordprocessingml.document";

				case "xls":
					return "application/vnd.ms-excel";

				case "xlsx":
					return "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";

				case "ppt":
					return "application/vnd.ms-powerpoint";

				case "pptx":
					return "application/vnd.openxmlformats-officedocument.presentationml.presentation";

				case "pdf":
					return "application/pdf";

				case "log":
				case "txt":
					return "text/plain";

				default:
					return DEFAULT_MIME_TYPE;
			}
		}

		#endregion
	}
}
