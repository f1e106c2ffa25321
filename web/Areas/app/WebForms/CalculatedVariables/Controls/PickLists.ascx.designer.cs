public partial class CalculatedVariables_Controls_PickLists
{
    protected global::System.Web.UI.UpdatePanel PickListElementUpdatePanel;

    protected global::CymeVik.Web.UI.Controls.Buttons.NewButton NewPickListElementButton;

    protected global::CymeVik.Web.UI.App_Code.IPickListElementListView ListView;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox DisplayOrder;

    protected global::System.Web.UI.WebControls.CheckBox IsMissingValue;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox PickListElementValue;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox DisplayName;
}
