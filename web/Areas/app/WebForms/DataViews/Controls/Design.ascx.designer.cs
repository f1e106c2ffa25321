public partial class DataViews_Controls_Design
{
    protected global::DataViews_Controls_ComponentSelector ComponentSelector;
    protected global::CymeVik.Web.UI.Controls.Input.Generic.ValidationSummary ValidationSummary;
    protected global::DataViews_Controls_DesignTable DesignTable;
}
