/*
 * Typed page base whose Entity property calls the abstract GetEntity on every read, without
 * caching.
 */
using CymeVik.Common.Core.DataInjection;

namespace CymeVik.Web.UI.Core
{
    public abstract class EntityBasePage<T> : EntityBasePage
    {
        protected T Entity
        {
            get { return GetEntity(); }
        }

        protected abstract T GetEntity();
    }
}
