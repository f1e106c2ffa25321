/*
 * Immutable pair of a project id and a subject id, set once in the constructor; without an Equals
 * override, two instances with equal numbers still compare unequal.
 */
namespace CymeVik.Business.Subjects
{
  public class ProjectIdSubjectId
  {
    private readonly int _projectId;
    private readonly int _subjectId;

    public int ProjectId
    {
      get { return _projectId; }
    }

    public int SubjectId
    {
      get { return _subjectId; }
    }

    public ProjectIdSubjectId(int projectId, int subjectId)
    {
      _projectId = projectId;
      _subjectId = subjectId;
    }
  }
}
