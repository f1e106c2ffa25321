/*
 * Checks a new conversation before it is posted. ValidatePost requires two participants, a message
 * with text or documents, and the sender as exactly one participant, then works out which side is
 * a subject. ValidateParticipants rejects subject-to-subject messages and requires a common
 * project for user-to-user ones. For a user and a subject, GetSubjectsProjectSites gives the
 * subject's project sites, and ValidateUserMessagingWithSubject requires AddMessage permission for
 * the non-subject side at one of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Web.UI.Security;
using CymeVik.Business.Projects;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Data.Core;
using CymeVik.Web.Services.Controllers.Stxapi.Models.Messaging;

namespace CymeVik.Web.Services.Controllers.Stxapi.Messaging
{
    /// <summary>
    /// Validation of new conversations posted through the messaging controllers.
    /// </summary>
    public static class MessagingControllerUtils
    {
        public static void ValidatePost(string controllerName, int sendingUserId, ConversationPostModel model, SqlContext context)
        {
            // The users are copied to an array once, so counting and indexing below do not
            // enumerate the model again.
            ConversationUserModel[] users = model.Users.ToArray();

            if (users.Length != 2)
            {
                throw new Exception("There must be exactly two users in a new conversation");
            }

            if (model.Message == null)
            {
                throw new Exception("Message required to Post a Conversation");
            }
            
            // IsNullOrEmpty passes whitespace-only text, so a message of spaces with no documents
            // is accepted.
            if (string.IsNullOrEmpty(model.Message.Text) && (model.Message.DocumentIds == null || !model.Message.DocumentIds.Any()))
            {
                // This case throws a structured WebApiException, while the other shape checks here
                // throw a plain Exception.
                throw new WebApiException(ErrorDefinition.Conversation.MessageWithNoContent.ToError());
            }

            // The sender must be exactly one of the two entries.
            if (users.Count(u => u.UserId == sendingUserId) != 1)
            {
                throw new Exception("The sending user must be exactly one of the two users in a new conversation");
            }

            // The other user is whichever entry is not the sender.
            int otherUserId = users[0].UserId != sendingUserId ? users[0].UserId : users[1].UserId;

            // A null result is treated below as the other user not being a subject.
            int? receivingSubjectId = ServiceLocator<IUserServices>.Instance.GetSubjectIdFromUserId(otherUserId, context);
            // The sender's subject id comes from the current security context, not from a service
            // lookup.
            int? sendingSubjectId = CymeVikPrincipal.Current.SecurityContext.SubjectId;

            ValidateParticipants(controllerName, otherUserId, receivingSubjectId, sendingUserId, sendingSubjectId, context);
        }

        /// <summary>
        /// Reached only when exactly one side is a subject. Returns that subject's project sites:
        /// the receiver's from the subject service when the sender is not a subject, otherwise the
        /// sender's own Subject role assignments.
        /// </summary>
        private static IEnumerable<ProjectSite> GetSubjectsProjectSites(string controllerName, int? receivingSubjectId, int? sendingSubjectId, SqlContext context)
        {
            IList<ProjectSite> receivingUserSubjectsProjectSites;

            if (sendingSubjectId == null)
            {
                // receivingSubjectId is non-null here, because the caller has already ruled out
                // both ids being null.
                receivingUserSubjectsProjectSites = ServiceLocator<ISubjectServices>.Instance.GetProjectSitesForSubjectId(receivingSubjectId.GetValueOrDefault(), context);
                
                if (!receivingUserSubjectsProjectSites.Any())
                {
                    throw new NotAuthorizedException(controllerName, "Post", "receiving subject not any project", UserPermission.SubjectMessaging);
                }
            }
            else
            {
                IEnumerable<Common.Core.Security.UserRoleAssignment> ourUserProjectSiteAssignments = CymeVikPrincipal.Current.SecurityContext.RoleAssignments
                    .Where(r => object.Equals(r.Role, Common.Core.Enums.UserRole.Subject));

                if (!ourUserProjectSiteAssignments.Any())
                {
                    throw new NotAuthorizedException(controllerName, "Post", "sending subject not in any project", UserPermission.SubjectMessaging);
                }

                // An assignment with no ProjectId or SiteId gets 0 in that field.
                receivingUserSubjectsProjectSites = ourUserProjectSiteAssignments.Select(r => new ProjectSite()
                {
                    ProjectId = r.ProjectId.GetValueOrDefault(),
                    SiteId = r.SiteId.GetValueOrDefault()
                }).ToArray();
            }

            return receivingUserSubjectsProjectSites;
        }

        /// <summary>
        /// Exactly three cases are handled: both are subjects, which is rejected; neither is a
        /// subject, which needs a common project; or one of them is a subject, which is checked
        /// against that subject's sites.
        /// </summary>
        private static void ValidateParticipants(string controllerName, int receivingUserId, int? receivingSubjectId, int sendingUserId, int? sendingSubjectId, SqlContext context)
        {
            //this is subject to subject messaging, which is not supported
            if (receivingSubjectId != null && sendingSubjectId != null)
            {
                throw new Exception("Subject to Subject messaging not supported");
            }

            //this is user to user messaging - sender and receiver must have a common project
            if (receivingSubjectId == null && sendingSubjectId == null)
            {
                if (!ServiceLocator<IUserServices>.Instance.DoUsersHaveCommonProject(receivingUserId, sendingUserId, context))
                {
                    throw new NotAuthorizedException(controllerName, "Post", "sender and receiver must have a common project", UserPermission.UserMessaging);
                }

                return;
            }

            IEnumerable<ProjectSite> receivingUserSubjectsProjectSites = GetSubjectsProjectSites(controllerName, receivingSubjectId, sendingSubjectId, context);

            // When this is true the receiver is the subject, since the both-null case has already
            // returned.
            bool senderIsUser = sendingSubjectId == null;

            ValidateUserMessagingWithSubject(controllerName, senderIsUser, receivingUserId, receivingUserSubjectsProjectSites, context);
        }

        /// <summary>
        /// The first site that passes returns at once. Only the non-subject side's permission is
        /// checked, and an empty site list leads straight to the throw.
        /// </summary>
        private static void ValidateUserMessagingWithSubject(string controllerName, bool senderIsUser, int receivingUserId, IEnumerable<ProjectSite> subjectsProjectSites, SqlContext context)
        {
            //If the sender is a user, ensure that he is in a project with the receiving subject
            if (senderIsUser)
            {
                foreach (ProjectSite projectSite in subjectsProjectSites)
                {
                    // The sender's permission is read from the current principal's security
                    // context for each site.
                    if (CymeVikPrincipal.Current.SecurityContext.HasAnyAccess(false, true, true, null, null, projectSite.ProjectId, projectSite.SiteId, null, UserPermission.AddMessage))
                    {
                        return;
                    }
                }

                throw new NotAuthorizedException(controllerName, "Post", "sending user", UserPermission.AddMessage);
            }

            //Else the sender is a subject
            //Ensure that the receiving user is in a project site with the sending subject
            foreach (ProjectSite projectSite in subjectsProjectSites)
            {
                // The receiver's permission cannot come from the current principal, so it is asked
                // of the authorization service for each site.
                if (ServiceLocator<IAuthorizationServices>.Instance.HasProjectSitePermission(receivingUserId, projectSite.ProjectId, projectSite.SiteId, UserPermission.AddMessage, context))
                {
                    return;
                }
            }

            throw new NotAuthorizedException(controllerName, "Post", "receiving user", UserPermission.AddMessage);
        }
    }
}
