/*
 * Builds relative workspace links as query strings and returns an empty string for every other
 * URL, except the IP-address path, which throws NotSupportedException.
 */
using System;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Workspaces;

namespace CymeVik.Common.Core.Applications
{
    public class DefaultUrlProvider : IUrlProvider
    {
        /// <summary>
        /// Formats with the current culture and no URL encoding. For example, workspace 5,
        /// definition 12 and a role whose RoleId is 3 give
        /// "WorkspaceItemUrl?workspaceId=5&amp;entityDefinitionId=12&amp;workspaceEntityType=…&amp;roleId=3",
        /// with the entity type written through its ToString(). A null role throws
        /// NullReferenceException.
        /// </summary>
        public string GetWorkspaceItem(int workspaceId, int entityDefinitionId, WorkspaceEntityType workspaceEntityType, UserRole role)
        {
            return string.Format(
                "WorkspaceItemUrl?workspaceId={0}&entityDefinitionId={1}&workspaceEntityType={2}&roleId={3}",
                workspaceId,
                entityDefinitionId,
                workspaceEntityType,
                role.RoleId);
        }

        /// <summary>
        /// Same WorkspaceItemUrl path, with a documentId parameter in place of entityDefinitionId.
        /// </summary>
        public string GetWorkspaceDocument(int workspaceId, int documentId, WorkspaceEntityType workspaceEntityType, UserRole role)
        {
            return string.Format(
                "WorkspaceItemUrl?workspaceId={0}&documentId={1}&workspaceEntityType={2}&roleId={3}",
                workspaceId,
                documentId,
                workspaceEntityType,
                role.RoleId);
        }

        public string GetApplicationUrl()
        {
            return "";
        }

        public string GetLoginUrl(string projectCode)
        {
            return "";
        }

        public string GetResetPasswordUrl()
        {
            return "";
        }

        public string GetEmailAddressVerificationUrl(int userId, string projectCode)
        {
            return "";
        }

        public string GetApplicationPathWithIpAddressUrl()
        {
            throw new NotSupportedException();
        }

        public string GetUnlockAccountUrl(int userId, string projectCode)
        {
            return "";
        }

        public string GetConversationUrl(int userId, string projectCode, bool isSubject, int conversationId)
        {
            return "";
        }

        public string GetDocumentUrl(Guid documentId)
        {
            return "";
        }

        public string GetProjectCodeUrl(string projectCode)
        {
            return "";
        }
    }
}
