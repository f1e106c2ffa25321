public partial class Workspaces_Overview
{
	protected CymeVik.Web.UI.Controls.Buttons.ActivationButton ProjectsButton;
	protected CymeVik.Web.UI.Controls.Buttons.ActivationButton UsersButton;
	protected CymeVik.Web.UI.Controls.Buttons.ActivationButton DataSetsButton;
	protected CymeVik.Web.UI.Controls.Buttons.ActivationButton DataViewsButton;
	protected CymeVik.Web.UI.Controls.Buttons.ActivationButton TablesButton;
	protected CymeVik.Web.UI.Controls.Buttons.ActivationButton ChartsButton;
	protected CymeVik.Web.UI.Controls.Buttons.ActivationButton FilesButton;
	protected CymeVik.Web.UI.Controls.Buttons.ActivationButton ReportsButton;
	protected CymeVik.Web.UI.Core.UserControls.ActivatableControlPanel ActivatableControlPanel;
	protected Projects_Controls_WorkspaceList ProjectList;
	protected DataSets_Controls_WorkspaceList DataSetList;
	protected DataViews_Controls_List DataViewList;
	protected Charts_Controls_List ChartList;
	protected Tables_Controls_List TableList;
	protected Files_Controls_List FileList;
	protected WorkspaceReports_Controls_List ReportList;
	protected Users_Controls_WorkspaceList UserList;
	protected System.Web.UI.WebControls.LinkButton NewDataSetButton;
	protected System.Web.UI.UpdatePanel SelectProjectUpdatePanel;
	protected System.Web.UI.WebControls.DropDownList ProjectDrop;
}
