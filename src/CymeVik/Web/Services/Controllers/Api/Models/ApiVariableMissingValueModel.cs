/*
 * Copies a missing value definition into an API model: a display name and the numeric range from
 * its begin value to its end value.
 */
using CymeVik.Business.VariableGroups;

namespace CymeVik.Web.Services.Controllers.Api.Models
{
  public class ApiVariableMissingValueModel
  {
    public string DisplayName { get; set; }
    public double BeginValue { get; set; }
    public double EndValue { get; set; }

    public ApiVariableMissingValueModel() { }

    public ApiVariableMissingValueModel(DataEntryVariableMissingValueDefinition value)
    {
      DisplayName = value.DisplayName;
      BeginValue = value.MissingValueBegin;
      EndValue = value.MissingValueEnd;
    }
  }
}
