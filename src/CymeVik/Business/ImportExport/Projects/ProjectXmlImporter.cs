/*
 * Imports a project from an XML export document in stages, and undoes partial work when an early
 * stage fails. ImportDocument first analyzes the project element to fill the results with its name
 * and variable group counts. It stops there in analyze-only mode or when errors exist. Import then
 * adds sites, the project, its variable groups, interval data, report templates, users, the
 * project expression and the randomization configuration, in that order, because later stages use
 * ids produced by earlier ones. Upgrade converts the incoming document to the current export
 * format before any of this runs.
 */
using CymeVik.Business.ImportExport.Common;
using CymeVik.Business.ImportExport.SystemData;
using CymeVik.Business.ImportExport.Upgrade;
using CymeVik.Business.ImportExport.VariableGroups;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.ProjectsNS.ReportTemplates;
using CymeVik.Common.Core.Constants;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace CymeVik.Business.ImportExport.Projects
{
    public class ProjectXmlImporter : XmlImporter
    {
        private readonly ProjectImportOptions _options;
        /// <summary>
        /// Kept as a field so Rollback can remove the sites this import added when a later stage
        /// fails.
        /// </summary>
        private readonly SiteDataImport _siteImport;

        public ProjectXmlImporter(ProjectImportOptions options)
        {
            _options = options;

            _siteImport = new SiteDataImport(options);
        }

        protected override ImportResults ImportDocument()
        {
            var importResults = new ProjectImportResults(ProjectImportType.Xml, this);

            Analyze(importResults);

            if (AnalyzeOnly || Errors.Count > 0)
                return importResults;

            Import(importResults);

            return importResults;
        }

        private void Analyze(ProjectImportResults processingResults)
        {
            // The indexer gives the first child element named project, or null when there is none,
            // which is reported as a wrong file type.
            var projectNode = Document.DocumentElement["project"];
            if (projectNode == null)
            {
                Errors.Add(ErrorDefinition.General.InvalidFileType.ToError(FileName));
                return;
            }

            processingResults.ProjectName = projectNode.GetAttr<string>("name");
            // Groups are counted by their category attribute; a group with any other category is
            // counted in neither total.
            processingResults.ProjectVariableGroupCount = projectNode.SelectNodes("variableGroups/variableGroup[@category='Project']").Count;
            processingResults.EncounterVariableGroupCount = projectNode.SelectNodes("variableGroups/variableGroup[@category='Encounter']").Count;
        }

        private void Import(ProjectImportResults importResults)
        {
            var documentElement = Document.DocumentElement;

            _siteImport.Import(documentElement);
            // A failure here rolls back only the sites, since no project has been created yet.
            if (_siteImport.Errors.Count > 0)
            {
                var errors = ValidationMessageConverter.Convert(_siteImport.Errors);
                Errors.AddRange(errors);
                Rollback(null);
                return;
            }

            var projectNode = documentElement["project"];
            // The project id is not known yet, so the options are built now and given the new id
            // once the project has been inserted; versioning comes from the project's versioning
            // attribute.
            var variableGroupImportOptions = new VariableGroupImportOptions(_options, importResults.ProjectId, DoesProjectUseVersioning(projectNode));
            var variableGroupImporter = new VariableGroupImporter(variableGroupImportOptions);

            var projectDataImport = new ProjectDataImport(_options);
            // The returned id is nullable; Rollback takes it as is, while every later stage uses
            // .Value and so needs it set.
            importResults.ProjectId = projectDataImport.Import(projectNode, variableGroupImporter);
            if (projectDataImport.Errors.Count > 0)
            {
                var errors = ValidationMessageConverter.Convert(projectDataImport.Errors);
                Errors.AddRange(errors);
                Rollback(importResults.ProjectId);
                return;
            }

            variableGroupImportOptions.ProjectId = importResults.ProjectId;
            // Must run before the interval import, which resolves group and variable ids through
            // this importer's GetVariableGroupId and GetVariableId delegates.
            variableGroupImporter.ImportFromProject(projectNode);

            var intervalDataImport = new IntervalDataImport(_options.UserId, _options.CustomerId, importResults.ProjectId.Value,
                variableGroupImporter.GetVariableGroupId, variableGroupImporter.GetVariableId);
            intervalDataImport.Import(projectNode);
            if (intervalDataImport.Errors.Count > 0)
            {
                var errors = ValidationMessageConverter.Convert(intervalDataImport.Errors);
                Errors.AddRange(errors);
                Rollback(importResults.ProjectId);
                return;
            }

            var reportTemplateDataImport = new SubjectReportTemplateDataImport(_options.UserId, _options.CustomerId, importResults.ProjectId.Value);
            reportTemplateDataImport.Import(projectNode);

            var userDataImport = new UserDataImport(importResults.ProjectId.Value, _options);
            userDataImport.Import(projectNode);

            projectDataImport.InsertProjectExpression(importResults.ProjectId.Value, projectNode);

            projectDataImport.InsertRandomizationConfiguration(importResults.ProjectId.Value, projectNode);
        }

        private static bool DoesProjectUseVersioning(XmlElement projectNode)
        {
            return ImportExportUtils.GetBooleanFromText(projectNode.GetAttribute("versioning"), false);
        }

        /// <summary>
        /// Deletes the project only when its id belongs to a persisted entity, then removes the
        /// sites this import added; called when the site, project-data or interval stage reports
        /// errors.
        /// </summary>
        private void Rollback(int? projectId)
        {
            if (projectId.HasValue)
            {
                if (EntityIdManager.IsIdForPersistedEntity(projectId))
                    ProjectManager.Delete(projectId.Value);
            }

            _siteImport.DeleteSitesAdded();
        }

        /// <summary>
        /// If the stream is not well-formed XML, an InvalidXmlFile error is recorded and null is
        /// returned instead of a stream.
        /// </summary>
        protected override Stream Upgrade(Stream stream)
        {
            var upgrader = new Upgrader();
            var document = new XmlDocument();
            try
            {
                document.Load(stream);
            }
            catch (Exception exception)
            {
                Errors.Add(ErrorDefinition.General.InvalidXmlFile.ToError("", exception.Message));
                return null;
            }
            var exportFile = new ExportFileDataSource(document);

            var upgradeFile = upgrader.Upgrade(_options, exportFile);

            // The upgraded document is written to a temporary file stream in the configured temp
            // directory, then rewound so the caller reads it from the start.
            var memoryStream = FileUtils.GetTemporaryFileStream(Config.ApplicationContext.CymeVikDbSettings.PhysicalTempDirectory);
            upgradeFile.XmlDocument.Save(memoryStream);
            memoryStream.Seek(0, SeekOrigin.Begin);
            return memoryStream;
        }
    }
}
