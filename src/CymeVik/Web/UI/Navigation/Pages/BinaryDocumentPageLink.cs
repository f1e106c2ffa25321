/*
 * Builds download links that all point at the BinaryResource.axd handler. Each method fills a
 * parameter collection whose BinaryResourceType tells the handler what kind of resource the link
 * is for, then adds ids and flags. It then wraps the collection with the inherited PageId and Url
 * in a new UrlCreator. Most methods also send the current thread's UI culture name and short date
 * pattern. The three workspace methods add a tick timestamp and turn on cookieless mode. The data
 * set export method is the only one that also writes to session state, and it starts from the
 * inherited ProjectParameterCollection rather than an empty collection.
 */
using System;
using CymeVik.Business.Config;
using CymeVik.Business.Core;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Workspaces;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Exporters;
using System.Threading;

namespace CymeVik.Web.UI.Navigation.Pages
{
    public class BinaryDocumentPageLink : EntityIdPageLink
    {
        /// <summary>
        /// Fixes the handler name to BinaryResource.axd under the root "~/", so callers choose only
        /// the parameters and never the target.
        /// </summary>
        public BinaryDocumentPageLink() : base("BinaryResource.axd", "~/")
        {
        }

        /// <summary>
        /// EntityId carries the document id, and BinaryResourceType.Document tells the handler
        /// which kind of resource that id refers to. ForceDownload is passed through exactly as the
        /// caller gives it.
        /// </summary>
        public UrlCreator UrlCreator(int documentId, bool forceDownload)
        {
            var parameters = new ParameterCollection(ApplicationContext.CymeVikSettings.EncryptParameters);
            parameters.Add("EntityId", documentId);
            parameters.Add("BinaryResourceType", BinaryResourceType.Document);
            parameters.Add("ForceDownload", forceDownload);
            // These values are read when the link is built, not when it is clicked. On a thread
            // whose UI culture is en-US this adds Language=en-US and DateFormat=M/d/yyyy, and a
            // later culture change leaves an already built link as it was.
            parameters.Add("Language", Thread.CurrentThread.CurrentUICulture.Name);
            parameters.Add("DateFormat", Thread.CurrentThread.CurrentUICulture.DateTimeFormat.ShortDatePattern);
            return new UrlCreator(PageId, Url, parameters);
        }

        /// <summary>
        /// Same parameters as UrlCreator, except that the handle string, under
        /// CachedDocumentInfoHandle, takes the place of EntityId.
        /// </summary>
        public UrlCreator CachedDocumentInfo(string handle, bool forceDownload)
        {
            var parameters = new ParameterCollection(ApplicationContext.CymeVikSettings.EncryptParameters);
            parameters.Add("CachedDocumentInfoHandle", handle);
            parameters.Add("BinaryResourceType", BinaryResourceType.Document);
            parameters.Add("ForceDownload", forceDownload);
            parameters.Add("Language", Thread.CurrentThread.CurrentUICulture.Name);
            parameters.Add("DateFormat", Thread.CurrentThread.CurrentUICulture.DateTimeFormat.ShortDatePattern);
            return new UrlCreator(PageId, Url, parameters);
        }

        /// <summary>
        /// ForceDownload is always true here, so isErrorLog is the only choice left to the caller.
        /// </summary>
        public UrlCreator LogFile(bool isErrorLog)
        {
            var parameters = new ParameterCollection(ApplicationContext.CymeVikSettings.EncryptParameters);
            parameters.Add("BinaryResourceType", BinaryResourceType.LogFile);
            parameters.Add("IsErrorLog", isErrorLog);
            parameters.Add("ForceDownload", true);
            parameters.Add("Language", Thread.CurrentThread.CurrentUICulture.Name);
            parameters.Add("DateFormat", Thread.CurrentThread.CurrentUICulture.DateTimeFormat.ShortDatePattern);
            return new UrlCreator(PageId, Url, parameters);
        }

        /// <summary>
        /// Sends only the project id and the resource type. Unlike the other methods in this class,
        /// it adds no ForceDownload, Language or DateFormat.
        /// </summary>
        public UrlCreator ProjectRawExportUrlCreator(int projectId)
        {
            var parameters = new ParameterCollection(ApplicationContext.CymeVikSettings.EncryptParameters);
            parameters.Add("ProjectId", projectId);
            parameters.Add("BinaryResourceType", BinaryResourceType.ProjectRawExport);
            return new UrlCreator(PageId, Url, parameters);
        }

