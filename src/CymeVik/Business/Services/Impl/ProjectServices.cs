using System;
using System.Collections.Generic;
using System.IO;

using CymeVik.Business.Config;
using CymeVik.Business.Data.Dao.Projects;
using CymeVik.Business.ImportExport.DataDictionary;
using CymeVik.Business.Projects;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.SubjectsNS;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Utils;
using CymeVik.Core.Caches;
using CymeVik.Data.Core;
using CymeVik.Data.Facade;

namespace CymeVik.Business.Services.Impl
{
    /// <summary>
    /// Project service; it forwards to the project data-access and facade classes and clears caches
    /// after changes.
    /// </summary>
    public class ProjectServices : IProjectServices
    {
        /// <summary>
        /// Checks to see if a client can screen another subject into the project without going past the wildcard limit or license limit.
        /// </summary>
        public CymeVikError CanScreenOrEnrollSubject(int projectId, int? siteId, bool isForScreening, bool isInProject, SqlContext context = null)
        {
            return ProjectSubjectManager.CanIncludeAnotherSubjectInProject(projectId, siteId, isForScreening, isInProject, context);
        }

        /// <summary>
        /// Deletes a project.
        /// </summary>
        public void Delete(int projectId, bool deleteSubjectsNotInOtherProjects)
        {
            // The project cache is cleared only after the delete, so no new read can fill it again
            // with the deleted project.
            CymeVik.Data.Dao.ProjectDAO.Delete(projectId, deleteSubjectsNotInOtherProjects);

            ProjectValueCache.ClearValue(projectId);
        }

        /// <summary>
        /// Gets a project.
        /// </summary>
        public Project Get(int projectId)
        {
            return ProjectDAO.GetById(projectId);
        }

        /// <summary>
        /// Gets a project ID for a project code.
        /// </summary>
        public int? GetIdByCode(string projectCode)
        {
            return ProjectDAO.GetIdByCode(projectCode);
        }

        /// <summary>
        /// Gets the data dictionary as a <see cref="Stream" />.
        /// </summary>
        public Stream GetDataDictionary(int projectId, bool includeDoubleDataEntryColumn)
        {
            // The caller owns the returned temporary file and must dispose it.
            var fileStream = FileUtils.GetTemporaryFileStream(ApplicationContext.CymeVikDbSettings.PhysicalTempDirectory);
            var dataDictionaryExporter = new DataDictionaryExporter(projectId,
                includeDoubleDataEntryColumn, fileStream);

            dataDictionaryExporter.Export();

            // Rewound after the export so the caller reads the file from the start.
            fileStream.Seek(0, SeekOrigin.Begin);

            return fileStream;
        }

        /// <summary>
        /// Gets the enrollment details for all projects.
        /// </summary>
        public IEnumerable<ProjectEnrollmentDetails> GetEnrollmentDetails(int userId, int customerId, SqlContext sqlContext)
        {
            return ProjectDAO.GetEnrollmentDetails(userId, customerId, sqlContext);
        }

        /// <summary>
        /// Gets the enrollment details for all projects for the Project Management page.
        /// </summary>
        public IEnumerable<ProjectSummaryReportDetails> GetEnrollmentSummaryReport(int userId, int customerId, bool includeDetails, DateTime? beginDate, DateTime? endDate, IEnumerable<ProjectStatus> statusList)
        {
            return ProjectDAO.GetEnrollmentSummaryReport(userId, customerId, includeDetails, beginDate, endDate, statusList);
        }

        public bool GetHasAnySubjects(int projectId, SqlContext context)
        {
            return CymeVik.Data.Dao.ProjectDAO.GetHasAnySubjects(projectId, context);
        }

        /// <summary>
        /// Gets the project IDs for a customer.
        /// </summary>
        public IEnumerable<int> GetProjectIds(int customerId)
        {
            return ProjectDAO.GetProjectIds(customerId);
        }

        /// <summary>
        /// Gets the projects by project IDs
        /// </summary>
        public IEnumerable<Project> GetProjectsByIds(IList<int> projectIds, SqlContext sqlContext = null)
        {
            return ProjectDAO.GetProjectsByIds(projectIds, sqlContext);
        }

        /// <summary>
        /// Indicates if a project code is already used.
        /// </summary>
        public bool IsCodeUsed(int customerId, string projectCode)
        {
            return ProjectDAO.IsCodeUsed(customerId, projectCode);
        }

        /// <summary>
        /// Updates a project.
        /// </summary>
        public void Update(int lastUpdateUserId, Business.ProjectsNS.Project project)
        {
            // Both flags are read before UpdateData runs, because saving may reset them.
            var isNewProject = project.IsNewProject;
            // Despite its name, this flag is the project's general attribute-changed flag, which
            // is used here to decide whether to clear the project cache.
            var hasTimeZoneChanged = project.HasProjectAttributeChanged;

            ProjectFacade.UpdateData(lastUpdateUserId, project);

            if (isNewProject)
            {
                // A new project changes what the user can access, so that user's cached
                // authentication data is cleared.
                ServiceLocator<IAuthenticationServices>.Instance.ClearAuthenticationCache(lastUpdateUserId);
            }

            if (hasTimeZoneChanged)
            {
                // Checked because a project may still have no ID.
                if (project.ProjectId != null)
                {
                    ProjectValueCache.ClearValue(project.ProjectId.Value);
                }
            }
        }
    }
}
