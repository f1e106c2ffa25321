using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Http.Client;
using CymeVik.Web.UI.Core.Mvc.Extensions;
using CymeVik.Web.UI.Utils;

namespace CymeVik.Common.Http
{
	public static class HttpContentUtils
	{
		internal static TimeSpan MetadataRequestTimeout = TimeSpan.FromSeconds( 5 );

		// Matches HTTP(S) and WWW URLs
		internal static readonly Regex UrlRegex = new Regex( @"((http|https)://|www[.])([\w_-]+(?:(?:\.[\w_-]+)+))([\w.,@?^=%&:/~+#-]*[\w@?^=%&/~+#-])?",
			RegexOptions.IgnoreCase | RegexOptions.Multiline );

		private static readonly Regex MetaElementRegex = new Regex( @"<meta .*?>{1}",
			RegexOptions.IgnoreCase | RegexOptions.Multiline );

		private static readonly Regex MetaElementContentRegex = new Regex( "content=\"(?<content>[^\"]+)\"",
			RegexOptions.IgnoreCase | RegexOptions.Multiline );

		private static readonly Regex TitleElementRegex = new Regex( "<title[^>]*>(?<title>.*)</title>",
			RegexOptions.IgnoreCase | RegexOptions.Multiline );

		public class UrlMetadata
		{
			public string Description { get; set; }
			public string Domain { get; set; }
			public string ImageUrl { get; set; }
			public string MediaType { get; set; }
			public string Title { get; set; }
			public string Url { get; set; }
			public string VideoUrl { get; set; }
		}

		/// <summary>
		///     Replaces all URLs in the specified text with HTML links to that address.
		///     If the URL points to a valid web page that has OpenGraph metadata, it is included as a script tag so the invoking
		///     application can process the metadata.
		///     Otherwise, a metadata element of type 'unknown' is included.
		/// </summary>
		public static async Task<string> ProcessLinks( string text ) {
			try {
				return await UrlRegex.ReplaceAsync( text, ReplacementCallback );
			}
			catch {
				return text;
			}
		}

		private static async Task<string> ReplacementCallback( Match match ) {
			var originalUrl = match.Value;
			var (urlMetadata, hyperlinkedUrl) = await GetUrlMetadataOptionalUrlProtocol( originalUrl );

			var anchorElement = "<a href=\"" + System.Net.WebUtility.HtmlEncode( hyperlinkedUrl ) + "\" target=\"new\">" +
			                    System.Net.WebUtility.HtmlEncode( originalUrl ) + "</a>";
			if( urlMetadata == null ) {
				return anchorElement;
			}

			var metadataJson = JsonUtils.ToJson( urlMetadata, true, true )
				.Replace( "<", "\\u003c" )
				.Replace( ">", "\\u003e" );
			var metadataElement = "<script type=\"url-metadata\">" + metadataJson + "</script>";
			metadataElement = StringUtils.RemoveExtraWhitespace( metadataElement );
			return anchorElement + metadataElement;
		}

		/// <summary>
		///     Retrieves information for the specified URL.
		///     If the URL does not include the protocol (http/https), it will try to retrieve the URL by prefixing it with both
		///     and return the metadata for the first that loads successfully.
		/// </summary>
		// Tuple item 1: metadata
		// Tuple item 2: URL that was retrieved
		internal static async Task<(UrlMetadata metadata, string url)> GetUrlMetadataOptionalUrlProtocol( string url ) {
			if( url.StartsWith( "http", StringComparison.OrdinalIgnoreCase ) ) {
				var metadata = await GetUrlMetadata( url );
				return ( metadata, url );
			}

			var httpsUrl = "https://" + url;
			var httpsMetadata = await GetUrlMetadata( httpsUrl );
			if( httpsMetadata != null ) {
				return ( httpsMetadata, httpsUrl );
			}

			var httpUrl = "http://" + url;
			var httpMetadata = await GetUrlMetadata( httpUrl );
			if( httpMetadata != null ) {
				return ( httpMetadata, httpUrl );
			}

			return ( null, httpsUrl );
		}

