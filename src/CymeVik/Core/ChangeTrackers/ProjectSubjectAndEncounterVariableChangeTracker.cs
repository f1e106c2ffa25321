/*
 * Supplies ChangeTrackerBase with a project's subject-and-encounter-variable change date from
 * ProjectManager, keyed by project id, with callers sharing the static Instance.
 */
using CymeVik.Business.ProjectsNS;
using System;

namespace CymeVik.Core.ChangeTrackers
{
    public sealed class ProjectSubjectAndEncounterVariableChangeTracker : ChangeTrackerBase
    {
        public static readonly ProjectSubjectAndEncounterVariableChangeTracker Instance = new ProjectSubjectAndEncounterVariableChangeTracker();

        protected override DateTime GetValueFromDatabase(int projectId)
        {
            return ProjectManager.GetProjectSubjectAndEncounterVariableChangeDate(projectId);
        }
    }
}
