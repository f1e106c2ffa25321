/*
 * HTTP or HTTPS scheme choice, with NotSet as zero.
 */
namespace CymeVik.Common.Core.Enums
{
    public enum UrlScheme
    {
        NotSet,
        Http,
        Https
    }
}