		internal static async Task<UrlMetadata> GetUrlMetadata( string url ) {
			try {
				if( !IsPublicHost( new Uri( url ) ) ) {
					return null;
				}

				var cancellationSource = new CancellationTokenSource();
				cancellationSource.CancelAfter( MetadataRequestTimeout );
				var response = await HttpClient.GetResponse( url, null, System.Net.Http.HttpCompletionOption.ResponseHeadersRead,
						cancellationSource.Token )
					.ConfigureAwait( false );
				if( !response.IsSuccessStatusCode || !IsPublicHost( response.RequestMessage.RequestUri ) ) {
					return null;
				}

				var mediaType = response.Content.Headers.ContentType.MediaType;
				var urlMetadata = new UrlMetadata {
					Url = url,
					Domain = GetDomainName( url ),
					MediaType = mediaType
				};
				if( mediaType == "text/html" ) {
					var html = await response.Content.ReadAsStringAsync().ConfigureAwait( false );
					PopulateMetaDataFromHtml( urlMetadata, html );
				}
				else {
					// no need to keep fetching data
					cancellationSource.Cancel();
				}

				return urlMetadata;
			}
			catch( Exception e ) {
				Loggers.Error.Info( e, "HttpContentUtils.GetUrlMetadata: Exception processing URL: {0}", url );
				return null;
			}
		}

		// Only addresses on the public internet are fetched: loopback, private, link-local and unspecified ones are not
		private static bool IsPublicHost( Uri uri ) {
			return Dns.GetHostAddresses( uri.DnsSafeHost ).All( address => {
				if( address.IsIPv4MappedToIPv6 ) {
					address = address.MapToIPv4();
				}

				var bytes = address.GetAddressBytes();
				if( address.AddressFamily == AddressFamily.InterNetworkV6 ) {
					return !IPAddress.IsLoopback( address ) && !address.Equals( IPAddress.IPv6Any ) && !address.IsIPv6LinkLocal &&
					       !address.IsIPv6SiteLocal && ( bytes[0] & 0xFE ) != 0xFC;
				}

				return bytes[0] != 0 && bytes[0] != 10 && bytes[0] != 127 && !( bytes[0] == 169 && bytes[1] == 254 ) &&
				       !( bytes[0] == 172 && ( bytes[1] & 0xF0 ) == 16 ) && !( bytes[0] == 192 && bytes[1] == 168 );
			} );
		}

		internal static void PopulateMetaDataFromHtml( UrlMetadata urlMetadata, string html ) {
			var metaMatches = MetaElementRegex.Matches( html );
			foreach( Match match in metaMatches ) {
				string metaElement = match.Value;
				if( metaElement.Contains( "property=\"og:description\"" ) || metaElement.Contains( "name=\"description\"" ) ) {
					var captureMatch = MetaElementContentRegex.Match( metaElement );
					urlMetadata.Description = captureMatch.Groups["content"].Value;
					continue;
				}

				if( metaElement.Contains( "property=\"og:image\"" ) ) {
					var captureMatch = MetaElementContentRegex.Match( metaElement );
					urlMetadata.ImageUrl = captureMatch.Groups["content"].Value;
					continue;
				}

				if( metaElement.Contains( "property=\"og:title\"" ) ) {
					var captureMatch = MetaElementContentRegex.Match( metaElement );
					urlMetadata.Title = captureMatch.Groups["content"].Value;
					continue;
				}

				if( metaElement.Contains( "property=\"og:video\"" ) ) {
					var captureMatch = MetaElementContentRegex.Match( metaElement );
					urlMetadata.VideoUrl = captureMatch.Groups["content"].Value;
				}
			}

			if( urlMetadata.Title == null ) {
				urlMetadata.Title = GetTitleFromTitleElement( html );
			}
		}

		internal static string GetDomainName( string url ) {
			try {
				var uri = new Uri( url );
				return uri.Host.Replace( "www.", "" );
			}
			catch {
				return null;
			}
		}

		internal static string GetTitleFromTitleElement( string html ) {
			var match = TitleElementRegex.Match( html );
			if( !match.Success ) {
				return null;
			}

			return match.Groups["title"].Value;
		}
	}
}
