/*
 * Exposes the name of an IIS application pool.
 */
namespace CymeVik.Web.UI.Core.Iis
{
    public interface IIisApplicationPool
    {
        string Name { get; }
    }
}
