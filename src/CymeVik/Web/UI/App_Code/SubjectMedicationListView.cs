/*
 * Table list view over SubjectMedicationDataSet.SubjectMedicationRow rows, adding nothing but the
 * re-declared item template.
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

    
    public class SubjectMedicationListView : TableListView<SubjectMedicationDataSet.SubjectMedicationRow> {

        /// <summary>
        /// The attributes make the template an inner element of the control tag and type its
        /// Container as ListViewDataItem&lt;SubjectMedicationDataSet.SubjectMedicationRow&gt; in
        /// binding expressions.
        /// </summary>
        [System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
        [System.Web.UI.TemplateContainer(typeof(ListViewDataItem<SubjectMedicationDataSet.SubjectMedicationRow>))]
        public override System.Web.UI.ITemplate ItemTemplate
        {
            set
            {
                base.ItemTemplate = value;
            }
        }
    }
}
