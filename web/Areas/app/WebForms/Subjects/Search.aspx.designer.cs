public partial class Subjects_Search
{
    protected global::CymeVik.Web.UI.Controls.PageDescriptionPanel PageDescriptionPanel1;

    protected global::CymeVik.Web.UI.Controls.Toolbar.ToolbarProjectDrop ProjectDrop;

    protected global::CymeVik.Web.UI.Controls.Toolbar.ToolbarImageButton ToolbarImageButton1;

    protected global::CymeVik.Web.UI.Core.UserControls.ActivatableControlPanel ActivatableControlPanel;

    protected global::Subjects_Controls_Search Search;
}
