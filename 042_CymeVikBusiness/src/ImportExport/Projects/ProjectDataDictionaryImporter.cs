/*
 * Reads a spreadsheet workbook from the uploaded stream and builds variable groups, intervals and
 * triggers from its sheets. It writes them into a project XML document with a placeholder project
 * and site, then runs that document through the project XML importer. Import calls CreateDocument,
 * which opens Workbook lazily on first use. The sheet readers all append to this importer's Errors
 * list. Any error they record ends the import before the XML step. Upgrade hands the stream back
 * unchanged.
 */
using System.IO;
using System.Xml;
using SpreadsheetGear;
using CymeVik.Business.Config;
using CymeVik.Business.Data;
using CymeVik.Business.ImportExport.Common;
using CymeVik.Business.ImportExport.Intervals;
using CymeVik.Business.ImportExport.SystemData;
using CymeVik.Business.ImportExport.Triggers;
using CymeVik.Business.ImportExport.VariableGroups;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Security;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Utils;
using CymeVik.Core.Data;

namespace CymeVik.Business.ImportExport.Projects
{
    public class ProjectDataDictionaryImporter : Importer
    {
        /// <summary>
        /// Import options, passed unchanged to the ProjectXmlImporter that performs the real
        /// import.
        /// </summary>
        private readonly ProjectImportOptions _options;
        /// <summary>
        /// Cached workbook, opened once by the Workbook getter and shared by every sheet reader.
        /// </summary>
        private IWorkbook _workbook;

        public ProjectDataDictionaryImporter(ProjectImportOptions options)
        {
            _options = options;
        }

        protected override ImportResults Import()
        {
            // The sheet readers inside CreateDocument add their problems to Errors. If any were
            // recorded, the empty result object is returned and no XML import runs.
            var document = CreateDocument("TestProject", "MAIN");
            var projectResults = new ProjectImportResults(ProjectImportType.DataDictionary, this);
            if (Errors.Count > 0) return projectResults;

            const string dataDictionarySubfolder = "";
            // The XML goes to a temporary file stream, not memory. It is rewound to position 0 so
            // the XML importer reads from the start; without the Seek it would start at the end
            // and read nothing.
            var fileStream = FileUtils.GetTemporaryFileStream(ApplicationContext.CymeVikDbSettings.PhysicalTempDirectory);
            document.Save(fileStream);
            fileStream.Seek(0, SeekOrigin.Begin);

            var projectImporter = new ProjectXmlImporter(dataDictionarySubfolder, _options);
            var projectImportResults = (ProjectImportResults)projectImporter.Run(dataDictionarySubfolder, fileStream, AnalyzeOnly);
            projectImportResults.FileName = FileUtils.GetFileNameFromUploadedFile(FileName);
            // Errors held by the first result object are appended to the XML importer's results.
            // ImportType is then overwritten so the result reports a data dictionary import.
            projectImportResults.Errors.AddRange(projectResults.Errors);
            projectImportResults.ImportType = ProjectImportType.DataDictionary;

            return projectImportResults;
        }

        /// <summary>
        /// Creates a project with ids -1 and -1 and a site with CustomerId -1. The project's data
        /// entry script defines helpers that clear a variable's value whenever the condition leaves
        /// it hidden or disabled; for example, showVar(v, false) calls v.show(false) and then sets
        /// v to null. The steps run in a fixed order. Variable groups are read first because
        /// intervals and triggers are resolved against them, and triggers are written into the
        /// groups' expressions before Export serialises the groups.
        /// </summary>
        public XmlDocument CreateDocument(string projectName, string siteName)
        {
            var project = new Project(-1, -1);
            project.DataEntryScript = @"
function showVar(myVar, condition) {
   myVar.show(condition);
 if (!condition) myVar.setValue(null);
}
 
function enableVar(myVar, condition) {
   myVar.enable(condition);
 if (!condition) myVar.setValue(null);
}
 
function hideVar(myVar, condition) {
   myVar.hide(condition);
 if (condition) myVar.setValue(null);
}
 
function disableVar(myVar, condition) {
   myVar.disable(condition);
 if (condition) myVar.setValue(null);
}";
            project.DataEntryCss = @"
.NoAnswer .AnswerPanel  {display: none;} 
.PullLeft { float: left; }";
            project.ProjectName = projectName;
            var site = new Site {CustomerId = -1, SiteName = siteName};

            var variableGroupImporter = new VariableGroupDataDictionaryImporter(Workbook, Errors);
            var variableGroups = variableGroupImporter.GetVariableGroups();

            var intervalImporter = new IntervalDataDictionaryImporter(Workbook, Errors);
            var intervals = intervalImporter.GetIntervals(variableGroups);

            var triggersImporter = new TriggersDataDictionaryImporter(Workbook, Errors);
            var triggers = triggersImporter.GetTriggers(variableGroups);
            TriggersDataDictionaryImporter.WriteTriggersToVariableGroupsExpressions(variableGroups, triggers);

            XmlDocument document = Export(project, site, variableGroups, intervals);
            return document;
        }

        /// <summary>
        /// Opens the workbook from the inherited Stream on first access and returns the same
        /// instance afterwards.
        /// </summary>
        public IWorkbook Workbook
        {
            get
            {
                if (_workbook == null)
                {
                    _workbook = Factory.GetWorkbookSet().Workbooks.OpenFromStream(Stream);
                }
                return _workbook;
            }
        }

        /// <summary>
        /// Builds the root node, the site and the project element, then nests the variable groups
        /// under the project. Interval export looks up group references through the group
        /// exporter's GetExportId, so groups must be exported first or those lookups throw.
        /// </summary>
        private static XmlDocument Export(Project project, Site site, System.Collections.Generic.IList<VariableGroup> variableGroups, System.Collections.Generic.IList<IntervalsNS.Interval> intervals)
        {
            var variableGroupExporter = new VariableGroupExporter();
            var document = new XmlDocument();
            var cymevikNode = ImportExportUtils.CreateCymeVikNode(document, ImportExportType.Project);
            SiteDataExport.AddSite(document, cymevikNode, site);
            XmlElement projectNode = new ProjectDataExport().ExportProject(document, cymevikNode, project, null, null);
            variableGroupExporter.ExportVariableGroups(document, projectNode, variableGroups);
            new IntervalDataExport(variableGroupExporter.GetExportId).ExportIntervals(document, projectNode, intervals);
            return document;
        }

        /// <summary>
        /// No upgrade step: the stream is returned as given.
        /// </summary>
        protected override Stream Upgrade(Stream stream)
        {
            return stream;
        }
    }
}
