/*
 * Copies the name typed into the text box onto the edited output interval group entity when Save
 * is called.
 */
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Business.Intervals;

public class OutputIntervalGroups_Controls_Attributes : UpdateEntityUserControl<OutputIntervalGroup>
{
    protected CymeVik.Web.UI.Controls.Input.Generic.ValidationSummary ValidationSummary1;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox NameText;

    public override void Save()
    {
        this.Entity.IntervalGroupName = this.NameText.Text;
    }
}
