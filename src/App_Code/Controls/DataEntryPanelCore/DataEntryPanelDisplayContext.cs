/*
 * Settings shared by the data entry panels: item and system-variable value providers, preview
 * mode, hidden-field flags, and an optional interval, group and project.
 * AddSystemVariablesAsHidden defaults to true, the other flags to false and the nullable ids to
 * null.
 */
using CymeVik.Core.Entities;
using CymeVik.Core.Value;
using CymeVik.Business.Variables.ValueProcessor;

namespace App_Code.Controls.DataEntryPanelCore
{
  public class DataEntryPanelDisplayContext
  {
    private bool _addSystemVariablesAsHidden = true;

    public IVariablePanelItemProvider ItemProvider { get; set; }

    public IVariablePanelValueProvider SystemVariableValueProvider { get; set; }

    public bool AddEncounterDateAsHidden { get; set; }

    public bool AddSystemVariablesAsHidden
    {
      get { return this._addSystemVariablesAsHidden; }
      set { this._addSystemVariablesAsHidden = value; }
    }

    public bool Preview { get; set; }

    public int? IntervalId { get; set; }

    public int? VariableGroupId { get; set; }

    public ProjectValue2 Project { get; set; }
  }
}
