/*
 * Expands a workspace report template by replacing each entity token, written like
 * [[#(word,word,entityId,typeId)]], with HTML for that entity. An image becomes an img tag
 * pointing at its workspace URL. A file becomes an image tag when its MIME type is an image, and
 * otherwise a link with the HTML-encoded file name. A table is built by loading its definition and
 * data view, fetching the data set for the processor's role, aggregating it and rendering it
 * through the processor for its layout type. Tokens of any other type are left in the text
 * unchanged, and setting ProjectForTest switches table data to the test accessor.
 */
using System;
using System.Net;
using System.Text.RegularExpressions;
using CymeVik.Business.DataSets.Export;
using CymeVik.Business.Managers;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Workspaces;
using CymeVik.Business.Workspaces.Aggregations;
using CymeVik.Business.Workspaces.Reports;
using CymeVik.Business.Workspaces.Tables;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Http;
using CymeVik.Common.Core.Workspaces;

namespace CymeVik.Web.UI.Core.Workspaces
{
    public class WorkspaceReportProcessor : IWorkspaceReportProcessor
    {
        public int UserId { get; private set; }

        public SystemRole Role { get; private set; }

        public int WorkspaceId { get; private set; }

        public ProjectRoles ProjectForTest { get; set; }

        public int UserIdForTest { get; set; }

        /// <summary>
        /// The first two word fields of a token are matched but not used; only the numeric entity
        /// id and type id groups are read.
        /// </summary>
        private static readonly Regex ReplaceEntitiesRegex =
            new Regex(@"\[\[#\(\w+\,\w+\,(?'entityId'\d+)\,(?'typeId'\d+)\)\]\]", ConstantsReportTemplate.RegexOptions);

        public WorkspaceReportProcessor(int userId, int workspaceId, SystemRole role)
        {
            UserId = userId;
            WorkspaceId = workspaceId;
            Role = role;
        }

        public string ProcessTemplate(string executableTemplate)
        {
            // Regex.Replace calls the evaluator once for each token and copies the text between
            // tokens unchanged.
            string result = ReplaceEntitiesRegex.Replace(executableTemplate, EntityCodeMatchEvaluator);
            return result;
        }

        private string EntityCodeMatchEvaluator(Match match)
        {
            string entityIdString = match.Groups["entityId"].Value;
            string typeIdString = match.Groups["typeId"].Value;

            // The pattern guarantees digits, but a value too large for an int makes int.Parse
            // throw OverflowException.
            int entityId = int.Parse(entityIdString);
            var type = (WorkspaceEntityType)int.Parse(typeIdString);

            switch (type)
            {
                case WorkspaceEntityType.Image:
                    string imageUrl = ResourceContext.UrlProvider.GetWorkspaceItem(WorkspaceId, entityId, type, Role);
                    return GetImage(imageUrl);

                case WorkspaceEntityType.File:
                    FileDefinition file = WorkspaceManager.GetFileDefinition(entityId);
                    // A file link uses the id of its stored document, not the entity id from the
                    // token.
                    string imageHref = ResourceContext.UrlProvider.GetWorkspaceDocument(WorkspaceId, file.BinaryDocumentInfo.DocumentId, type, Role);
                    return GetFile(file, imageHref);

                case WorkspaceEntityType.Table:
                    TableDefinition definition = WorkspaceManager.GetTableDefinition(entityId);
                    ITableLayoutProcessor processor = TableLayoutProcessorManager.GetTableLayoutProcessor(definition.TableLayoutType);
                    DataViewDefinition viewDefinition = WorkspaceManager.GetDataViewDefinition(definition.DataViewDefinitionId, false);
                    // With ProjectForTest set, data is fetched through the test path for UserId
                    // and that project; otherwise the normal accessor is used with the role alone.
                    DataSetCrossTabData data = ProjectForTest == null
                                                   ? new WorkspaceReportDataAccessor().GetData(viewDefinition.DataSetId, this.Role)
                                                   : WorkspaceReportDataAccessor.GetDataForTest(UserId, viewDefinition.DataSetId, this.Role, ProjectForTest);
                    Aggregator aggregator = new Aggregator(viewDefinition, data);
                    AggregationCollection aggregationCollection = aggregator.Aggregate();
                    return processor.Process(aggregationCollection, definition);

                default:
                    // A token whose type id is not Image, File or Table is returned as it was, so
                    // it stays in the output text.
                    return match.Value;
            }
        }

        private static string GetFile(FileDefinition definition, string url)
        {
            string mimeType = HttpUtils.GetMimeType(definition.BinaryDocumentInfo.FileName);
            // Files whose MIME type starts with "image" are shown inline instead of as a link.
            if (mimeType.StartsWith("image"))
            {
                return GetImage(url);
            }

            // The file name is HTML-encoded; the URL is inserted as given, between single quotes.
            return string.Format("<a href='{0}'>{1}</a>", url, WebUtility.HtmlEncode(definition.BinaryDocumentInfo.FileName));
        }

        private static string GetImage(string url)
        {
            return string.Format("<img src='{0}'>", url);
        }
    }
}
