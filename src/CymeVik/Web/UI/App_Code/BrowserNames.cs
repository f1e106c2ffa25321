/*
 * String constants naming browsers; Chrome and Safari share the single value AppleMAC-Safari.
 */
namespace CymeVik.Web.UI.App_Code;

/// <summary>Browser name constants</summary>
public static class BrowserNames
{
	public const string InternetExplorer = "IE";
	public const string Firefox = "Firefox";
	public const string ChromeOrSafari = "AppleMAC-Safari";
}
