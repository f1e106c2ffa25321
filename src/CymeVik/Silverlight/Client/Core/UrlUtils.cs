/*
 * Returns the absolute URI cut just before its first "ClientBin"; a URI without that text makes
 * Substring throw.
 */
using System;

namespace CymeVik.Silverlight.Client.Core
{
    public static class UrlUtils
    {
        public static string CreateApplicationPathUrl(Uri source)
        {
            var urlPostionEnd = source.AbsoluteUri.IndexOf("ClientBin");
            var url = source.AbsoluteUri.Substring(0, urlPostionEnd);
            return url;
        }
    }
}
