/*
 * Assembles a WebPortalPageFunctionExecutor for one custom portal page request, pulling each piece
 * of data from services resolved through ServiceLocator. The executor always receives the portal,
 * page, application path, interval and encounter ids, the match method and the cached project.
 * Everything else is loaded only when a user id is given, and subject data only when the portal
 * serves subjects and that user is linked to a subject. Properties that are not loaded keep
 * whatever the executor's constructor gave them.
 */
namespace CymeVik.Web.UI.CustomPortal
{
    using CymeVik.Business.Services;
    using CymeVik.Business.Services.Locator;
    using CymeVik.Business.Portals;
    using CymeVik.Business.Users;

	public static class CustomPortalUtils
	{
		public static WebPortalPageFunctionExecutor GetExecuter(string applicationPath, Portal portal, PortalPage page, PortalUrlType portalMatchMethod, int? userId = null, int? intervalId = null, int? encounterId = null, int? variableGroupId = null, int? reportId = null)
        {
            var customPortalServices = ServiceLocator<ICustomPortalServices>.Instance;
            var subjectServices = ServiceLocator<ISubjectServices>.Instance;
            var reportServices = ServiceLocator<IReportServices>.Instance;
            var reportTemplateSerivce = ServiceLocator<IReportTemplateServices>.Instance;
            var variableGroupServices = ServiceLocator<IVariableGroupServices>.Instance;
            var userServices = ServiceLocator<IUserServices>.Instance;


            var webPortalPageFunctionExecuter = new WebPortalPageFunctionExecutor(portal, page, applicationPath, intervalId, encounterId);
			webPortalPageFunctionExecuter.PortalMatchMethod = portalMatchMethod;

			// portal must not be null, because its ProjectId selects the project from the cache.
			// After that, every later lookup uses the executor's project id, not the portal's.
			webPortalPageFunctionExecuter.Project = ServiceLocator<ICacheServices>.Instance.GetProjectValue(portal.ProjectId);

			var projectId = webPortalPageFunctionExecuter.Project.ProjectId;
			

			if (userId != null)
			{
				// Universal reports are loaded for any user id that is given, before the portal
				// type is checked.
				webPortalPageFunctionExecuter.ProjectReports = reportServices.GetUniversalReports(projectId, true);
				var user = userServices.Get((int) userId);
				webPortalPageFunctionExecuter.User = user;

				if (portal.UserType == PortalUserType.Subject)
				{
					var customerId = (int)user.CustomerId;
					int? subjectId = user.SubjectId;

					if (subjectId != null)
					{
                        webPortalPageFunctionExecuter.Subject = subjectServices.GetSubject((int)userId, (int)subjectId, false, false, null);
						webPortalPageFunctionExecuter.ProjectVariableGroups = subjectServices.GetProjectVariableGroupSummariesForSubjectDataEntry(customerId, projectId, (int)subjectId);
						webPortalPageFunctionExecuter.EncounterSchedule = customPortalServices.GetEncounterSchedule((int) userId, projectId, (int) subjectId);
						if (intervalId != null)
						{
							webPortalPageFunctionExecuter.EncounterReports = reportServices.GetIntervalReports(projectId, (int)intervalId, true);
							// The encounter is taken from the schedule loaded just above, so the
							// schedule call must stay first. encounterId may be null and is passed
							// through unchanged.
							webPortalPageFunctionExecuter.Encounter = webPortalPageFunctionExecuter.EncounterSchedule.GetEncounter((int)intervalId, encounterId);
						}
						if (variableGroupId != null)
						{
							webPortalPageFunctionExecuter.VariableGroupName = variableGroupServices.GetName((int) variableGroupId);
						}
					}
				}
			}

			return webPortalPageFunctionExecuter;
		}
    }
}
