/*
 * Copies the user's entries from the page's date pickers, radio lists, drop-downs and text boxes
 * onto the AdverseEvent entity, converting each selected value to the entity's property type.
 */
using System.Data.SqlTypes;

using CymeVik.Common;
using CymeVik.Common.Core;
using CymeVik.Common.Data;

using CymeVik.Business.Core;

using CymeVik.Business.SubjectsNS;

using CymeVik.Web.UI;
using CymeVik.Web.UI.Controls;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;

public partial class AdverseEvents_Controls_Attributes : UpdateEntityUserControl<AdverseEvent>
{
    public override void Save()
    {
        // A begin date must be selected before Save runs, because reading Value on an empty
        // selection fails.
        Entity.BeginDate = BeginDate.SelectedDate.Value;
        // A cleared end date is stored as SqlDateTime.Null, so an open-ended event keeps no end
        // date.
        Entity.EndDate = EndDate.SelectedDate != null ? EndDate.SelectedDate.Value : SqlDateTime.Null;
        Entity.IsResolved = TypeConvert.ChangeType<bool>(ResolvedRadio.SelectedValue);
        Entity.IsRequired = TypeConvert.ChangeType<bool>(ImmediateReportingRequiredRadio.SelectedValue);
        Entity.IsEventExpected = TypeConvert.ChangeType<bool>(EventExpectedRadio.SelectedValue);
        Entity.SeriousnessId = TypeConvert.ChangeType<int>(SeriousnessDrop.SelectedValue);
        Entity.CausalityId = TypeConvert.ChangeType<int>(CausalityDrop.SelectedValue);
        Entity.AdverseEventName = DescriptionText.Text;
        Entity.AdverseEventDescription = DetailsText.Text;
    }
}
