/*
 * Builds download URLs for workspace items and documents by delegating to the download page link
 * creators, passing the workspace id, entity or document id, entity type and role through
 * unchanged.
 */
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Workspaces;
using CymeVik.Web.UI.Navigation.Pages;

namespace CymeVik.Web.UI.Navigation
{
	public class CymeVikUrlProvider : IUrlProvider
	{
		public string GetWorkspaceItem(int workspaceId, int entityDefinitionId, WorkspaceEntityType workspaceEntityType,
            UserRoleEnum role)
		{
			return PageLinks.Documents.Download.WorkspaceItemUrlCreator(workspaceId, entityDefinitionId,
                workspaceEntityType, role).Create();
		}

		public string GetWorkspaceDocument(int workspaceId, int documentId, WorkspaceEntityType workspaceEntityType, UserRoleEnum role)
		{
			return PageLinks.Documents.Download.WorkspaceDocumentUrlCreator(workspaceId, documentId, workspaceEntityType, role).Create();
		}
	}
}
