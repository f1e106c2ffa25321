/*
 * Turns a report template into HTML by finding each entity placeholder and handing it to a
 * per-match evaluator. The evaluator reads the entity and type ids from the match and picks the
 * output by entity type. Charts become image tags that point at a workspace item URL. Files become
 * an inline image or a download link. Tables load their table and data view definitions, fetch
 * cross-tab data, aggregate it and render it through a layout processor. WorkspaceId and Role, set
 * in the constructor, go into every URL and data call.
 */
using System;
using System.Text.RegularExpressions;
using System.Web;
using CymeVik.Business.Managers;
using CymeVik.Business.Workspaces;
using CymeVik.Business.Workspaces.Aggregations;
using CymeVik.Business.Workspaces.Reports;
using CymeVik.Business.Workspaces.Tables;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Workspaces;
using CymeVik.Common.Http;

namespace CymeVik.Web.UI.Core.Workspaces
{
    public class WorkspaceReportProcessor : IWorkspaceReportProcessor
    {
        /// <summary>
        /// Matches placeholders such as [[#(a,b,42,3)]], capturing entity id 42 and type id 3. The
        /// first two fields are ignored.
        /// </summary>
        private static readonly Regex ReplaceEntitiesRegex = new Regex(@"\[\[#\(\w+\,\w+\,(?'entityId'\d+)\,(?'typeId'\d+)\)\]\]", ConstantsReportTemplate.RegexOptions);
        public int UserId { get; }
        public UserRole Role { get; }
        public int WorkspaceId { get; }
        /// <summary>
        /// When set, table data comes from WorkspaceReportDataAccessor.GetDataForTest with this
        /// project and an empty role list, instead of the session cache.
        /// </summary>
        public int? ProjectIdForTest { get; set; }
        public int UserIdForTest { get; set; }

        public WorkspaceReportProcessor(int userId, int workspaceId, UserRole role)
        {
            UserId = userId;
            WorkspaceId = workspaceId;
            Role = role;
        }

        public string ProcessTemplate(string executableTemplate)
        {
            // Each placeholder is replaced with HTML for its entity, and unknown types are left as
            // written.
            return ReplaceEntitiesRegex.Replace(executableTemplate, EntityCodeMatchEvaluator);
        }

        private string EntityCodeMatchEvaluator(Match match)
        {
            var entityIdString = match.Groups["entityId"].Value;
            var typeIdString = match.Groups["typeId"].Value;

            // The regex captures only digits, so parsing cannot fail on format, but a digit run
            // longer than an int can hold throws an OverflowException.
            var entityId = int.Parse(entityIdString);
            // Casting an int to an enum does not check that the value is defined, so an unknown
            // type id reaches the default branch instead of throwing.
            var entityType = (WorkspaceEntityType) int.Parse(typeIdString);

            switch (entityType)
            {
                case WorkspaceEntityType.Chart:
                    return GetImage(ResourceContext.UrlProvider.GetWorkspaceItem(WorkspaceId, entityId, entityType, Role));
                case WorkspaceEntityType.File:
                {
                    var definition = WorkspaceManager.GetFileDefinition(entityId);
                    // A document with no id is given 0 by GetValueOrDefault, so the URL is still
                    // built.
                    var url = ResourceContext.UrlProvider.GetWorkspaceDocument(WorkspaceId, definition.Document.DocumentId.GetValueOrDefault(), entityType, Role);
                    return GetFile(definition, url);
                }
                case WorkspaceEntityType.Table:
                {
                    // The table definition supplies only the layout type and the data view id. The
                    // data set to query comes from the data view definition.
                    var tableDefinition = WorkspaceManager.GetTableDefinition(entityId);
                    var tableLayoutProcessor = TableLayoutProcessorManager.GetTableLayoutProcessor(tableDefinition.TableLayoutType);
                    // now get metadata from definition

                    var definition = WorkspaceManager.GetDataViewDefinition(tableDefinition.DataViewDefinitionId, false);

                    // get data summary
                    var crossTabData = ProjectIdForTest != null 
                            ? WorkspaceReportDataAccessor.GetDataForTest(UserId, definition.DataSetId, Role, ProjectIdForTest.Value, new System.Collections.Generic.List<Common.Core.Security.UserRoleAssignment>()) 
                            : new WorkspaceReportDataAccessor().GetData(definition.DataSetId, Role);
                    {
                        // now perform the aggregation
                        var aggregator = new Aggregator(definition, crossTabData);
                        // Several tables on the same data set share one cached cross-tab result
                        // through the accessor, and each table builds its own aggregation from it.
                        var aggregation = aggregator.Aggregate();

                        // now create the table
                        return tableLayoutProcessor.Process(aggregation, tableDefinition);
                    }
                }
                default:
                    // Unknown entity types keep the original placeholder text, so the template
                    // round-trips unchanged.
                    return match.Value;
            }
        }

        private static string GetFile(FileDefinition definition, string url)
        {
            // Image files are embedded inline, and all other files become a download link with an
            // HTML-encoded name.
            if (HttpUtils.GetMediaType(definition.Document.FileName).StartsWith("image"))
            {
                // Image files reuse the same markup as charts, so the document URL becomes the
                // image source.
                return GetImage(url);
            }

            return "<a href='" + url + "'>" + HttpUtility.HtmlEncode(definition.Document.FileName) + "</a>";
        }

        private static string GetImage(string url)
        {
            return "<img src='" + url + "'>";
        }
    }
}
