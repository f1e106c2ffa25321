/*
 * Holds four integer counts, each zero until set.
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
