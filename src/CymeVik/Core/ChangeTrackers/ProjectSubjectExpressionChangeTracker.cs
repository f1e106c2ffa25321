/*
 * Supplies ChangeTrackerBase with a project's subject expression change date from ProjectManager,
 * keyed by project id, and shares its cache through the static Instance.
 */
using System;
using CymeVik.Business.ProjectsNS;

namespace CymeVik.Core.ChangeTrackers
{
    public sealed class ProjectSubjectExpressionChangeTracker : ChangeTrackerBase
    {
        public static readonly ProjectSubjectExpressionChangeTracker Instance = new ProjectSubjectExpressionChangeTracker();

        protected override DateTime GetValueFromDatabase(int projectId)
        {
            return ProjectManager.GetProjectSubjectExpressionChangeDate(projectId);
        }
    }
}
