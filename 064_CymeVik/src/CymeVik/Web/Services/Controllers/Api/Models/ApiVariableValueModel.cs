/*
 * Copies the ID, value, collected flag and update date of one entered variable value into an API
 * model. FileId and ChangeReason are left for the caller to set.
 */
using System;
using CymeVik.Business.VariableGroups;

namespace CymeVik.Web.Services.Controllers.Api.Models
{
  public class ApiVariableValueModel
  {
    public int Id { get; set; }
    /// <summary>
    /// Typed as object, so the value passes through with whatever runtime type the data entry layer
    /// gave it.
    /// </summary>
    public object Value { get; set; }
    public string FileId { get; set; }
    public string ChangeReason { get; set; }
    public bool Collected { get; set; }
    public DateTime LastUpdateDate { get; set; }
    
    public ApiVariableValueModel() { }

    public ApiVariableValueModel(DataEntryVariableValue variableValue)
    {
      Id = variableValue.VariableId;
      Value = variableValue.Value;
      Collected = variableValue.Collected;
      LastUpdateDate = variableValue.LastUpdateDate;
    }
  }
}
