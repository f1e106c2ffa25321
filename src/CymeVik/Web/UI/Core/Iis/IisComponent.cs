/*
 * Lists installable IIS components, from the common files and WWW service to FTP, SMTP, WebDAV and
 * printing.
 */
namespace CymeVik.Web.UI.Core.Iis
{
    public enum IisComponent
    {
        Common,

        Asp,

        Ftp,

        InetMgr,

        InternetDataConnector,

        Nntp,

        ServerSideIncludes,

        Smtp,

        WebDav,

        Www,

        RemoteAdmin,

        BitsIsapi,

        Bits,

        FrontPageExtensions,

        InternetPrinting,

        TsWebClient
    }
}
