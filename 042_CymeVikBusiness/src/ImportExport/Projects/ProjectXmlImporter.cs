/*
 * Imports a project from an XML document in two phases, a read-only analysis and then the import
 * that writes data. Analysis records the project name and the counts of project and encounter
 * variable groups, or an invalid-file error when there is no project element. The import phase
 * stops at the first part that reports errors, converts those errors into the importer's list, and
 * rolls back the sites it added and any project already persisted. The Upgrade override first
 * loads the incoming stream and runs it through Upgrader, then hands on a temporary stream holding
 * the upgraded document.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using CymeVik.Business.Config;
using CymeVik.Business.ImportExport.Common;
using CymeVik.Business.ImportExport.Portals;
using CymeVik.Business.ImportExport.SystemData;
using CymeVik.Business.ImportExport.Upgrade;
using CymeVik.Business.ImportExport.VariableGroups;
using CymeVik.Business.ProjectsNS;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Validation;

namespace CymeVik.Business.ImportExport.Projects
{
    /// <summary>
    /// Imports a project from CymeVik XML: it analyzes counts first and, unless only analyzing,
    /// imports sites, project, variable groups, intervals, templates and users in that order.
    /// </summary>
    public class ProjectXmlImporter : XmlImporter
    {
        /// <summary>
        /// Given to Upgrader when the incoming document is upgraded.
        /// </summary>
        private readonly string _applicationPath;

        private readonly ProjectImportOptions _options;

        /// <summary>
        /// Kept as a field so Rollback can delete the sites this same instance added.
        /// </summary>
        private readonly SiteDataImport _siteImport;

        public ProjectXmlImporter(string applicationPath, ProjectImportOptions options)
        {
            _applicationPath = applicationPath;
            _options = options;

            _siteImport = new SiteDataImport(options);
        }

        protected override ImportResults ImportDocument()
        {
            var importResults = new ProjectImportResults(ProjectImportType.Xml, this);

            Analyze(importResults);

            // In analysis-only mode the counts are returned even if analysis recorded errors.
            if (AnalyzeOnly)
            {
                return importResults;
            }

            if (Errors.Count > 0)
            {
                // We already found errors during analysis
                return importResults;
            }

            Import(importResults);

            return importResults;
        }

        /// <summary>
        /// For example, a project holding three variableGroup elements with category='Project'
        /// gives a ProjectVariableGroupCount of 3; a missing project element records only the
        /// invalid-file error.
        /// </summary>
        private void Analyze(ProjectImportResults processingResults)
        {
            XmlElement documentElement = Document.DocumentElement;
            XmlElement projectNode = documentElement["project"];

            if (projectNode == null)
            {
                Errors.Add(ErrorDefinition.General.InvalidFileType.ToError(FileName));
            }
            else
            {
                processingResults.ProjectName = XmlUtils.GetAttr<string>(projectNode, "name");
                processingResults.ProjectVariableGroupCount = projectNode.SelectNodes(
                    "variableGroups/variableGroup[@category='Project']").Count;
                processingResults.EncounterVariableGroupCount = projectNode.SelectNodes(
                    "variableGroups/variableGroup[@category='Encounter']").Count;
            }
        }

        private void Import(ProjectImportResults importResults)
        {
            XmlElement documentElement = Document.DocumentElement;
            // Sites are imported first; if they fail, Rollback gets no project id because none
            // exists yet and only the added sites are removed.
            _siteImport.Import(documentElement);

            if (_siteImport.Errors.Count > 0)
            {
                List<CymeVikError> errors = ValidationMessageConverter.Convert(_siteImport.Errors);
                Errors.AddRange(errors);

                Rollback(null);

                return;
            }

            //-- Project Info
            XmlElement projectElement = documentElement["project"];

            var projectDataImport = new ProjectDataImport(_options);

            // The id is stored before the error check so Rollback can delete a project that was
            // partly created.
            importResults.ProjectId = projectDataImport.Import(projectElement);
            if (projectDataImport.Errors.Count > 0)
            {
                List<CymeVikError> errors = ValidationMessageConverter.Convert(projectDataImport.Errors);
                Errors.AddRange(errors);

                Rollback(importResults.ProjectId);

                return;
            }

            //-- Variable Groups

            var variableGroupOptions = new VariableGroupImportOptions(_options, importResults.ProjectId,
                DoesProjectUseVersioning(projectElement));

            var variableGroupImporter = new VariableGroupImporter(variableGroupOptions);
            // Variable groups have to be imported before intervals, because the interval import
            // looks up group ids through this importer's GetVariableGroupId.
            variableGroupImporter.ImportFromProject(projectElement);

            //-- Interval / Encounters
            var intervalImport = new IntervalDataImport(_options.UserId, _options.CustomerId, importResults.ProjectId.Value,
                variableGroupImporter.GetVariableGroupId);

            intervalImport.Import(projectElement);
            if(intervalImport.Errors.Count > 0)
            {
                List<CymeVikError> errors = ValidationMessageConverter.Convert(intervalImport.Errors);
                Errors.AddRange(errors);

                // Undoes the sites and the project created earlier in this run.
                Rollback(importResults.ProjectId);

                return;
            }

            //-- Subject Report Templates

            var templateImport = new SubjectReportTemplateDataImport(_options.UserId, _options.CustomerId,
                importResults.ProjectId.Value);

            templateImport.Import(projectElement);

            //-- Users
            var userImport = new UserDataImport(importResults.ProjectId.Value, _options);
            userImport.Import(projectElement);

            //-- Project Event Actions 
            projectDataImport.InsertProjectExpression(importResults.ProjectId.Value, projectElement);
            projectDataImport.InsertRandomizationConfiguration(importResults.ProjectId.Value, projectElement);
        }

        private static bool DoesProjectUseVersioning(XmlElement projectNode)
        {
            return ImportExportUtils.GetBooleanFromText(projectNode.GetAttribute(ProjectXmlImportConstants.attribute_versioning),
                false);
        }

        /// <summary>
        /// The project is deleted only when its id refers to a persisted entity; the added sites
        /// are removed in every case.
        /// </summary>
        private void Rollback(int? projectId)
        {
            if (projectId.HasValue && EntityIdManager.IsIdForPersistedEntity(projectId))
            {
                ProjectManager.Delete(projectId.Value);
            }

            _siteImport.DeleteSitesAdded();
        }

        protected override Stream Upgrade(Stream stream)
        {
            var upgrader = new Upgrader(_applicationPath);

            var document = new XmlDocument();
            // With no resolver, external resources named in the document are not fetched while it
            // loads.
            document.XmlResolver = null;
            try
            {
                document.Load(stream);
            }
            catch (Exception ex)
            {
                // A document that cannot be parsed adds an InvalidXmlFile error and returns null
                // instead of a stream.
                Errors.Add(ErrorDefinition.General.InvalidXmlFile.ToError("", ex.Message));
                return null;
            }

            var dataSource = new ExportFileDataSource(document);
            ExportFileDataSource upgraderResult = upgrader.Upgrade(_options, dataSource);

            // The upgraded document is written to a temporary file stream in the configured temp
            // directory.
            Stream upgradedStream = FileUtils.GetTemporaryFileStream(ApplicationContext.CymeVikDbSettings.PhysicalTempDirectory);
            upgraderResult.XmlDocument.Save(upgradedStream);

            // Rewinds the stream so the next reader starts at the beginning of the upgraded
            // document rather than at its end.
            upgradedStream.Seek(0, SeekOrigin.Begin);
            return upgradedStream;
        }
    }
}
