/*
 * Runs a full project import from the root element of an import file, and undoes it when a checked
 * stage reports errors. Sites are imported first, then the project itself, variable groups,
 * intervals, report templates and users. The project expression and randomization configuration
 * come last, because they need the project's variables. After the site, project and interval
 * stages, errors are copied into the caller-supplied list, and Rollback deletes the saved project
 * and the sites this import added.
 */
using System.Collections.Generic;
using CymeVik.Business.ImportExport.Common;
using CymeVik.Business.ImportExport.SystemData;
using CymeVik.Business.ImportExport.VariableGroups;
using CymeVik.Business.ProjectsNS;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Validation;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.ImportExport.Projects
{
    public class ProjectImporter
    {
        public List<ValidationMessage> Errors
        {
            get { return _errors; }
        }

        /// <summary>
        /// This is the caller's list, so messages are appended to whatever it already holds.
        /// </summary>
        private readonly List<ValidationMessage> _errors;
        private readonly ProjectImportOptions _options;
        private readonly SiteDataImport _siteImport;

        public ProjectImporter(ProjectImportOptions options, List<ValidationMessage> errors)
        {
            _options = options;
            _errors = errors;
            _siteImport = new SiteDataImport(options);
        }

        #region Import methods

        /// <summary>
        /// Returns the new project id boxed as object, or null when the file has no project element
        /// or a checked stage failed, with the reason in Errors. The variable group, report
        /// template, user, expression and randomization steps are not followed by an error check
        /// here.
        /// </summary>
        public object Import(System.Xml.XmlElement cymeVikNode, string fileName)
        {
            System.Xml.XmlElement projectNode = cymeVikNode["project"];
            if (projectNode == null)
            {
                Errors.Add(new ValidationMessage("ImportFileNotAProject", new[]{fileName}));
                return null;
            }

            // Sites are imported before the project so that ProjectDataImport can find each site
            // by code.
            _siteImport.Import(cymeVikNode);

            if (_siteImport.Errors.Count > 0)
            {
                _errors.AddRange(_siteImport.Errors);
                // No project has been saved yet, so only the added sites are removed.
                Rollback(null);
                return null;
            }

            ProjectDataImport projectImport = new ProjectDataImport(_options);
            int projectId = projectImport.Import(projectNode);
            if (projectImport.Errors.Count > 0)
            {
                _errors.AddRange(projectImport.Errors);
                // ProjectDataImport saves the project before returning, so its id is passed here
                // to delete it.
                Rollback(projectId);
                return null;
            }

            // Versioning is read again from the XML attribute, not from the saved project.
            VariableGroupImportOptions vgOptions = new VariableGroupImportOptions(_options as ImportOptions,
                projectId, DoesProjectUseVersioning(projectNode));
            VariableGroupImporter variableGroupImporter = new VariableGroupImporter(vgOptions);
            variableGroupImporter.ImportFromProject(projectNode);

            // GetVariableGroupId from the variable group importer is passed to the interval
            // importer, so intervals must be imported after variable groups.
            IntervalDataImport intervalImport = new IntervalDataImport(_options.UserId, _options.CustomerId, projectId,
                variableGroupImporter.GetVariableGroupId);
            intervalImport.Import(projectNode);
            if (intervalImport.Errors.Count > 0)
            {
                _errors.AddRange(intervalImport.Errors);
                Rollback(projectId);
                return null;
            }
            
            SubjectReportTemplateDataImport reportTemplateImport =
                new SubjectReportTemplateDataImport(_options.UserId, _options.CustomerId, projectId);
            reportTemplateImport.Import(projectNode);

            UserDataImport userImport = new UserDataImport(projectId, _options);
            userImport.Import(projectNode);
            // Run last because both need the project's variables, which the variable group import
            // created above.
            projectImport.InsertProjectExpression(projectId, projectNode);
            projectImport.InsertRandomizationConfiguration(projectId, projectNode);

            return projectId;
        }


        private static bool DoesProjectUseVersioning(System.Xml.XmlElement projectNode)
        {
            return projectNode.GetAttribute("versioning").GetBooleanFromText(false);
        }

        /// <summary>
        /// Deletes the project only when an id is given and it belongs to a persisted entity. Site
        /// clean-up runs in every case.
        /// </summary>
        private void Rollback(int? projectId)
        {
            if (projectId.HasValue && EntityIdManager.IsIdForPersistedEntity(projectId))
            {
                ProjectManager.Delete(projectId.Value);
            }

            _siteImport.DeleteSitesAdded();
        }

        #endregion Import methods
    }
}
