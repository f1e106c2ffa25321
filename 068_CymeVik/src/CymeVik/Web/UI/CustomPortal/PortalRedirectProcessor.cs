/*
 * Chooses where to send a portal user after a save. It walks a configured list of redirect rules,
 * each parsed into a condition type and a target page. For each rule in order it resolves the page
 * path, tests the condition against the user signed in through the portal cookie, and returns the
 * URL of the first rule whose condition holds. The enrollment status is fetched once and cached on
 * the instance, so several enrollment conditions in one list cost a single service call.
 */
using System;
using System.Collections.Generic;
using CymeVik.Business.Portals;
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Web.UI.CustomPortal
{
    public class PortalRedirectProcessor
    {
        private readonly PortalUrlType _matchMethod;
        private readonly IEnumerable<string> _redirectAfterSaveArray;
        private string ApplicationPath { get; set; }

        /// <summary>
        /// Cache for GetEnrollmentStatus. Once filled, the first subject's status is returned for
        /// every later call on this instance.
        /// </summary>
        private EnrollmentStatus? _enrollmentStatus;

        private EnrollmentStatus GetEnrollmentStatus(int subjectId)
        {
            if (!_enrollmentStatus.HasValue)
            {
                _enrollmentStatus = ServiceLocator<IProjectSubjectServices>.Instance.GetEnrollmentStatus(Portal.ProjectId, subjectId, null);
            }
            return _enrollmentStatus.Value;
        }

        private Portal Portal { get; set; }

        public PortalRedirectProcessor(string applicationPath, IEnumerable<string> redirectAfterSaveArray, PortalUrlType matchMethod, Portal portal)
        {
            Portal = portal;
            ApplicationPath = applicationPath;
            _redirectAfterSaveArray = redirectAfterSaveArray;
            _matchMethod = matchMethod;
        }

        /// <summary>
        /// Returns null when no list was supplied or when no rule's condition holds. Earlier
        /// entries take priority, because the loop stops at the first URL produced.
        /// </summary>
        public string GetAction()
        {
            if (_redirectAfterSaveArray == null)
            {
                return null;
            }

            var portalPageServices = ServiceLocator<IPortalPageServices>.Instance;
            foreach (var redirectAfterSave in _redirectAfterSaveArray)
            {
                var portalBehavior = PortalBehavior.Parse(redirectAfterSave);
                // The page path is looked up before the condition is tested, so it is resolved
                // even for rules that end up not matching.
                var pagePath = portalPageServices.GetPath(Portal.PortalId, portalBehavior.Action);
                var action = GetAction(Portal, portalBehavior.Type, _matchMethod, pagePath);
                if (action != null)
                {
                    return action;
                }
            }
            return null;
        }
        private string GetAction(Portal portal, PortalRedirectCondition redirectCondition, PortalUrlType matchMethod, string pagePath)
        {
            var redirect = false;
            var frag = "";
            // The signed-in user is read from the portal cookie again on each rule checked.
            var user = PortalAuthenticationCookie.FromCurrentRequest().UserInfo;

            // The user-verification and project-membership checks call their services every time.
            // Only the enrollment conditions share the cached status. Any condition not listed
            // leaves redirect false.
            switch (redirectCondition)
            {
                case PortalRedirectCondition.NotVerified:
                    redirect = !ServiceLocator<IUserServices>.Instance.Get(user.UserId).IsVerified;
                    break;
                case PortalRedirectCondition.EnrolledInError:
                    redirect = GetEnrollmentStatus(user.SubjectId) == EnrollmentStatus.EnrolledInError;
                    break;
                    case PortalRedirectCondition.EnrollmentReady:
                    redirect = GetEnrollmentStatus(user.SubjectId) == EnrollmentStatus.EnrollReady;
                    break;
                case PortalRedirectCondition.EnrollRemoved:
                    redirect = GetEnrollmentStatus(user.SubjectId) == EnrollmentStatus.EnrollRemoved;
                    break;
                case PortalRedirectCondition.Enrolled:
                    redirect = GetEnrollmentStatus(user.SubjectId) == EnrollmentStatus.Enrolled;
                    break;
                case PortalRedirectCondition.EnrollmentSuccess:
                    redirect = GetEnrollmentStatus(user.SubjectId) == EnrollmentStatus.EnrollmentSuccess;
                    break;
                case PortalRedirectCondition.NotInProject:
                    redirect = !ServiceLocator<ISubjectServices>.Instance.IsSubjectInProject(portal.ProjectId, user.SubjectId);
                    break;
            }
            // No fragment is added, since frag stays empty.
            return redirect ? PortalPageFunctionExecuter.CreateUrl(ApplicationPath, portal, pagePath, matchMethod, frag, false) : null;
        }
    }
}
