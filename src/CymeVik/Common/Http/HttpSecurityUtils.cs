/*
 * Builds an HTTP Basic Authorization header from a username and password.
 */
using System;
using System.Text;
using CymeVik.Common.Http.Client;

namespace CymeVik.Common.Http
{
	public static class HttpSecurityUtils
	{
		public static HttpHeader GetBasicAuthorizationHeader( string username, string password ) {
			// Encodes 'username:password' as UTF-8 and then Base64, so 'a' and 'b' give 'YTpi'.
			var authString = Convert.ToBase64String( Encoding.UTF8.GetBytes( username + ":" + password ) );
			return new HttpHeader( "Authorization", "Basic " + authString );
		}
	}
}
