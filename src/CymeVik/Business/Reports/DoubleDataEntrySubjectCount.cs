/*
 * Immutable pair of subject counts, all subjects in a project and those set for double data entry,
 * fixed by the constructor through private setters.
 */
namespace CymeVik.Business.Reports
{
    public sealed class DoubleDataEntrySubjectCount
    {
        public int SubjectsInProject { get; private set; }
        public int SubjectsForDoubleDataEntry { get; private set; }

        public DoubleDataEntrySubjectCount(int subjectsInProject, int subjectsForDoubleDataEntry)
        {
            SubjectsInProject = subjectsInProject;
            SubjectsForDoubleDataEntry = subjectsForDoubleDataEntry;
        }
    }
}
