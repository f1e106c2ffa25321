/*
 * Parameterless callback with no result, invoked to clear data.
 */
namespace CymeVik.Web.UI.Core
{
    public delegate void ClearDataDelegate();
}
