/*
 * View model for rendering a portal page with its portal, page, encounter schedule and function
 * executor. The constructor that takes a portal passes PortalId 0 and an empty PagePath to the
 * base; it does not take either value from portal or page.
 */
using CymeVik.Business.Portals;

namespace CymeVik.Web.UI.CustomPortal
{
	public class PageModel: CustomPortalModelBase
	{
		public EncounterSchedule EncounterSchedule { get; set; }
		public Portal Portal { get; set; }
		public PortalPage Page { get; set; }
		public WebPortalPageFunctionExecutor Executer { get; set; }

		public PageModel()
			: base(0, "", PortalUrlType.Default)
		{
			// empty
		}

		public PageModel(PortalUrlType matchMethod, Portal portal, PortalPage page, WebPortalPageFunctionExecutor executer)
			: base(0, "", matchMethod)
		{
			Portal = portal;
			Page = page;
			Executer = executer;
		}
	}
}