        /// <summary>
        /// Every argument except password ends up in the link. The password is stored in the
        /// session under one fixed key rather than one per link, so all export links built in one
        /// session share a single stored password.
        /// </summary>
        public UrlCreator DataSetExportUrlCreator(OutputFileTypeEnum outputType, int? filterId, bool zipOutput, string password,
                                                  bool forceDownload)
        {
            var parameters = ProjectParameterCollection;
            parameters.Add("BinaryResourceType", BinaryResourceType.DataSetExport);
            parameters.Add("OutputType", outputType.Id);
            // A null filterId is still added under FilterId rather than left out.
            parameters.Add("FilterId", filterId);
            parameters.Add("DoZipOutput", zipOutput);
            // The password stays out of the link: it is kept in the user's session, where the
            // download handler reads it.
            ContextManager.Current.SessionManager.DataCache.ReplaceCachedObject("DataSetExportPassword", password);
            parameters.Add("ForceDownload", forceDownload);
            parameters.Add("Language", Thread.CurrentThread.CurrentUICulture.Name);
            parameters.Add("DateFormat", Thread.CurrentThread.CurrentUICulture.DateTimeFormat.ShortDatePattern);
            return new UrlCreator(PageId, Url, parameters);
        }

        /// <summary>
        /// Names a workspace document by workspace id plus document id, and sends only the role's
        /// RoleId, not the role object.
        /// </summary>
        public UrlCreator WorkspaceDocumentUrlCreator(int workspaceId, int documentId, WorkspaceEntityType workspaceEntityType, UserRole role)
        {
            var parameters = new ParameterCollection(ApplicationContext.CymeVikSettings.EncryptParameters);
            parameters.Add("BinaryResourceType", BinaryResourceType.WorkspaceItem);
            parameters.Add("WorkspaceId", workspaceId);
            parameters.Add("DocumentId", documentId);
            // WorkspaceEntityType goes in as its int value, while BinaryResourceType is added as
            // the enum value itself.
            parameters.Add("WorkspaceEntityType", (int)workspaceEntityType);
            parameters.Add("RoleId", role.RoleId);
            parameters.Add("Language", Thread.CurrentThread.CurrentUICulture.Name);
            parameters.Add("DateFormat", Thread.CurrentThread.CurrentUICulture.DateTimeFormat.ShortDatePattern);
            // Ticks count in 100-nanosecond steps, so links built at different moments differ even
            // when every other parameter is equal.
            parameters.Add("TimeStamp", DateTime.Now.Ticks);
            // Only the three workspace methods in this class set UseCookielessMode.
            return new UrlCreator(PageId, Url, parameters) { UseCookielessMode = true };
        }

        /// <summary>
        /// Names no workspace or item by id. The handler gets only UseCache set to true, the entity
        /// type, the role and the culture values.
        /// </summary>
        public UrlCreator CachedWorkspaceItemUrlCreator(WorkspaceEntityType workspaceEntityType, UserRole role)
        {
            var parameters = new ParameterCollection(ApplicationContext.CymeVikSettings.EncryptParameters);
            parameters.Add("BinaryResourceType", BinaryResourceType.WorkspaceItem);
            parameters.Add("UseCache", true);
            parameters.Add("WorkspaceEntityType", (int)workspaceEntityType);
            parameters.Add("RoleId", role.RoleId);
            parameters.Add("TimeStamp", DateTime.Now.Ticks);
            parameters.Add("Language", Thread.CurrentThread.CurrentUICulture.Name);
            parameters.Add("DateFormat", Thread.CurrentThread.CurrentUICulture.DateTimeFormat.ShortDatePattern);
            return new UrlCreator(PageId, Url, parameters) { UseCookielessMode = true };
        }

        /// <summary>
        /// Same as WorkspaceDocumentUrlCreator, except the second id is an entity definition id
        /// sent under EntityDefinitionId instead of DocumentId.
        /// </summary>
        public UrlCreator WorkspaceItemUrlCreator(int workspaceId, int entityDefinitionId, WorkspaceEntityType workspaceEntityType, UserRole role)
        {
            var parameters = new ParameterCollection(ApplicationContext.CymeVikSettings.EncryptParameters);
            parameters.Add("BinaryResourceType", BinaryResourceType.WorkspaceItem);
            parameters.Add("WorkspaceId", workspaceId);
            parameters.Add("EntityDefinitionId", entityDefinitionId);
            parameters.Add("WorkspaceEntityType", (int)workspaceEntityType);
            parameters.Add("RoleId", role.RoleId);
            parameters.Add("TimeStamp", DateTime.Now.Ticks);

            parameters.Add("Language", Thread.CurrentThread.CurrentUICulture.Name);
            parameters.Add("DateFormat", Thread.CurrentThread.CurrentUICulture.DateTimeFormat.ShortDatePattern);

            return new UrlCreator(PageId, Url, parameters) { UseCookielessMode = true };
        }
    }
}
