/*
 * Works out which browser made the current request by combining the ASP.NET browser capabilities,
 * the raw user agent and an optional emulateBrowser request value that can force a result.
 * GetBrowserCssClass runs the individual checks in a fixed order and returns the first match as a
 * CSS class. Every method reads HttpContext.Current, so they work only while a request is being
 * handled.
 */
using System;
using System.Linq;
using System.Web;
using CymeVik.Common.Core.DataTypes;

namespace CymeVik.Web.UI.App_Code
{
    public static class BrowserUtils
    {
        public const string Allowunsupportedbrowser = "AllowUnsupportedBrowser2";
        private const string YahooFirefoxUserAgentPart = "YFF35";
        /// <summary>
        /// Name of the request value read by GetEmulatedBrowser; Params looks it up across the
        /// query string, form, cookies and server variables.
        /// </summary>
        private const string Emulatebrowser = "emulateBrowser";

        public static string GetBrowserCssClass()
        {
            var result = string.Empty;

            // Safari is tested first. IsSafari rejects user agents containing "chrome", so Chrome
            // reported as AppleMAC-Safari falls through to the IsChrome check below.
            if (IsSafari())
            {
                // Only Safari gets a device refinement; an iPhone whose browser is not detected as
                // Safari gets no device class.
                if (IsIPhone())
                {
                    return "safari iphone";
                }
                else if (IsIPad())
                {
                    return "safari ipad";
                }
                else
                {
                    return "safari";
                }
            }

            if (IsFirefox())
            {
                return "ff";
            }

            if (IsChrome())
            {
                return "chrome";
            }

            if (IsIE())
            {
                return "ie";
            }

            // Empty string when no browser check matches.
            return result;
        }

        public static void HandleBrowserIncompatability()
        {
            // Browsers reporting no script support are transferred to the no-script page, ending
            // the current request.
            if (HttpContext.Current.Request.Browser.EcmaScriptVersion.Major < 1)
            {
                Navigation.Pages.PageLinks.Browser.NoScript.UrlCreator().Transfer();
            }
        }

        public static bool IsChrome()
        {
            HttpRequest request = HttpContext.Current.Request;

            if (string.IsNullOrEmpty(request.UserAgent))
            {
                return false;
            }

            // && binds tighter than ||, so emulateBrowser=chrome alone is enough. However, the
            // empty user agent check above returns false before emulation is considered.
            return request.Browser.Browser == "AppleMAC-Safari" && request.UserAgent.ToLower().Contains("chrome") ||
                   GetEmulatedBrowser() == "chrome";
        }

        static string GetEmulatedBrowser()
        {
            // Lowercased so that, for example, emulateBrowser=FF matches "ff". The value is null
            // when absent, and then every comparison with it is false.
            string result = HttpContext.Current.Request.Params[Emulatebrowser];
            if (result != null)
            {
                result = result.ToLower();
            }

            return result;
        }

        public static bool IsFirefox()
        {
            HttpRequest request = HttpContext.Current.Request;

            if (string.IsNullOrEmpty(request.UserAgent))
            {
                return false;
            }

            // A user agent containing this token counts as Firefox, whatever the capabilities
            // report.
            if (request.UserAgent.Contains(YahooFirefoxUserAgentPart))
            {
                return true;
            }

            return request.Browser.Browser == "Firefox" || GetEmulatedBrowser() == "ff";
        }

        public static bool IsIE()
        {
            // Any version reported as IE counts. Among emulated values, only ie6, ie7 and ie8 make
            // this true.
            return
                HttpContext.Current.Request.Browser.Browser == "IE" ||
				GetEmulatedBrowser() == "ie6" ||
                GetEmulatedBrowser() == "ie7" ||
                GetEmulatedBrowser() == "ie8";
        }

        public static bool IsIE6()
        {
            HttpRequest request = HttpContext.Current.Request;
            return
                request.Browser.Browser == "IE" && request.Browser.MajorVersion == 6 ||
                GetEmulatedBrowser() == "ie6";
        }

        public static bool IsIE7()
        {
            HttpRequest request = HttpContext.Current.Request;
            return
                request.Browser.Browser == "IE" && request.Browser.MajorVersion == 7 ||
                GetEmulatedBrowser() == "ie7";
        }

        public static bool IsIE8()
        {
            HttpRequest request = HttpContext.Current.Request;
            return
                request.Browser.Browser == "IE" && request.Browser.MajorVersion == 8 ||
                GetEmulatedBrowser() == "ie8";
        }

        public static bool IsIE9()
        {
            HttpRequest request = HttpContext.Current.Request;
            return
                request.Browser.Browser == "IE" && request.Browser.MajorVersion == 9 ||
                GetEmulatedBrowser() == "ie9";
        }

        public static bool IsIE11()
        {
            HttpRequest request = HttpContext.Current.Request;
            // Matches the browser name InternetExplorer rather than IE, which the other version
            // checks use.
            return
                request.Browser.Browser == "InternetExplorer" && request.Browser.MajorVersion == 11 ||
                GetEmulatedBrowser() == "ie11";
        }

        public static bool IsSafari()
        {
            HttpRequest request = HttpContext.Current.Request;

            if (string.IsNullOrEmpty(request.UserAgent))
            {
                return false;
            }

            return request.Browser.Browser == "AppleMAC-Safari" && !request.UserAgent.ToLower().Contains("chrome") ||
                   GetEmulatedBrowser() == "safari";
        }

        public static bool IsIPhone()
        {
            HttpRequest request = HttpContext.Current.Request;

            // Emulation is checked before the user agent guard, so emulateBrowser=iphone works
            // even when the request has no user agent.
            if (GetEmulatedBrowser() == "iphone")
            {
                return true;
            }

            if (string.IsNullOrEmpty(request.UserAgent))
            {
                return false;
            }

            // Case-insensitive substring match on the raw user agent, for example "Mozilla/5.0
            // (iPhone; ...)".
            if (request.UserAgent.ToLower().Contains("iphone"))
            {
                return true;
            }

            return false;
        }

        public static bool IsIPad()
        {
            HttpRequest request = HttpContext.Current.Request;

            // As with IsIPhone, emulation wins before the user agent is read.
            if (GetEmulatedBrowser() == "ipad")
            {
                return true;
            }

            if (string.IsNullOrEmpty(request.UserAgent))
            {
                return false;
            }

            if (request.UserAgent.ToLower().Contains("ipad"))
            {
                return true;
            }

            return false;
        }

        public static bool IsIPhoneOrIPad()
        {
            // True for either device; the emulated value can match at most one of them.
            return IsIPhone() || IsIPad();
        }
    }
}
