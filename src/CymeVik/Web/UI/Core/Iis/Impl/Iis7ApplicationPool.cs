/*
 * Exposes a Microsoft.Web.Administration application pool through the project's pool interface,
 * reading its name live from the wrapped pool.
 */
using ApplicationPool = Microsoft.Web.Administration.ApplicationPool;

namespace CymeVik.Web.UI.Core.Iis.Impl
{
    public class Iis7ApplicationPool : IIisApplicationPool
    {
        private readonly ApplicationPool _applicationPool;

        public string Name
        {
            get { return _applicationPool.Name; }
        }

        public Iis7ApplicationPool(ApplicationPool applicationPool)
        {
            _applicationPool = applicationPool;
        }
    }
}
