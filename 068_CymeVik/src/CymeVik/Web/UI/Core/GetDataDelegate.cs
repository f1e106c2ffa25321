/*
 * Generic parameterless callback returning a value of type T.
 */
namespace CymeVik.Web.UI.Core
{
    public delegate T GetDataDelegate<T>();
}
