/*
 * Encounter update control whose page load and Save do nothing, and whose completion label is "No"
 * for every status.
 */
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Core.UserControls;

public partial class Encounters_Controls_Update: UpdateEntityUserControl<EncounterDataSet.EncounterRow> {
    protected void Page_Load(object sender, System.EventArgs e) {
    }

    protected string GetCompletionStatusLabel(DataCompletionStatus status) {
        return "No";
    }

    public override void Save(){}
}
