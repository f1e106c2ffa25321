using CymeVik.Business.Projects;

namespace CymeVik.Web.Services.Models
{
    /// <summary>
    /// How much of a project is in use: its subjects, data sets and workspaces.
    /// </summary>
    public class ProjectUsagesModel
    {
        public int Subjects { get; set; }

        public int DataSets { get; set; }

        public int ExclusiveWorkspaces { get; set; }

        public int SharedWorkspaces { get; set; }

        public static ProjectUsagesModel Create(ProjectUsageSummary summary)
        {
            return new ProjectUsagesModel
            {
                Subjects = summary.Subjects,
                DataSets = summary.DataSets,
                ExclusiveWorkspaces = summary.ExclusiveWorkspaces,
                SharedWorkspaces = summary.SharedWorkspaces
            };
        }
    }
}
