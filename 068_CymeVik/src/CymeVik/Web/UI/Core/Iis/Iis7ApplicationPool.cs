/*
 * Wraps a Microsoft.Web.Administration application pool behind IIisApplicationPool, so callers
 * never touch the IIS type; Name is read live from the wrapped pool on each access.
 */
using Microsoft.Web.Administration;
using ApplicationPool = Microsoft.Web.Administration.ApplicationPool;

namespace CymeVik.Web.UI.Core.Iis
{
    /// <summary>
    /// Defines an IIS application pool abstraction
    /// </summary>
    public class Iis7ApplicationPool : IIisApplicationPool
    {
        private readonly ApplicationPool _applicationPool;

        public string Name { get { return _applicationPool.Name; } }

        public Iis7ApplicationPool(ApplicationPool applicationPool)
        {
            _applicationPool = applicationPool;
        }
    }
}
