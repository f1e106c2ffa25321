public partial class DataViews_Controls_GroupByAttributes
{
    protected global::CymeVik.Web.UI.Controls.Input.Generic.ValidationSummary ValidationSummary;
    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox Name;
}
