public partial class Projects_Controls_ImportData
{
    protected global::Projects_Controls_ImportDataOptions Options;

    protected global::Projects_Controls_ImportDataActionPlan ActionPlan;

    protected global::System.Web.UI.HtmlControls.HtmlTable ImportDataTable;

    protected global::CymeVik.Web.UI.Controls.Buttons.Button ImportButton;

    protected global::System.Web.UI.HtmlControls.HtmlGenericControl ImportSuccessful;
}
