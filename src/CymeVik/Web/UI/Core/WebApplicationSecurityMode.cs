/*
 * Selects HTTP, HTTPS or both; NotSet, with value zero, is the default.
 */
namespace CymeVik.Web.UI.Core
{
    public enum WebApplicationSecurityMode
    {
        NotSet = 0,

        Http = 1,

        Https = 2,

        Both = 3
    }
}
