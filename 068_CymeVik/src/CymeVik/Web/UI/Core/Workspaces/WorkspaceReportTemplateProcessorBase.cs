/*
 * Expands a workspace report template by replacing each entity placeholder with HTML for the
 * image, file or table it names. ProcessTemplate runs the placeholder regex over the template, and
 * the evaluator parses each match's ids and dispatches on the entity type. A table is built in
 * three steps: its data set is loaded, aggregated by the data view definition, then passed to the
 * table's layout processor.
 */
using System.Text.RegularExpressions;
using CymeVik.Business.Workspaces;
using CymeVik.Business.Workspaces.Tables;
using CymeVik.Business.Managers;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Workspaces;
using CymeVik.Business.Workspaces.Aggregations;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Workspaces.Reports;

namespace CymeVik.Web.UI.Core.Workspaces
{
    public class WorkspaceReportTemplateProcessorBase : ReportTemplateProcessor
    {
        public UserRoleEnum Role { get; private set; }

        public int WorkspaceId { get; private set; }

        public ProjectValue ProjectForTest { get; set; }

        public int UserIdForTest { get; set; }

        public WorkspaceReportTemplateProcessorBase(int userId, int workspaceId, UserRoleEnum role) : 
            base(userId)
        {
            WorkspaceId = workspaceId;
            Role = role;
        }

        public string ProcessTemplate(string executableTemplate)
        {
            string text = ReplaceEntitiesRegex.Replace(executableTemplate, EntityCodeMatchEvaluator);
            return text;
        }

        private string EntityCodeMatchEvaluator(Match match)
        {
            string idText = match.Groups["entityId"].Value;
            string typeText = match.Groups["typeId"].Value;

            // Both groups match digits only, so int.Parse can fail here only on a number too large
            // for an int.
            int id = int.Parse(idText);
            WorkspaceEntityType type = (WorkspaceEntityType)int.Parse(typeText);
            switch (type)
            {
                case WorkspaceEntityType.Image:

                    string imageUrl = ApplicationContext.UrlProvider.GetWorkspaceItem(WorkspaceId, id, type, Role);

                    return GetImage(imageUrl);

                case WorkspaceEntityType.File:
                    // A file is linked by its binary document id, not by the file definition id
                    // taken from the placeholder.
                    FileDefinition fileDefinition = WorkspaceManager.GetFileDefinition(id);

                    string fileUrl = ApplicationContext.UrlProvider.GetWorkspaceDocument(WorkspaceId, fileDefinition.BinaryDocumentInfo.DocumentId, type, Role);

                    return GetFile(fileDefinition, fileUrl);

                case WorkspaceEntityType.Table:
                    TableDefinition tableDefinition = 
						WorkspaceManager.GetTableDefinition(id);

                    ITableLayoutProcessor tableLayoutProcessor = TableLayoutProcessorManager.GetTableLayoutProcessor(tableDefinition.TableLayoutType);

                    DataViewDefinition dataViewDefinition =
						WorkspaceManager.GetDataViewDefinition(tableDefinition.DataViewDefinitionId, false);


                    // Load the data.
                    var accessor = new WorkspaceReportDataAccessor();
                    // When ProjectForTest is set, data comes from the static test loader for
                    // UserId instead of the instance accessor.
                    var dataSetData = ProjectForTest == null ?
                    	accessor.GetData(dataViewDefinition.DataSetId, Role)
                    	: WorkspaceReportDataAccessor.GetDataForTest(UserId, dataViewDefinition.DataSetId, Role, ProjectForTest);

                    // Aggregate the data.
                    Aggregator aggregator = new Aggregator(dataViewDefinition, dataSetData);

                    AggregationCollection aggregations = aggregator.Aggregate();
                    // Process the data and get display-ready output.
                    string tab = tableLayoutProcessor.Process(aggregations, tableDefinition);

                    return tab;
                default:
                    // Any other entity type leaves the placeholder text in the output unchanged.
                    return match.Value;
            }
        }

        /// <summary>
        /// Matches placeholders such as [[#(x,y,12,3)]], which has two word-character fields
        /// followed by the entity id and type id. Only the last two are captured, so that example
        /// yields entityId 12 and typeId 3.
        /// </summary>
        private static readonly Regex ReplaceEntitiesRegex = new Regex(
            @"\[\[#\(\w+\,\w+\,(?'entityId'\d+)\,(?'typeId'\d+)\)\]\]",
            ConstantsReportTemplate.RegexOptions);
    }
}
