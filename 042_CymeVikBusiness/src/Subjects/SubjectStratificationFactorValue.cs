/*
 * Mutable holder for one value of a stratification variable, keyed by VariableGroupId, Revision
 * and VariableId; the constructor sets all four properties and nothing validates them.
 */
namespace CymeVik.Business.Subjects
{
  public class SubjectStratificationFactorValue
  {
    public SubjectStratificationFactorValue(int variableGroupId, int revision, int variableId, string value)
    {
      VariableGroupId = variableGroupId;
      Revision = revision;
      VariableId = variableId;
      Value = value;
    }

    public int VariableGroupId{ get; set;}
    public int Revision { get; set; }
    public int VariableId { get; set; }
    public string Value { get; set; }
  }
}
