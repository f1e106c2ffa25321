/*
 * Lists installable IIS components, grouped by comments into common, application, FTP, WWW and
 * small business sections.
 */
namespace CymeVik.Web.UI.Core.Iis
{
	public enum IisComponent
	{
		Common,

		// Application
		Asp,

		// FTP
		Ftp,
		InetMgr,
		InternetDataConnector,
		Nntp,
		ServerSideIncludes,
		Smtp,
		WebDav,

		// WWW
		Www,
		RemoteAdmin,

		// SmallBusiness
		BitsIsapi,
		Bits,
		FrontPageExtensions,
		InternetPrinting,
		TsWebClient
	}
}
