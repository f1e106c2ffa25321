/*
 * Runs a full project import from the root element of an import file and returns the new project
 * ID, or null after recording errors. The steps run in a fixed order: sites, the project itself,
 * variable groups, intervals, subject report templates, users, then the project expression and
 * randomization setup. After the site, project and interval stages, any recorded errors are copied
 * into Errors, and Rollback removes the project if it was saved, along with the sites this import
 * added.
 */
using CymeVik.Business.ImportExport.VariableGroups;
using CymeVik.Business.ImportExport.SystemData;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Validation;
using System.Collections.Generic;
using System.Xml;
using CymeVik.Business.ImportExport.Common;
using CymeVik.Business.ProjectsNS;

namespace CymeVik.Business.ImportExport.Projects
{
    public class ProjectImporter
    {
        private readonly ProjectImportOptions _options;
        private readonly SiteDataImport _siteImport;

        /// <summary>
        /// The caller supplies this list, and messages are appended to it.
        /// </summary>
        public List<ValidationMessage> Errors { get; }

        public ProjectImporter(ProjectImportOptions options, List<ValidationMessage> errors)
        {
            _options = options;
            Errors = errors;
            _siteImport = new SiteDataImport(options);
        }

        public object Import(XmlElement cymeVikNode, string fileName)
        {
            var projectNode = cymeVikNode["project"];
            if (projectNode == null)
            {
                Errors.Add(new ValidationMessage("ImportFileNotAProject", fileName));
                return null;
            }

            _siteImport.Import(cymeVikNode);
            if (_siteImport.Errors.Count > 0)
            {
                Errors.AddRange(_siteImport.Errors);
                Rollback(null);
                return null;
            }

            
            // Versioning is read directly from the attribute because the project does not exist
            // yet. The ProjectId is filled in once it does.
            var variableGroupOptions = new VariableGroupImportOptions(_options, null, DoesProjectUseVersioning(projectNode));
            var variableGroupImporter = new VariableGroupImporter(variableGroupOptions);

            var projectDataImporter = new ProjectDataImport(_options);
            // No variable-group importer is passed here, so assigned subject variables are linked
            // without recording export IDs.
            var projectId = projectDataImporter.Import(projectNode, null);

            if (projectDataImporter.Errors.Count > 0)
            {
                Errors.AddRange(projectDataImporter.Errors);
                Rollback(projectId);
                return null;
            }

            // Variable groups need the new project's ID, so they are imported only after the
            // project is saved.
            variableGroupOptions.ProjectId = projectId;
            variableGroupImporter.ImportFromProject(projectNode);
            // The interval importer maps export IDs to the new variable group and variable IDs
            // through the variable-group importer's lookups, so it must run after
            // ImportFromProject.
            var intervalImporter = new IntervalDataImport(_options.UserId, _options.CustomerId, projectId,
                variableGroupImporter.GetVariableGroupId, variableGroupImporter.GetVariableId);
            intervalImporter.Import(projectNode);

            if (intervalImporter.Errors.Count > 0)
            {
                Errors.AddRange(intervalImporter.Errors);
                Rollback(projectId);
                return null;
            }

            var subjectReportTemplateImporter =
                new SubjectReportTemplateDataImport(_options.UserId, _options.CustomerId, projectId);
            subjectReportTemplateImporter.Import(projectNode);

            var userImporter = new UserDataImport(projectId, _options);
            userImporter.Import(projectNode);

            // The expression and randomization run last, after the project's variables have been
            // imported. Stratification factors, for instance, look up variables by code.
            projectDataImporter.InsertProjectExpression(projectId, projectNode);

            projectDataImporter.InsertRandomizationConfiguration(projectId, projectNode);

            return projectId;
        }

        private static bool DoesProjectUseVersioning(XmlElement projectNode)
        {
            var versioning = projectNode.GetAttribute("versioning");
            return ImportExportUtils.GetBooleanFromText(versioning, false);
        }

        /// <summary>
        /// Deletes the project only when an ID is given and it refers to a saved entity, then
        /// always removes the sites that the site import added. A null ID, used after site errors,
        /// removes only the sites.
        /// </summary>
        private void Rollback(int? projectId)
        {
            if (projectId != null && EntityIdManager.IsIdForPersistedEntity(projectId))
            {
                ProjectManager.Delete(projectId.Value);
            }
            _siteImport.DeleteSitesAdded();
        }
    }
}
