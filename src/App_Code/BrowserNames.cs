/*
 * Holds const browser name strings; ChromeOrSafari maps two browsers onto a single value, so code
 * cannot tell them apart by it.
 */
using CymeVik.Common;
using CymeVik.Common.Core.Enums;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace App_Code
{
    public static class BrowserNames
    {
        public const string InternetExplorer = "IE";
        public const string Firefox = "Firefox";
        public const string ChromeOrSafari = "AppleMAC-Safari";
    }
}
