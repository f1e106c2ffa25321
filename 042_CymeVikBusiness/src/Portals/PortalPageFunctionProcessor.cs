/*
 * Adapts a process-only visitor to the replacer interface: Replace runs Process on the function
 * and returns null every time.
 */
namespace CymeVik.Business.Portals
{
    public abstract class PortalPageFunctionProcessor : IPortalPageFunctionReplacer
    {
        public abstract void Process(PortalPageFunction function);        

        public string Replace(PortalPageFunction function)
        {
            this.Process(function);

            return null;
        }
    }
}
