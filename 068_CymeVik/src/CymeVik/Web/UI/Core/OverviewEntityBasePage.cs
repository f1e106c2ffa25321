/*
 * Base for overview pages that keeps page history rather than resetting it and reads the entity id
 * from request parameters.
 */
using CymeVik.Web.UI.Navigation;

namespace CymeVik.Web.UI.Core
{
    public abstract class OverviewEntityBasePage : CymeVik.Web.UI.Core.Pages.BasePage
    {
        protected OverviewEntityBasePage()            
        {
            ResetPageHistory = false;
        }

        public int EntityId
        {
            get { return PageParameters.Get<int>(RequestParameter.EntityId); }
        }
    }
}
