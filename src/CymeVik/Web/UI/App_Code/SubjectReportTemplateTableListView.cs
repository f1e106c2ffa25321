/*
 * Table list view over SubjectReportTemplateDataSet.SubjectReportTemplateRow rows, the table
 * counterpart of the plain SubjectReportTemplateListView, which binds IDescriptiveEntity items
 * instead.
 */
namespace CymeVik.Web.UI.App_Code {
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using CymeVik.Web.UI;
    using CymeVik.Web.UI.Controls.ListViews;
    using Telerik.Web.UI;
    using CymeVik.Business.Subjects;
    using CymeVik.Data.Xsd;
    
    public class SubjectReportTemplateTableListView : TableListView<SubjectReportTemplateDataSet.SubjectReportTemplateRow> {

        /// <summary>
        /// The attributes persist the template as an inner element and type Container as
        /// ListViewDataItem&lt;SubjectReportTemplateDataSet.SubjectReportTemplateRow&gt;.
        /// </summary>
        [System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
        [System.Web.UI.TemplateContainer(typeof(ListViewDataItem<SubjectReportTemplateDataSet.SubjectReportTemplateRow>))]
        public override System.Web.UI.ITemplate ItemTemplate
        {
            set
            {
                base.ItemTemplate = value;
            }
        }
    }
}
