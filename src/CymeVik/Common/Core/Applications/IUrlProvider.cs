using System;
using CymeVik.Common.Core.Workspaces;

namespace CymeVik.Common.Core.Applications
{
    /// <summary>
    /// Summarizes the methods that return URLs for the application.
    /// </summary>
    public interface IUrlProvider
    {
        /// <summary>
        /// Gets the application's URL using the machine's server IP instead of the host name. 
        /// </summary>
        string GetApplicationPathWithIpAddressUrl();

        /// <summary>
        /// Gets a URL to the running application.
        /// </summary>
        string GetApplicationUrl();
        
        /// <summary>
        /// Gets the conversation URL.
        /// </summary>
        string GetConversationUrl(int userId, string projectCode, bool isSubject, int conversationId);

        /// <summary>
        /// URL for a document by its GUID.
        /// </summary>
        string GetDocumentUrl(Guid documentId);

        /// <summary>
        /// Link a user follows to verify the email address for a project.
        /// </summary>
        string GetEmailAddressVerificationUrl(int userId, string projectCode);

        /// <summary>
        /// Login URL for the given project code; without one, the application's login page.
        /// </summary>
        string GetLoginUrl(string projectCode = null);

        /// <summary>
        /// URL formed from a project code.
        /// </summary>
        string GetProjectCodeUrl(string projectCode);

        /// <summary>
        /// URL of the reset password page.
        /// </summary>
        string GetResetPasswordUrl();

        /// <summary>
        /// Link that unlocks the user's account.
        /// </summary>
        string GetUnlockAccountUrl(int userId, string projectCode);

        /// <summary>
        /// Gets an item's Url from the various definition ids that uniquely identify it.
        /// </summary>
        string GetWorkspaceItem(int workspaceId, int entityDefinitionId, WorkspaceEntityType workspaceEntityType, Enums.UserRole role);

        /// <summary>
        /// Gets the document's URL.
        /// </summary>
        string GetWorkspaceDocument(int workspaceId, int documentId, WorkspaceEntityType workspaceEntityType, Enums.UserRole role);
    }
}
