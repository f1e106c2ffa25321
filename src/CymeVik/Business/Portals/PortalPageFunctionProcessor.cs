/*
 * Lets a subclass inspect each function through Process, while Replace always returns null.
 */
namespace CymeVik.Business.Portals
{
    public abstract class PortalPageFunctionProcessor : IPortalPageFunctionReplacer
    {
        public string Replace(PortalPageFunction function)
        {
            Process(function);
            return null;
        }

        public abstract void Process(PortalPageFunction function);
    }
}
