public partial class Charts_Controls_List {
    protected global::CymeVik.Web.UI.App_Code.ChartDefinitionListView ListView;
}
