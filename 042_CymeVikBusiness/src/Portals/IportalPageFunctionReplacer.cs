/*
 * Contract returning the replacement string for a given PortalPageFunction.
 */
namespace CymeVik.Business.Portals
{
    public interface IPortalPageFunctionReplacer
    {
        string Replace(PortalPageFunction function);
    }
}
