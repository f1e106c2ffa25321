/*
 * Defines how application URLs are built: workspace item and document links chosen by workspace
 * id, entity or document id, entity type and user role, plus fixed login, verification, password
 * reset, unlock and base URLs.
 */
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Workspaces;

namespace CymeVik.Common.Core.Applications
{
    public interface IUrlProvider
    {
        string GetWorkspaceItem(int workspaceId, int entityDefinitionId, WorkspaceEntityType workspaceEntityType, UserRole role);

        string GetWorkspaceDocument(int workspaceId, int documentId, WorkspaceEntityType workspaceEntityType, UserRole role);

        string GetApplicationUrl();

        string GetLoginUrl();

        string GetEmailAddressVerificationUrl();

        string GetResetPasswordUrl();

        string GetApplicationPathWithIpAddressUrl();

        string GetUnlockAccountUrl();
    }
}
