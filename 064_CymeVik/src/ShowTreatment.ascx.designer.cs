public partial class Subjects_Controls_ShowTreatment
{
    protected global::System.Web.UI.HtmlControls.HtmlTableRow TreatementRow;
}
