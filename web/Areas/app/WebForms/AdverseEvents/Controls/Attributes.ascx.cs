/*
 * Copies the adverse event edit form's inputs into the bound entity. The update page calls Save
 * first and then passes the same entity to AdverseEventManager.UpdateData, so every field must be
 * written here before that call.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.SubjectsNS;
using CymeVik.Common.Core;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Controls.Input;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;

public class AdverseEvents_Controls_Attributes :
    UpdateEntityUserControl<CymeVik.Business.SubjectsNS.AdverseEvent>
{
    protected CymeVik.Web.UI.Controls.Input.Generic.DatePicker BeginDate;
    protected CymeVik.Web.UI.Controls.Input.Generic.DatePicker EndDate;
    protected CymeVik.Web.UI.Controls.Input.DataBound.ResourceDrop SeriousnessDrop;
    protected CymeVik.Web.UI.Controls.Input.DataBound.ResourceDrop CausalityDrop;
    protected CymeVik.Web.UI.Controls.Input.Generic.RadioButtonList ResolvedRadio;
    protected CymeVik.Web.UI.Controls.Input.Generic.RadioButtonList ImmediateReportingRequiredRadio;
    protected CymeVik.Web.UI.Controls.Input.Generic.RadioButtonList EventExpectedRadio;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextArea DescriptionText;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextArea DetailsText;

    public override void Save()
    {
        // A begin date must be selected, because reading Value from an empty nullable selection
        // throws InvalidOperationException.
        Entity.BeginDate = BeginDate.SelectedDate.Value;
        // The end date is copied as it is, so an empty picker leaves the end date unset.
        Entity.EndDate = EndDate.SelectedDate;
        // Each radio list's selected value is converted from text to a boolean flag.
        Entity.IsResolved = 
            TypeConvert.ChangeType<bool>(ResolvedRadio.SelectedValue);
        Entity.IsRequired =
            TypeConvert.ChangeType<bool>(ImmediateReportingRequiredRadio.SelectedValue);
        Entity.IsEventExpected =
            TypeConvert.ChangeType<bool>(EventExpectedRadio.SelectedValue);
        // Dropdown selections become integer resource ids.
        Entity.SeriousnessId =
            TypeConvert.ChangeType<int>(SeriousnessDrop.SelectedValue);
        Entity.CausalityId =
            TypeConvert.ChangeType<int>(CausalityDrop.SelectedValue);
        // DescriptionText supplies the event name, and DetailsText supplies the description.
        Entity.AdverseEventName = DescriptionText.Text;
        Entity.AdverseEventDescription = DetailsText.Text;
    }
}
