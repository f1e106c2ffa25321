public partial class Tasks_Controls_List {
    protected global::CymeVik.Web.UI.App_Code.TaskListView ListView;
}
