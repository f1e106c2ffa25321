public partial class Projects_Controls_VariableGroupList
{
    protected global::CymeVik.Web.UI.App_Code.IReferenceableVariableGroupListView ListView;

    protected global::CymeVik.Web.UI.Controls.Buttons.IconButton AssignUniversalVariables;

    protected global::CymeVik.Web.UI.Controls.Buttons.NewButton NewVariableGroupButton;

    protected global::CymeVik.Web.UI.Controls.Buttons.IconButton QuickEditButton;

    protected global::CymeVik.Web.UI.Controls.Buttons.IconButton ImportProjectSubjectVariableGroupsButton;

    protected global::CymeVik.Web.UI.Controls.Buttons.ImageButton ExportButton;

    protected global::CymeVik.Web.UI.Controls.Buttons.ImageButton CopyButton;

    protected global::CymeVik.Web.UI.Controls.Buttons.DeleteButton DeleteButton;

    protected global::CymeVik.Web.UI.Controls.Buttons.LinkButton SaveQuickEditButton;
}
