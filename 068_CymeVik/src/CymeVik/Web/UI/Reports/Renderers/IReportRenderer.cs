/*
 * Shared renderer members: report name, HTML support, write-only parameters, and Reset.
 */
namespace CymeVik.Web.UI.Reports.Renderers
{
    public interface IReportRenderer
    {
        bool SupportsHtml { get; }
        string ReportName { get; }
        StandardReportParameters ReportParameters { set; }
          void Reset();
    }
}
