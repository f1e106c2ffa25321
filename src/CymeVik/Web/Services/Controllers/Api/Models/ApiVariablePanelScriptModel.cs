/*
 * Bundles the client-side script produced by an ExpressionGenerator with the project, interval and
 * encounter strings supplied by the caller. The list of dependent variables is built from the same
 * generator instance.
 */
using System.Collections.Generic;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.VariablePanel;

namespace CymeVik.Web.Services.Controllers.Api.Models
{
  public class ApiVariablePanelScriptModel
  {
    public string Initialize { get; set; }
    public string Project { get; set; }
    public string Interval { get; set; }
    public string Encounter { get; set; }
    
    public IList<ApiDependentVariableModel> DependentVariables { get; set; }
    
    public ApiVariablePanelScriptModel() { }

    public ApiVariablePanelScriptModel(ExpressionGenerator generator, string project, string interval, string encounter)
    {
      // The generator must already hold its script when this runs, because only the Script value
      // is copied.
      Initialize = generator.Script;
      Project = project;
      Interval = interval;
      Encounter = encounter;
      DependentVariables = ApiDependentVariableModel.FromDictionary(generator);
    }
  }
}
