/*
 * Builds absolute links into the web application by joining the configured ExternalServerUrl, the
 * hosting virtual path and route segments with UrlUtils.Combine. The class holds no state, so each
 * call reads ApplicationContext settings and HostingEnvironment afresh. Most methods take an
 * optional project code: a non-empty code puts the route under "ui", "a", code, and a null or
 * empty code drops the project. The IP-address link and the workspace download links do not start
 * from ExternalServerUrl; the workspace links come from PageLinks creators.
 */
using CymeVik.Business.Services;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Workspaces;
using CymeVik.Business.Config;
using CymeVik.Web.UI.Navigation.Pages;
using ApplicationContext = CymeVik.Business.Config.ApplicationContext;
using System;
using System.Web.Hosting;

namespace CymeVik.Web.UI.Navigation
{
    public class CymeVikUrlProvider : IUrlProvider
    {
        #region Get Application Url

        /// <summary>
        /// These URLs are built from the configured external server URL, not from the incoming
        /// request.
        /// </summary>
        public string GetApplicationUrl()
        {
            return UrlUtils.Combine
                (
                    ApplicationContext.CymeVikDbSettings.ExternalServerUrl,
                    HostingEnvironment.ApplicationVirtualPath
                );
        }

        #endregion

        public string GetApplicationPathWithIpAddressUrl()
        {
            // The host part comes from a UrlUtils host-IP helper rather than from
            // ExternalServerUrl, and the path from "~", so this link can differ from
            // GetApplicationUrl when the external URL is a different name.
            return UrlUtils.CreateHostIpAddressUrl() + UrlUtils.CreateApplicationPathUrl("~");
        }

        public string GetConversationUrl(int userId, string projectCode, bool isSubject, int conversationId)
        {
            // Subjects are sent to the "ui" area, scoped to the project when a code is given;
            // everyone else goes to "legacy2".
            var relativeUrl = string.Format("conversations/{0}", userId);
            if (isSubject)
            {
                if (!string.IsNullOrEmpty(projectCode))
                {
                    // For example, a subject with project code "ABC" and user 42 gets the segments
                    // ui, a, ABC, conversations/42 after the server URL and virtual path.
                    return UrlUtils.Combine
                    (
                        ApplicationContext.CymeVikDbSettings.ExternalServerUrl,
                        HostingEnvironment.ApplicationVirtualPath,
                        "ui",
                        "a",
                        projectCode,
                        relativeUrl
                    );
                }
                return UrlUtils.Combine
                    (
                        ApplicationContext.CymeVikDbSettings.ExternalServerUrl,
                        HostingEnvironment.ApplicationVirtualPath,
                        "ui",
                        relativeUrl
                    );
            }
            else
            {
                return UrlUtils.Combine
                    (
                        ApplicationContext.CymeVikDbSettings.ExternalServerUrl,
                        HostingEnvironment.ApplicationVirtualPath,
                        "legacy2",
                        relativeUrl
                    );
            }
        }

        public string GetDocumentUrl(Guid documentId)
        {
            // A Guid formats in its default hyphenated form, so the segment reads "documents/"
            // followed by the 36-character id.
            var relativeUrl = string.Format("documents/{0}", documentId);
            return UrlUtils.Combine
            (
                ApplicationContext.CymeVikDbSettings.ExternalServerUrl,
                HostingEnvironment.ApplicationVirtualPath,
                "stxapi",
                relativeUrl
            );
        }

        public  string GetLoginUrl(string projectCode)
        {
            if (!string.IsNullOrEmpty(projectCode))
            {
                // With project code "ABC" the segments after the virtual path are ui, a, ABC,
                // login.
                return UrlUtils.Combine
                (
                    ApplicationContext.CymeVikDbSettings.ExternalServerUrl,
                    HostingEnvironment.ApplicationVirtualPath,
                    "ui",
                    "a",
                    projectCode,
                    "login"
                );
            }
            // Without a project code, the login page's own link is used; this path skips
            // ApplicationVirtualPath, so that link is expected to include the application path
            // already.
            return UrlUtils.Combine
                (
                    ApplicationContext.CymeVikDbSettings.ExternalServerUrl,
                    PageLinks.Account.Login.UrlCreator().Create()
                );
        }

