using System;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using System.IO;
using System.Linq;
using System.Net;
using System.Web;
using System.Web.UI;

namespace CymeVik.Web.UI.Utils {
	public static class HttpUtils {
        static readonly IPAddress[] LoopbackAddress = { IPAddress.Loopback, IPAddress.IPv6Loopback };
	    public const string DEFAULT_MIME_TYPE = "application/octet-stream";

		/// <summary>
		/// Determines whether a URL exists by issuing a "HEAD" command on it and confirming it answers with OK
		/// </summary>
		public static bool IsValidUrl(string url) {
			Uri uri;
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)) {
				return false;
			}
			var req = (HttpWebRequest) WebRequest.Create(url);
			req.Timeout = 2000;
			req.KeepAlive = false;
			req.Method = "HEAD";
			try {
				using (var response = (HttpWebResponse) req.GetResponse()) {
					if (response.StatusCode == HttpStatusCode.OK) {
						return true;
					}
				}
			}
			catch (Exception) {
			}
			return false;
		}

	    public static string GetMimeType(string fileName) {
	        return Common.Http.HttpUtils.GetMediaType(fileName);
	    }

	    /// <summary>
	    /// Reads the whole response as text with the reader's default encoding. The reader itself
	    /// is not disposed here, only the response is closed.
	    /// </summary>
	    public static string GetPageHtml(string url) {
	        var request = WebRequest.Create(url);
	        
	        // Set the Method property of the request to GET.
	        request.Method = "GET";

	        // Get the response.
	        var response = request.GetResponse();
	        var reader = new StreamReader(response.GetResponseStream());
	        // Read the content fully up to the end.

	        var responseFromServer = reader.ReadToEnd();

	        response.Close();

	        return responseFromServer;
	    }
	    /// <summary>
	    /// True when the client address is a loopback address or one of this server's own
	    /// addresses. An address that cannot be parsed returns false.
	    /// </summary>
	    public static bool IsLocalhost() {
	        IPAddress userIpAddress;
           if (!IPAddress.TryParse(HttpContext.Current.Request.UserHostAddress, out userIpAddress)) {
	            return false;
	        }
	        // The DNS lookup runs even when the loopback check alone would decide the result.
	        var hostIpAddresses = Dns.GetHostEntry(HttpContext.Current.Server.MachineName);
	        if (LoopbackAddress.Contains(userIpAddress)){
	            return true;
	        }
	        return hostIpAddresses.AddressList.Any(a => a.Equals(userIpAddress));
	    }
        /// <summary>
        /// Sets Content Type HTTP header based on the file name
        /// </summary>
        /// <param name="fileName">The file name.</param>
        /// <param name="response">The HTTP response object.</param>
        public static string SetContentType(string fileName, HttpResponse response) {
            return Common.Http.HttpUtils.SetContentType(fileName, response);
        }
	}
}
