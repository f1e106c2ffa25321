public partial class Tasks_Controls_Search {
    protected global::Tasks_Controls_List List;
}
