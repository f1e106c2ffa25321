public partial class DataViews_Controls_DesignTable
{
    protected global::System.Web.UI.WebControls.ListView ColumnsListView;
    protected global::System.Web.UI.WebControls.ListView RowListView;
}
