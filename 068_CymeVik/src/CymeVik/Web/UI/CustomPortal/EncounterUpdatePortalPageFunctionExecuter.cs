/*
 * Portal page function executor that handles every function through its base class except
 * EncounterSchedule and EncounterActions, for which Replace returns null instead of delegating.
 * Both constructors pass their arguments straight to the base.
 */
using CymeVik.Business.Portals;

namespace CymeVik.Web.UI.CustomPortal
{
	public class EncounterUpdatePortalPageFunctionExecuter: WebPortalPageFunctionExecutor
	{
		public EncounterUpdatePortalPageFunctionExecuter(Portal portal, PortalPage page, string applicationPath)
			: base(portal, page, applicationPath)
		{
			// empty
		}

		public EncounterUpdatePortalPageFunctionExecuter(Portal portal, PortalPage page, string applicationPath, int? intervalId, int? encounterId)
			: base(portal, page, applicationPath, intervalId, encounterId)
		{
			// empty
		}

		public override string Replace(PortalPageFunction function)
		{
			if (function.Definition.Name == PortalPageFunctionName.EncounterSchedule ||
				function.Definition.Name == PortalPageFunctionName.EncounterActions)
			{
				return null;
			}

			return base.Replace(function);
		}
	}
}
