/*
 * Lists medication classes and filters them by search text. A row matches when TextSearcher
 * matches the text against its name or description.
 */
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core;

public class MedicationClasses_Controls_List : ListUserControl<MedicationDataSet.MedicationClassRow>
{
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox SearchText;
    protected CymeVik.Web.UI.App_Code.MedicationClassListView ListView;
    protected CymeVik.Web.UI.Controls.Buttons.DeleteButton DeleteButton;
    protected CymeVik.Web.UI.Controls.Buttons.DeleteButton DeleteButton2;

    public override ListViewDecorator GetListView()
    {
        return ListView;
    }

    protected void SubmitButton_Click(object sender, System.EventArgs e)
    {
        // A null description is passed as an empty string, so those rows match only on name.
        PerformSearch(SearchText.Text, mc => TextSearcher.IsMatch(
            mc.MedicationClassName,
            mc.IsDescriptionNull() ? "" : mc.Description)
        );
    }
}
