using System.Threading;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Workspaces;
using CymeVik.Web.UI.Exporters;
using CymeVik.Web.UI.Core;

namespace CymeVik.Web.UI.Navigation.Pages {
	#region Class: BinaryDocumentPageLink

	/// <summary>
	/// Generates a standardized link to a binary document.
	/// </summary>
	/// <remarks>
	/// Can be overridden or extended to provide additional query valuse (e.g. project, subject, enrollment, etc) for log file processing.
	/// </remarks>
	public class BinaryDocumentPageLink : EntityIdPageLink {
		#region Con/destructors

		/// <summary>
		/// All links from this class target the binary resource handler under the content root.
		/// </summary>
		public BinaryDocumentPageLink () : base("BinaryResource.axd", "~/_content") {
		}

		/// <summary>
		/// Gets the URL creates for the binary document.
		/// </summary>
		/// <param name="documentId">The document id.</param>
		/// <param name="forceDownload">if set to <c>true</c> [force download].</param>
		/// <returns></returns>
		public UrlCreator UrlCreator (int documentId, bool forceDownload) {
			var parameterCollection = new ParameterCollection();
			parameterCollection.Add("EntityId", documentId);
			parameterCollection.Add("BinaryResourceType", BinaryResourceType.Document);
			parameterCollection.Add("ForceDownload", forceDownload);
			// The UI culture name and its short date pattern travel with the request, so the
			// handler can format output for the user's culture.
			parameterCollection.Add("Language", Thread.CurrentThread.CurrentUICulture.Name);
			parameterCollection.Add("DateFormat", Thread.CurrentThread.CurrentUICulture.DateTimeFormat.ShortDatePattern);

			return new UrlCreator(PageId, Url, parameterCollection);
		}

		/// <summary>
		/// URL creator for a cached document info instance
		/// </summary>
		/// <param name="handle">Handle to the cached document info instance</param>
		/// <param name="forceDownload">Whether or not to force a download of the binary resource</param>
		/// <returns></returns>
		public UrlCreator CachedDocumentInfo(string handle, bool forceDownload)
		{
			var parameterCollection = new ParameterCollection();
			parameterCollection.Add("CachedDocumentInfoHandle", handle);
			parameterCollection.Add("BinaryResourceType", BinaryResourceType.Document);
			parameterCollection.Add("ForceDownload", forceDownload);
			parameterCollection.Add("Language", Thread.CurrentThread.CurrentUICulture.Name);
			parameterCollection.Add("DateFormat", Thread.CurrentThread.CurrentUICulture.DateTimeFormat.ShortDatePattern);

			return new UrlCreator(PageId, Url, parameterCollection);
		}

