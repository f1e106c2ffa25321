/*
 * Carries what a portal page view renders: the portal, the page, an encounter schedule and the
 * executor that runs the page's functions.
 */
using CymeVik.Business.Portals;

namespace CymeVik.Web.UI.CustomPortal
{
    public class PageModel : CustomPortalModelBase
    {
        public EncounterSchedule EncounterSchedule { get; set; }

        public Portal Portal { get; set; }

        public PortalPage Page { get; set; }

        public WebPortalPageFunctionExecutor Executer { get; set; }

        public PageModel()
            : base(0, "", PortalUrlType.None)
        {
        }

        /// <summary>
        /// PortalId stays 0 and PagePath empty even though a portal is given; only the match method
        /// reaches the base state.
        /// </summary>
        public PageModel(PortalUrlType matchMethod, Portal portal, PortalPage page, WebPortalPageFunctionExecutor executer)
            : base(0, "", matchMethod)
        {
            Portal = portal;
            Page = page;
            Executer = executer;
        }
    }
}
