using System.Web.UI;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Controls.ListViews;

namespace App_Code
{
    // Taken as is from ListViewCustom.cs, which is left out of the build (its other list views are built in
    // CymeVik.Web.UI as CymeVik.Web.UI.App_Code.*); this one stands nowhere else.

    /// <summary>
    /// Audit log rows for subject medications.
    /// </summary>
    public class SubjectMedicationAuditLogListView : TableListView<AuditLogDataSet.SubjectMedicationAuditLogRow>
    {
        #region ItemTemplate

        [TemplateContainer(typeof(ListViewDataItem<AuditLogDataSet.SubjectMedicationAuditLogRow>))]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public override ITemplate ItemTemplate
        {
            set
            {
                base.ItemTemplate = value;
            }
        }
        #endregion
    }
}
