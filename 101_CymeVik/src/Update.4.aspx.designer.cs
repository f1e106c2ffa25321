public partial class Subjects_Update
{
    protected global::CymeVik.Web.UI.Controls.Toolbar.ToolbarImageButton SaveAndReturnButton;

    protected global::CymeVik.Web.UI.Controls.Toolbar.ToolbarImageButton SaveAndContinueButton;

    protected global::CymeVik.Web.UI.Controls.Toolbar.RefreshButton MyRefreshButton;

    protected global::CymeVik.Web.UI.Controls.Toolbar.ToolbarImageButton RecalculateVariableGroupStatusesButton;

    protected global::CymeVik.Web.UI.Controls.Toolbar.ToolbarImageButton UpgradeButton;

    protected global::System.Web.UI.WebControls.LinkButton PersistButton;

    protected global::VariableGroups_Controls_TableOfContents TableOfContents;

    protected global::Subjects_Controls_Attributes Attributes;

    protected global::CymeVik.Web.UI.App_Code.Controls.DataEntryPanelCore.DataEntryPanel DataEntryPanel;
}
