/*
 * Classifies the browser of the current HTTP request from the ASP.NET browser capabilities and the
 * raw user agent, and lets an "emulateBrowser" request parameter force a match. GetBrowserCssClass
 * combines the checks in a fixed order to produce a CSS class string, and
 * HandleBrowserIncompatability sends clients without script support to the no-script page. Every
 * method reads HttpContext.Current, so they can only be called while a request is being processed.
 */
using System.Web;
using CymeVik.Web.UI.Navigation.Pages;

namespace CymeVik.Web.UI.App_Code
{
    public static class BrowserUtils
    {
        public const string Allowunsupportedbrowser = "AllowUnsupportedBrowser2";
        /// <summary>
        /// Matched with a case-sensitive Contains in IsFirefox, so any user agent holding this
        /// fragment counts as Firefox whatever browser name the capabilities report.
        /// </summary>
        private const string YahooFirefoxUserAgentPart = "YFF35";
        /// <summary>
        /// Read through Request.Params, so the value can come from the query string, form, cookies
        /// or server variables; it is lowercased, so "FF" matches "ff".
        /// </summary>
        private const string Emulatebrowser = "emulateBrowser";
        public static string GetBrowserCssClass()
        {
            // Safari is tested first, and only then refined by device. With emulateBrowser=iphone
            // and a capability name other than AppleMAC-Safari, IsSafari is false, so the result
            // comes from the later checks and is "" unless the real browser matches one of them.
            if (IsSafari())
            {
                // iPhone is checked before iPad, so a user agent containing both words yields
                // "safari iphone".
                if (IsIPhone()) return "safari iphone";
                else if (IsIPad()) return "safari ipad";
                else return "safari";
            }
            else if (IsFirefox()) return "ff";
            else if (IsChrome()) return "chrome";
            else if (IsIE()) return "ie";
            else return "";
        }

        public static void HandleBrowserIncompatability()
        {
            // A capability-reported ECMAScript major version below 1 is treated as no script
            // support; the request is handed to the NoScript page link's Transfer.
            if (HttpContext.Current.Request.Browser.EcmaScriptVersion.Major < 1)
            {
                PageLinks.Browser.NoScript.UrlCreator().Transfer();
            }
        }

        public static bool IsChrome()
        {
            var request = HttpContext.Current.Request;
            // An empty user agent returns false before the emulation check, so
            // emulateBrowser=chrome has no effect without a user agent.
            if (string.IsNullOrEmpty(request.UserAgent)) return false;
            // Real Chrome is recognised only as the AppleMAC-Safari capability name plus "chrome"
            // in the lowercased user agent; IsSafari uses the same pair with the second test
            // negated, so real detection never reports both.
            if (request.Browser.Browser == "AppleMAC-Safari" && request.UserAgent.ToLower().Contains("chrome")) return true;
            return GetEmulatedBrowser() == "chrome";
        }

        private static string GetEmulatedBrowser()
        {
            // Null when the parameter is absent; callers compare with ==, so null matches no
            // browser name.
            var browser = HttpContext.Current.Request.Params[Emulatebrowser];
            if (browser != null) browser = browser.ToLower();
            return browser;
        }

        public static bool IsFirefox()
        {
            var request = HttpContext.Current.Request;
            if (string.IsNullOrEmpty(request.UserAgent)) return false;

            if (request.UserAgent.Contains(YahooFirefoxUserAgentPart))
            {
                return true;
            }

            return request.Browser.Browser == "Firefox" || GetEmulatedBrowser() == "ff";
        }

        public static bool IsIE()
        {
            var request = HttpContext.Current.Request;
            // Only the exact capability name "IE" and the emulated values ie6, ie7 and ie8 make
            // this true, and it does not check for an empty user agent.
            return (request.Browser.Browser == "IE" || GetEmulatedBrowser() == "ie6" ||
                    GetEmulatedBrowser() == "ie7") || GetEmulatedBrowser() == "ie8";
        }

        public static bool IsIE6()
        {
            var request = HttpContext.Current.Request;
            return ((request.Browser.Browser == "IE" && request.Browser.MajorVersion == 6) || GetEmulatedBrowser() == "ie6");
        }

        public static bool IsIE7()
        {
            var request = HttpContext.Current.Request;
            return ((request.Browser.Browser == "IE" && request.Browser.MajorVersion == 7) || GetEmulatedBrowser() == "ie7");
        }

        public static bool IsIE8()
        {
            var request = HttpContext.Current.Request;
            return ((request.Browser.Browser == "IE" && request.Browser.MajorVersion == 8) || GetEmulatedBrowser() == "ie8");
        }

        public static bool IsIE9()
        {
            var request = HttpContext.Current.Request;
            return ((request.Browser.Browser == "IE" && request.Browser.MajorVersion == 9) || GetEmulatedBrowser() == "ie9");
        }

        public static bool IsIE11()
        {
            var request = HttpContext.Current.Request;
            // This version test matches the capability name "InternetExplorer", unlike the "IE"
            // name used by the other version checks.
            return ((request.Browser.Browser == "InternetExplorer" && request.Browser.MajorVersion == 11) || GetEmulatedBrowser() == "ie11");
        }

        public static bool IsSafari()
        {
            var request = HttpContext.Current.Request;
            if (string.IsNullOrEmpty(request.UserAgent)) return false;
            if (request.Browser.Browser == "AppleMAC-Safari" && !request.UserAgent.ToLower().Contains("chrome")) return true;
            return GetEmulatedBrowser() == "safari";
        }

        public static bool IsIPhone()
        {
            var request = HttpContext.Current.Request;
            var emulatedBrowser = GetEmulatedBrowser();
            // Emulation is checked before the empty user agent test, so unlike Chrome and Safari
            // it works even when no user agent is sent.
            if (emulatedBrowser == "iphone") return true;
            if (string.IsNullOrEmpty(request.UserAgent)) return false;
            var userAgent = request.UserAgent.ToLower();
            if (userAgent.Contains("iphone")) return true;
            return false;
        }

        public static bool IsIPad()
        {
            var request = HttpContext.Current.Request;
            var emulatedBrowser = GetEmulatedBrowser();
            if (emulatedBrowser == "ipad") return true;
            if (string.IsNullOrEmpty(request.UserAgent)) return false;
            var userAgent = request.UserAgent.ToLower();
            if (userAgent.Contains("ipad")) return true;
            return false;
        }

        public static bool IsIPhoneOrIPad()
        {
            // Short-circuits, so the iPad check runs only when the iPhone check is false.
            return IsIPhone() || IsIPad();
        }

    }
}