        public string GetEmailAddressVerificationUrl(int userId, string projectCode)
        {
            if (string.IsNullOrEmpty(projectCode))
            {
                var relativeUrl = MvcPageLinks.VerifyAccount.GetRelativeUrlNoParameters();
                // The VerifyAccount relative URL is a format string with the user id in slot {0}.
                relativeUrl = UrlUtils.Combine("ui", string.Format(relativeUrl, userId));
                return UrlUtils.Combine
                (
                    ApplicationContext.CymeVikDbSettings.ExternalServerUrl,
                    HostingEnvironment.ApplicationVirtualPath,
                    relativeUrl
                 );
            }
            else
            {
                // The project branch builds its own route instead of the VerifyAccount format
                // string. Its last segment is the user id with "?" appended, such as "42?", so the
                // URL ends in an empty query marker.
                return UrlUtils.Combine
                (
                     ApplicationContext.CymeVikDbSettings.ExternalServerUrl,
                     HostingEnvironment.ApplicationVirtualPath,
                     "ui",
                     "a",
                     projectCode,
                     "verify-email",
                     userId + "?"
                );
            }

        }

        public  string GetProjectCodeUrl(string projectCode)
        {
            if (!string.IsNullOrEmpty(projectCode))
            {
                return UrlUtils.Combine
                (
                  ApplicationContext.CymeVikDbSettings.ExternalServerUrl,
                  HostingEnvironment.ApplicationVirtualPath,
                  "ui",
                  "a",
                  projectCode
                );
            }
            // Returns an empty string when there is no project code, not a fallback URL.
            return "";
        }

        public string GetResetPasswordUrl()
        {
            // This link has no user or project part, and the ResetPassword relative URL is used as
            // is, with no format arguments.
            return UrlUtils.Combine
                (
                    ApplicationContext.CymeVikDbSettings.ExternalServerUrl,
                    HostingEnvironment.ApplicationVirtualPath,
                    MvcPageLinks.ResetPassword.GetRelativeUrlNoParameters()
                );

        }

        public  string GetUnlockAccountUrl(int userId, string projectCode)
        {
            // Like VerifyAccount, this relative URL is a format string with the user id in slot
            // {0}; both branches below fill it in.
            var relativeUrl = MvcPageLinks.Unlock.GetRelativeUrlNoParameters();
            
            // the project code is optional since someone could be trying to unlock
            // their account on the login page - they couldn't see the URL and might
            // have an email with one in it without the project code.

            relativeUrl = string.IsNullOrEmpty(projectCode)
                ? UrlUtils.Combine("ui", string.Format(relativeUrl, userId))
                : UrlUtils.Combine("ui", "a", projectCode, string.Format(relativeUrl, userId));

            // The "ui" or "ui/a/{code}" prefix is built first, so the server URL and virtual path
            // go in front of it here.
            return UrlUtils.Combine
                (
                    ApplicationContext.CymeVikDbSettings.ExternalServerUrl,
                     HostingEnvironment.ApplicationVirtualPath,
                     relativeUrl
                );

        }

        public  string GetWorkspaceItem(int workspaceId, int entityDefinitionId, WorkspaceEntityType workspaceEntityType, UserRole role)
        {
            // This returns whatever the PageLinks creator builds, which is not combined with
            // ExternalServerUrl. The role and entity type pass straight through.
            return PageLinks.Documents.Download.WorkspaceItemUrlCreator(workspaceId, entityDefinitionId, workspaceEntityType, role).Create();
        }

        public string GetWorkspaceDocument(int workspaceId, int documentId, WorkspaceEntityType workspaceEntityType, UserRole role)
        {
            // Same as GetWorkspaceItem, except a document id is passed in place of an entity
            // definition id.
            return PageLinks.Documents.Download.WorkspaceDocumentUrlCreator(workspaceId, documentId, workspaceEntityType, role).Create();
        }
    }
}
