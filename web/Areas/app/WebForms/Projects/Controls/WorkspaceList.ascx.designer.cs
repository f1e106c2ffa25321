public partial class Projects_Controls_WorkspaceList
{
    protected global::CymeVik.Web.UI.App_Code.WorkspaceProjectListView ListView;
}
