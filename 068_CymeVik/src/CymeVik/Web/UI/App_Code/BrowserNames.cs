/*
 * Browser name constants, with Chrome and Safari sharing a single value.
 */
namespace CymeVik.Web.UI.App_Code
{
	public static class BrowserNames
	{
		public const string InternetExplorer = "IE";
		public const string Firefox = "Firefox";
		public const string ChromeOrSafari = "AppleMAC-Safari";
	}
}