		/// <summary>
		/// Gets the URL creator for a data set export.
		/// </summary>
		/// <param name="outputType">The output file type.</param>
		/// <param name="filterId">The filter id.</param>
		/// <param name="zipOutput">if set to <c>true</c> [zip output].</param>
		/// <param name="password">The password.</param>
		/// <param name="forceDownload">if set to <c>true</c> [force download].</param>
		/// <returns></returns>
		public UrlCreator DataSetExportUrlCreator (OutputFileTypeEnum outputType, int? filterId, bool zipOutput, string password, bool forceDownload) {
			// Starts from the current project parameters, so the export is scoped to the project
			// in the current request. FilterId may be null.
			var parameterCollection = ProjectParameterCollection;
			parameterCollection.Add("BinaryResourceType", BinaryResourceType.DataSetExport);
			parameterCollection.Add("OutputType", outputType.Id);
			parameterCollection.Add("FilterId", filterId);
			parameterCollection.Add("DoZipOutput", zipOutput);
			// The password stays out of the query parameters: it is kept in the user's session,
			// where the download handler reads it.
			ContextManager.Current.SessionManager.DataCache.ReplaceCachedObject("DataSetExportPassword", password);
			parameterCollection.Add("ForceDownload", forceDownload);
			parameterCollection.Add("Language", Thread.CurrentThread.CurrentUICulture.Name);
			parameterCollection.Add("DateFormat", Thread.CurrentThread.CurrentUICulture.DateTimeFormat.ShortDatePattern);
			return new UrlCreator(PageId, Url, parameterCollection);
		}
		/// <summary>
		/// Creates a URL for the workspace document.
		/// </summary>
		/// <param name="workspaceId">Workspace id</param>
		/// <param name="documentId">Document Id</param>
		/// <param name="workspaceEntityType">type of entity this document is associated with</param>
		/// <param name="role">current users role</param>
		/// <returns></returns>
		public UrlCreator WorkspaceDocumentUrlCreator(int workspaceId, int documentId, WorkspaceEntityType workspaceEntityType, UserRoleEnum role) {
			var parameterCollection = new ParameterCollection();
			parameterCollection.Add("BinaryResourceType", BinaryResourceType.WorkspaceDocument);
			parameterCollection.Add("WorkspaceId", workspaceId);
			parameterCollection.Add("DocumentId", documentId);
			parameterCollection.Add("WorkspaceEntityType", (int)workspaceEntityType);
			parameterCollection.Add("RoleId", role.IntValue);
			parameterCollection.Add("Language", Thread.CurrentThread.CurrentUICulture.Name);
			parameterCollection.Add("DateFormat", Thread.CurrentThread.CurrentUICulture.DateTimeFormat.ShortDatePattern);
			// The tick count makes every generated URL unique, so each request differs from any
			// earlier one.
			parameterCollection.Add("TimeStamp", System.DateTime.Now.Ticks);

			// UseCookielessMode is set on the creator for workspace links.
			return new UrlCreator(PageId, Url, parameterCollection){UseCookielessMode = true};
		}

		/// <summary>
		/// Builds a workspace link with UseCache set instead of workspace or document ids; it is
		/// unique per call through the time stamp.
		/// </summary>
		public UrlCreator CachedWorkspaceItemUrlCreator(WorkspaceEntityType workspaceEntityType, UserRoleEnum role)
		{
			var parameterCollection = new ParameterCollection();
			parameterCollection.Add("BinaryResourceType", BinaryResourceType.WorkspaceDocument);
			parameterCollection.Add("UseCache", true);
			parameterCollection.Add("WorkspaceEntityType", (int)workspaceEntityType);
			parameterCollection.Add("RoleId", role.IntValue);
			parameterCollection.Add("TimeStamp", System.DateTime.Now.Ticks);
			parameterCollection.Add("Language", Thread.CurrentThread.CurrentUICulture.Name);
			parameterCollection.Add("DateFormat", Thread.CurrentThread.CurrentUICulture.DateTimeFormat.ShortDatePattern);
			return new UrlCreator(PageId, Url, parameterCollection) { UseCookielessMode = true };
		}

		/// <summary>
		/// Creates a URL for the workspace Item.
		/// </summary>
		/// <param name="workspaceId">Workspace id</param>
		/// <param name="entityDefinitionId">Entity Def Id</param>
		/// <param name="workspaceEntityType">type of entity this document is associated with</param>
		/// <param name="role">current users role</param>
		/// <returns></returns>
		public UrlCreator WorkspaceItemUrlCreator(int workspaceId, int entityDefinitionId, WorkspaceEntityType workspaceEntityType, UserRoleEnum role) {
			// Same as the workspace document link, but identifies the item by entity definition id
			// instead of document id.
			var parameterCollection = new ParameterCollection();
			parameterCollection.Add("BinaryResourceType", BinaryResourceType.WorkspaceDocument);
			parameterCollection.Add("WorkspaceId", workspaceId);
			parameterCollection.Add("EntityDefinitionId", entityDefinitionId);
			parameterCollection.Add("WorkspaceEntityType", (int)workspaceEntityType);
			parameterCollection.Add("RoleId", role.IntValue);
			parameterCollection.Add("TimeStamp", System.DateTime.Now.Ticks);
			parameterCollection.Add("Language", Thread.CurrentThread.CurrentUICulture.Name);
			parameterCollection.Add("DateFormat", Thread.CurrentThread.CurrentUICulture.DateTimeFormat.ShortDatePattern);
			return new UrlCreator(PageId, Url, parameterCollection) { UseCookielessMode = true };
		}

		#endregion
	}

	#endregion
}
