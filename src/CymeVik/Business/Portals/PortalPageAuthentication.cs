/*
 * Page authentication modes. None is the zero default, followed by Required, ForceAnonymous and
 * NotRequired.
 */
namespace CymeVik.Business.Portals
{
    public enum PortalPageAuthentication
    {
        None,
        Required,
        ForceAnonymous,
        NotRequired
    }
}
