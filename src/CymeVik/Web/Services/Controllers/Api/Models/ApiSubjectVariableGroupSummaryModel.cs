/*
 * Summarises completion of one variable group for a subject. It copies the counts and status from
 * the business summary and derives PercentComplete from the two required-variable counts.
 * PercentComplete is a computed, read-only value, so changing either count changes it.
 */
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.Services.Controllers.Stxapi.Models.DataEntry;

namespace CymeVik.Web.Services.Controllers.Api.Models
{
  public class ApiSubjectVariableGroupSummaryModel
  {
    public int Id { get; set; }
    public VariableGroupCategory Category { get; set; }
    public string Name { get; set; }
    public int DisplayOrder { get; set; }
    public DataCompletionStatus DataCompletionStatus { get; set; }

    public double PercentComplete
    {
      // Gives a fraction, not a percentage: 3 filled of 4 required yields 0.75. A group with no
      // required variables reports 1, so the division by zero never happens.
      get { return RequiredVariableCount == 0 ? 1 : (double) RequiredVariableValueCount/(double) RequiredVariableCount; }
    }

    public int RequiredVariableCount { get; set; }
    public int RequiredVariableValueCount { get; set; }
    
    public ApiSubjectVariableGroupSummaryModel() { }

    public ApiSubjectVariableGroupSummaryModel(SubjectVariableGroupSummary group)
    {
      Id = group.VariableGroupId;
      Name = group.VariableGroupName;
      DisplayOrder = group.DisplayOrder;
      Category = group.Category;
      RequiredVariableCount = group.RequiredVariableCount;
      RequiredVariableValueCount = group.RequiredVariableValueCount;
      DataCompletionStatus = group.DataCompletionStatus;
    }
  }
}
