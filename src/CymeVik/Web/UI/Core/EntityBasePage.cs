using System;
using CymeVik.Business.Services.Locator;
using CymeVik.Web.UI.Core.Pages;

namespace CymeVik.Web.UI.Core
{
    /// <summary>
    /// Base for pages keyed by the optional "EntityId" page parameter. When the value is null, no
    /// entity is loaded yet and the page is treated as adding a new one.
    /// </summary>
    public abstract class EntityBasePage : BasePage
    {
        /// <summary>
        /// Gets the ID of the entity currently being viewed or updated.
        /// </summary>
        protected Nullable<int> EntityId
        {
            get
            {
                return PageParameters.Get<Nullable<int>>("EntityId");
            }
        }
    }

    public abstract class EntityBasePage<T> : EntityBasePage
    {
        protected abstract T GetEntity();

        protected T Entity
        {
            // GetEntity is called again on every access, so nothing is cached here.
            get { return GetEntity(); }
        }

    }
}
