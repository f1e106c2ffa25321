/*
 * Hands the base list control its ListView, which lists subject report template rows.
 */
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core;

public partial class SubjectReports_Controls_List
  : ListUserControl<SubjectReportTemplateDataSet.SubjectReportTemplateRow>
{
  override public ListViewDecorator GetListView()
  {
    return ListView;
  }
}
