/*
 * Identifies help topics; SubjectFilter is the only member, valued zero.
 */
namespace CymeVik.Web.UI.Controls.Standard
{
    public enum HelpContext : int
    {
        SubjectFilter
    }
}
