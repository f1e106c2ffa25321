/*
 * Supplies the report template table list view to the generic list base class, which is typed over
 * report template rows, through GetListView.
 */
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core;

public class SubjectReports_Controls_List : ListUserControl<SubjectReportTemplateDataSet.SubjectReportTemplateRow>
{
    protected NewButton NewReportTemplateButton2;
    protected SubjectReportTemplateTableListView ListView;

    public override ListViewDecorator GetListView()
    {
        return ListView;
    }
}
