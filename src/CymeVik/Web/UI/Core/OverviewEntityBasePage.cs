/*
 * A base page for overview screens reads a required integer EntityId page parameter and sets
 * ResetPageHistory to false.
 */
using CymeVik.Business.Services.Locator;
using CymeVik.Web.UI.Core.Pages;

namespace CymeVik.Web.UI.Core
{
    public abstract class OverviewEntityBasePage : BasePage
    {
        protected OverviewEntityBasePage()
        {
            ResetPageHistory = false;
        }

        public int EntityId
        {
            get { return PageParameters.Get<int>("EntityId"); }
        }
    }
}
