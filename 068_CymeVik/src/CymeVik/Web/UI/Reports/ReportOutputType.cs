/*
 * Output formats for reports, with NotSet as the zero default.
 */
namespace CymeVik.Web.UI.Reports
{
    public enum ReportOutputType
    {
        NotSet = 0,
        Html = 1,
        PDF = 2,
        Excel = 3,
        Word = 4
    }
}
