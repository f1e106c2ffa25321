public partial class VariableGroups_Controls_List
{
    protected global::CymeVik.Web.UI.Controls.Buttons.NewButton NewVariableGroupButton;

    protected global::CymeVik.Web.UI.Controls.Buttons.IconButton QuickEditButton;

    protected global::CymeVik.Web.UI.Controls.Buttons.IconButton ShowImportVariableGroupsButton;

    protected global::CymeVik.Web.UI.Controls.Toolbar.RefreshButton RefreshButton;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox SearchText;

    protected global::CymeVik.Web.UI.App_Code.VariableGroupListView ListView;

    protected global::CymeVik.Web.UI.Controls.Buttons.ImageButton ExportButton;

    protected global::CymeVik.Web.UI.Controls.Buttons.DeleteButton DeleteButton;
}
