/*
 * Converts a data dictionary workbook into project XML and imports that XML with
 * ProjectXmlImporter. CreateDocument builds a placeholder project and site (ids -1) with a fixed
 * data-entry script and CSS. It then reads variable groups, intervals and triggers from the
 * workbook, writes the triggers into the variable groups' expressions, and exports everything into
 * one XmlDocument. Import saves that document to a temporary stream, rewinds it, runs the XML
 * importer on it, and merges the errors collected here into the returned results.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using DataDictionaryToProject;
using CymeVik.Business.Config;
using CymeVik.Business.ImportExport.Common;
using CymeVik.Business.ImportExport.Intervals;
using CymeVik.Business.ImportExport.SystemData;
using CymeVik.Business.ImportExport.Triggers;
using CymeVik.Business.ImportExport.VariableGroups;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Security;
using CymeVik.Business.Variables;
using SpreadsheetGear;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.ImportExport.Projects
{
    public class ProjectDataDictionaryImporter : Importer
    {
        private readonly ProjectImportOptions _options;
        private IWorkbook _workbook;
        public ProjectDataDictionaryImporter(ProjectImportOptions options)
        {
            _options = options;
        }

        protected override ImportResults Import()
        {
            // The project and site names are fixed. The workbook readers add to Errors, which is
            // checked next.
            var doc = CreateDocument("TestProject", "MAIN");
           
            var results = new ProjectImportResults(ProjectImportType.DataDictionary, this);

            // If reading the workbook produced errors, the import stops here before any XML is
            // handed to the project importer.
            if (Errors.Count > 0)
            {
                return results;
            }

            using (var xmlStream = FileUtils.GetTemporaryFileStream(ApplicationContext.CymeVikDbSettings.PhysicalTempDirectory))
            {
                doc.Save(xmlStream);
                // Save leaves the stream position at the end, so without this rewind the XML
                // importer would read nothing.
                xmlStream.Seek(0, SeekOrigin.Begin);
                var importer = new ProjectXmlImporter(_options);
                var projResults = (ProjectImportResults) importer.Run("", xmlStream, AnalyzeOnly);
                projResults.FileName = FileName;
                projResults.Errors.AddRange(results.Errors);
                projResults.ImportType = ProjectImportType.DataDictionary;
                return projResults;
            }
        }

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
            var site = new Site();
            site.CustomerId = -1;
            site.SiteName = siteName;

            var variableGroupDataDictionaryImporter = new VariableGroupDataDictionaryImporter(Workbook, Errors);
            var variableGroups = variableGroupDataDictionaryImporter.GetVariableGroups();

            var intervalDataDictionaryImporter = new IntervalDataDictionaryImporter(Workbook, Errors);
            // Intervals and triggers are read against the variable groups already loaded. Triggers
            // are written into the groups' expressions before Export, so the exported groups carry
            // them.
            var intervals = intervalDataDictionaryImporter.GetIntervals(variableGroups);

            var triggerDataDictionaryImport = new TriggersDataDictionaryImporter(Workbook, Errors);
            var triggers = triggerDataDictionaryImport.GetTriggers(variableGroups);
            TriggersDataDictionaryImporter.WriteTriggersToVariableGroupsExpressions(variableGroups, triggers);
            return Export(project, site, variableGroups, intervals);
        }        

        public IWorkbook Workbook
        {
            get
            {
                if (_workbook == null)
                {
                    // Opened from the importer's Stream on first access and cached, so every
                    // reader shares the same workbook.
                    _workbook = Factory.GetWorkbookSet().Workbooks.OpenFromStream(Stream);
                }
                return _workbook;
            }
        }

        /// <summary>
        /// Builds the site node and the project node under a single root, then variable groups,
        /// then intervals. The interval exporter resolves groups through GetExportId of the same
        /// exporter, and it runs only after that exporter has written the groups.
        /// </summary>
        static XmlDocument Export(Project project, Site site,
            IList<VariableGroup> variableGroups, IList<Interval> intervals)
        {
            var variableGroupExporter = new VariableGroups.VariableGroupExporter();

            var allSitesDoc = new XmlDocument();
            var root = ImportExportUtils.CreateCymeVikNode(allSitesDoc, ImportExportType.Project);
            SiteDataExport.AddSite(allSitesDoc, root, site);

            var exporter = new ProjectDataExport();
            var projectNode = exporter.ExportProject(allSitesDoc, root, project, null, null, null);

            variableGroupExporter.ExportVariableGroups(allSitesDoc, projectNode, variableGroups);

            var intervalDataExport = new IntervalDataExport(variableGroupExporter.GetExportId);
            intervalDataExport.ExportIntervals(allSitesDoc, projectNode, intervals);

            return allSitesDoc;
        }

        /// <summary>
        /// Data dictionary input needs no upgrade step, so the stream is returned as it is.
        /// </summary>
        protected override Stream Upgrade(Stream stream)
        {
            return stream;
        }
    }
}
