public partial class Projects_Controls_List
{
    protected global::CymeVik.Web.UI.Controls.Buttons.NewButton NewProjectButton;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox SearchText;

    protected global::CymeVik.Web.UI.App_Code.ProjectListView ListView;

    protected global::CymeVik.Web.UI.Controls.Buttons.ImageButton DataDictionaryButton;

    protected global::CymeVik.Web.UI.Controls.Buttons.ImageButton ExportButton;

    protected global::CymeVik.Web.UI.Controls.Buttons.ImageButton BackupButton;

    protected global::CymeVik.Web.UI.Controls.Buttons.DeleteButton DeleteButton;
}
