/*
 * Copies one pick list entry of a variable into an API model, including its numeric value, display
 * order and whether it stands for a missing value.
 */
using CymeVik.Business.VariableGroups;

namespace CymeVik.Web.Services.Controllers.Api.Models
{
  public class ApiVariablePickListElementModel
  {
    public double Value { get; set; }
    public string Name { get; set; }
    public string DataEntryOverride { get; set; }
    public int DisplayOrder { get; set; }
    public bool Missing { get; set; }
    
    public ApiVariablePickListElementModel() { }

    public ApiVariablePickListElementModel(DataEntryVariablePickListDefinition element)
    {
      Value = element.VariablePickListElementValue;
      Name = element.DisplayName;
      DataEntryOverride = element.DataEntryOverride;
      DisplayOrder = element.DisplayOrder;
      Missing = element.IsMissingValue;
    }
  }
}
