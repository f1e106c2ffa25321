/*
 * Base page that gives subclasses the "EntityId" page parameter, read through PageParameters as a
 * nullable integer.
 */
using CymeVik.Common.Core.Entity;
using CymeVik.Web.UI.Core.ASPNET.SessionState;
using CymeVik.Web.UI.Core.Pages;

namespace CymeVik.Web.UI.Core
{
    public abstract class EntityBasePage : BasePage
    {
        protected int? EntityId
        {
            get { return PageParameters.Get<int?>("EntityId"); }
        }
    }
}
