/*
 * Builds the function executor that a portal page needs to render. It sets the portal, page,
 * application path and URL match method, and loads the project's cached value. When a user id is
 * given, it loads that user. For portals whose users are subjects, and a user with a subject id,
 * it also loads the subject.
 */
using System.Web.Mvc;
using CymeVik.Business.Portals;
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Core.Value;

namespace CymeVik.Web.UI.CustomPortal
{
    public static class CustomPortalUtils
    {
        public static WebPortalPageFunctionExecutor GetExecuter(string applicationPath, Portal portal, PortalPage page, PortalUrlType portalMatchMethod, int? userId = null, int? intervalId = null, int? encounterId = null, int? variableGroupId = null, int? reportId = null)
        {
            var subjectServices = ServiceLocator<ISubjectServices>.Instance;
            var userServices = ServiceLocator<IUserServices>.Instance;

            var executer = new WebPortalPageFunctionExecutor(portal, page, applicationPath);
            executer.PortalMatchMethod = portalMatchMethod;
            executer.Project = ServiceLocator<ICacheServices>.Instance.GetProjectValue(portal.ProjectId);
            // Without a user id, the executor's User and Subject are left unset.
            if (userId.HasValue)
            {
                CymeVik.Business.Security.User user = userServices.Get(userId.Value, false);
                executer.User = user;

                if (portal.UserType == PortalUserType.Subject && user.SubjectId.HasValue)
                {
                    executer.Subject = subjectServices.GetSubject(userId.Value, user.SubjectId.Value, false, false);
                }
            }

            return executer;
        }
    }
}
