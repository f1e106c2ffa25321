/*
 * Carries counts of a project's subjects, data sets, and exclusive and shared workspaces.
 */
namespace CymeVik.Business.Projects
{
    public class ProjectUsageSummary
    {
        public int Subjects { get; set; }

        public int DataSets { get; set; }

        public int ExclusiveWorkspaces { get; set; }

        public int SharedWorkspaces { get; set; }
    }
}
