/*
 * Decides which browser made the current ASP.NET request, using the detected browser name and
 * version, the raw user agent, and an "emulateBrowser" request value. That request value can force
 * most of the public Is* checks to match a chosen browser family. HandleBrowserIncompatability
 * sends the request to the not-supported page unless the browser passes IsSupportedBrowser or the
 * override cookie holds "true". Every method reads HttpContext.Current, so all of them need a live
 * request.
 */
using System.Web;

namespace App_Code
{
    public static class BrowserUtils
    {

        /// <summary>
        /// Cookie that lets a user continue on an unsupported browser. Only the exact value "true"
        /// counts; a missing cookie or any other value falls through to the browser check.
        /// </summary>
        public const string Allowunsupportedbrowser = "AllowUnsupportedBrowser2";

        /// <summary>
        /// User agent marker that IsFirefox accepts as Firefox and IsSupportedBrowser accepts as
        /// supported, whatever browser name was detected.
        /// </summary>
        private const string YahooFirefoxUserAgentPart = "YFF35";
        /// <summary>
        /// Read through Request.Params, so it can come from the query string, form, cookies or
        /// server variables.
        /// </summary>
        private const string Emulatebrowser = "emulateBrowser";

        public static void HandleBrowserIncompatability()
        {
            HttpCookie cookie = HttpContext.Current.Request.Cookies[Allowunsupportedbrowser];
            // The cookie is checked first, so a browser that fails the support check can still use
            // the site once the cookie is set.
            bool allowUnsupported = cookie != null && cookie.Value == "true";
            if (!allowUnsupported && !IsSupportedBrowser())
            {
                CymeVik.Web.UI.Navigation.Pages.PageLinks.Browser.NotSupported.UrlCreator().Transfer();
            }
        }



        public static bool IsChrome()
        {
            HttpRequest request = HttpContext.Current.Request;
            if (string.IsNullOrEmpty(request.UserAgent)) return false;
            // Chrome is detected under the Safari browser name and told apart by "chrome" in the
            // lowercased user agent. An empty user agent returns false above, before the emulated
            // value is checked.
            return request.Browser.Browser == "AppleMAC-Safari" && request.UserAgent.ToLower().Contains("chrome")
                   || GetEmulatedBrowser() == "chrome";
        }



        private static string GetEmulatedBrowser()
        {
            // Params returns null when the key is absent, and null matches none of the
            // comparisons. Lowercasing lets "IE7" match "ie7".
            string emulated = HttpContext.Current.Request.Params[Emulatebrowser];
            if (emulated != null)
                emulated = emulated.ToLower();
            return emulated;
        }

        public static bool IsFirefox()
        {
            HttpRequest request = HttpContext.Current.Request;
            if (string.IsNullOrEmpty(request.UserAgent)) return false;
            // The Yahoo marker is tested before the browser name, so it wins even when the name is
            // something else.
            if (request.UserAgent.Contains(YahooFirefoxUserAgentPart)) return true;
            return request.Browser.Browser == "Firefox" || GetEmulatedBrowser() == "ff";
        }

        public static bool IsIE()
        {
            HttpRequest request = HttpContext.Current.Request;
            // No user agent guard here. Only the emulated values ie6, ie7 and ie8 count; a bare
            // "ie" does not.
            return request.Browser.Browser == "IE" || GetEmulatedBrowser() == "ie6" || GetEmulatedBrowser() == "ie7" ||
                   GetEmulatedBrowser() == "ie8";
        }

        public static bool IsIE6()
        {
            HttpRequest request = HttpContext.Current.Request;
            // && binds tighter than ||, so this reads as (IE and major version 6) or emulated ie6.
            // The same holds for the IE7 and IE8 checks.
            return request.Browser.Browser == "IE" && request.Browser.MajorVersion == 6 || GetEmulatedBrowser() == "ie6";
        }

        public static bool IsIE7()
        {
            HttpRequest request = HttpContext.Current.Request;
            return request.Browser.Browser == "IE" && request.Browser.MajorVersion == 7 || GetEmulatedBrowser() == "ie7";
        }

        public static bool IsIE8()
        {
            HttpRequest request = HttpContext.Current.Request;
            return request.Browser.Browser == "IE" && request.Browser.MajorVersion == 8 || GetEmulatedBrowser() == "ie8";
        }

        public static bool IsSafari()
        {
            HttpRequest request = HttpContext.Current.Request;
            if (string.IsNullOrEmpty(request.UserAgent)) return false;
            return request.Browser.Browser == "AppleMAC-Safari" && !request.UserAgent.ToLower().Contains("chrome")
                   || GetEmulatedBrowser() == "safari";
        }

        /// <summary>
        /// Uses only the real detected capabilities and ignores emulateBrowser, so emulation can't
        /// make an unsupported browser pass.
        /// </summary>
        private static bool IsSupportedBrowser()
        {
            HttpRequest request = HttpContext.Current.Request;
            HttpBrowserCapabilities browser = request.Browser;
            if (browser.Browser == "IE")
            {
                if (browser.MajorVersion >= 6)
                    return true;
            }
            else if (browser.Browser == "AppleMAC-Safari")
            {
                if (browser.MajorVersion >= 5)
                    return true;
            }
            else if (browser.Browser == "Firefox")
            {
                // Firefox 3.6 gives major 3 and minor 0.6, which passes. Firefox 3.0 gives minor
                // 0, which fails. Any major version of 4 or more passes.
                if (browser.MajorVersion == 3 && browser.MinorVersion >= 0.5 || browser.MajorVersion >= 4)
                    return true;
            }
            else
            {
                // check for Yahoo Firefox. 
                //YFF35.38287.277 Mozilla/5.0 
                //(Windows; U; Windows NT 6.0; en-US; rv:1.9.0.9pre3) 
                //Firefox/3.5.3pre3.1

                if (!string.IsNullOrEmpty(request.UserAgent) && request.UserAgent.Contains(YahooFirefoxUserAgentPart))
                    return true;
            }
            return false;
        }

        public static bool IsIPhoneOrIPad()
        {
            HttpRequest request = HttpContext.Current.Request;
            string emulatedBrowser = GetEmulatedBrowser();
            // The emulated value is checked before the user agent guard, so emulating iphone or
            // ipad works even with no user agent.
            if (emulatedBrowser == "iphone" || emulatedBrowser == "ipad")
                return true;
            if (string.IsNullOrEmpty(request.UserAgent))
                return false;
            string userAgent = request.UserAgent.ToLower();
            if (userAgent.Contains("iphone") || userAgent.Contains("ipad"))
                return true;
            return false;
        }
    }
}
