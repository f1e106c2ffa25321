/*
 * Binds generic list view controls to concrete item types so that ASP.NET markup can use them.
 * Each class closes TableListView, SortingListView or ListView over one item type. It overrides
 * ItemTemplate only to attach TemplateContainer and PersistenceMode attributes naming
 * ListViewDataItem of that type. The page parser then compiles the nested ItemTemplate markup with
 * a container typed to the item. Every setter hands the template straight to the base control, so
 * rendering and binding stay in the base classes.
 */
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Common;
using CymeVik.Common.Core.Entities;
using CymeVik.Business.Workspaces;
using CymeVik.Business.Variables;
using CymeVik.Business.Security;
using CymeVik.Core.Value;
using CymeVik.Data;
using CymeVik.Business.Randomizers;
using CymeVik.Common.Core.Enums;
using CymeVik.Business.Tasks;
using CymeVik.Business.Subjects;
using System.Web.UI;
using CymeVik.Data.Xsd;
using System.Web;
using CymeVik.Business.DataSets;
using CymeVik.Web.UI.Core.SessionManagement;
using Telerik.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using CymeVik.Web.UI.Controls;

namespace App_Code
{
    /// <summary>
    /// Table list view over NotificationLogResult items; each class below repeats this same shape
    /// with a different item type.
    /// </summary>
    public class NotificationLogResultListView : TableListView<NotificationLogResult>
    {
        #region ItemTemplate

        /// <summary>
        /// TemplateContainer gives the page parser the container type, so data-binding expressions
        /// in the template see a ListViewDataItem of NotificationLogResult; InnerProperty lets
        /// markup declare the template as a nested ItemTemplate element inside the control tag.
        /// </summary>
        [TemplateContainer(typeof(ListViewDataItem<NotificationLogResult>))]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public override ITemplate ItemTemplate
        {
            // Only set is overridden, so reads use the inherited getter; the value passes to the
            // base unchanged, and the override carries nothing but the attributes above.
            set
            {
                base.ItemTemplate = value;
            }
        }
        #endregion
    }

    /// <summary>
    /// Same pattern for rows of the OutputIntervalRow type nested in OutputIntervalDataSet; the
    /// template container is typed to that row.
    /// </summary>
    public class OutputIntervalListView : TableListView<OutputIntervalDataSet.OutputIntervalRow>
    {
        #region ItemTemplate

        /// <summary>
        /// The type argument of ListViewDataItem must match the base class's item type; if they
        /// differed, template expressions would compile against the wrong item.
        /// </summary>
        [TemplateContainer(typeof(ListViewDataItem<OutputIntervalDataSet.OutputIntervalRow>))]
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

    /// <summary>
    /// Sibling of the output interval view, bound to OutputIntervalGroupRow from the same
    /// OutputIntervalDataSet.
    /// </summary>
    public class OutputIntervalGroupListView : TableListView<OutputIntervalDataSet.OutputIntervalGroupRow>
    {
        #region ItemTemplate

        [TemplateContainer(typeof(ListViewDataItem<OutputIntervalDataSet.OutputIntervalGroupRow>))]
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

    /// <summary>
    /// Items are typed by the IPickListElement interface, so bound expressions reach only the
    /// members that interface declares.
    /// </summary>
    public class IPickListElementListView : TableListView<IPickListElement>
    {
        #region ItemTemplate

        [TemplateContainer(typeof(ListViewDataItem<IPickListElement>))]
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

    /// <summary>
    /// Binds ProjectRow rows of ProjectDataSet.
    /// </summary>
    public class ProjectListView : TableListView<ProjectDataSet.ProjectRow>
    {
        #region ItemTemplate

        [TemplateContainer(typeof(ListViewDataItem<ProjectDataSet.ProjectRow>))]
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

    /// <summary>
    /// Unlike most views here, this one derives from SortingListView rather than TableListView,
    /// over ProjectValue2 items.
    /// </summary>
    public class ProjectValueListView : SortingListView<ProjectValue2>
    {
        #region ItemTemplate

        [TemplateContainer(typeof(ListViewDataItem<ProjectValue2>))]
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

    /// <summary>
    /// Table-based counterpart of ProjectValueListView for the same ProjectValue2 item type; the
    /// two differ only in their base control, since their templates are typed alike.
    /// </summary>
    public class ProjectValueTableListView : TableListView<ProjectValue2>
    {
        #region ItemTemplate

        [TemplateContainer(typeof(ListViewDataItem<ProjectValue2>))]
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

    /// <summary>
    /// Binds ProjectSiteRow rows of ProjectSiteDataSet.
    /// </summary>
    public class ProjectSiteListView : TableListView<ProjectSiteDataSet.ProjectSiteRow>
    {
        #region ItemTemplate

        [TemplateContainer(typeof(ListViewDataItem<ProjectSiteDataSet.ProjectSiteRow>))]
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

    /// <summary>
    /// Items are ProjectSiteRole objects from this namespace, whose SiteId and SiteName may be
    /// null, so templates must allow for a missing site.
    /// </summary>
    public class ProjectSiteRoleListView : TableListView<ProjectSiteRole>
    {
        #region ItemTemplate

        [TemplateContainer(typeof(ListViewDataItem<ProjectSiteRole>))]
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

    /// <summary>
    /// Typed to ReportDefinition items.
    /// </summary>
    public class ReportDefinitionListView : TableListView<ReportDefinition>
    {
        #region ItemTemplate

        [TemplateContainer(typeof(ListViewDataItem<ReportDefinition>))]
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

    /// <summary>
    /// Typed to RecodedVariableValue items.
    /// </summary>
    public class RecodedVariableValueListView : TableListView<RecodedVariableValue>
    {
        #region ItemTemplate

        [TemplateContainer(typeof(ListViewDataItem<RecodedVariableValue>))]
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

    /// <summary>
    /// Binds SiteTableRow rows of SiteDataSet.
    /// </summary>
    public class SiteListView : TableListView<SiteDataSet.SiteTableRow>
    {
        #region ItemTemplate

        [TemplateContainer(typeof(ListViewDataItem<SiteDataSet.SiteTableRow>))]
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

    /// <summary>
    /// Items are System.Data DataRowView objects, so templates reach values by column name through
    /// the row view's indexer, with no compile-time check of column names.
    /// </summary>
    public class StratificationFactorListView : TableListView<DataRowView>
    {
        #region ItemTemplate

        [TemplateContainer(typeof(ListViewDataItem<DataRowView>))]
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

    /// <summary>
    /// Binds SubjectMedicationAuditLogRow rows of AuditLogDataSet.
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

    /// <summary>
    /// Binds SubjectMedicationRow rows of SubjectMedicationDataSet.
    /// </summary>
    public class SubjectMedicationListView : TableListView<SubjectMedicationDataSet.SubjectMedicationRow>
    {
        #region ItemTemplate

        [TemplateContainer(typeof(ListViewDataItem<SubjectMedicationDataSet.SubjectMedicationRow>))]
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

    /// <summary>
    /// Derives from ListView&lt;T&gt; rather than the table or sorting variants, and binds
    /// IDescriptiveEntity; the table variant below uses a dataset row instead.
    /// </summary>
    public class SubjectReportTemplateListView : ListView<IDescriptiveEntity>
    {
        #region ItemTemplate

        [TemplateContainer(typeof(ListViewDataItem<IDescriptiveEntity>))]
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

    /// <summary>
    /// Table variant for subject report templates, bound to SubjectReportTemplateRow of
    /// SubjectReportTemplateDataSet.
    /// </summary>
    public class SubjectReportTemplateTableListView : TableListView<SubjectReportTemplateDataSet.SubjectReportTemplateRow>
    {
        #region ItemTemplate

        [TemplateContainer(typeof(ListViewDataItem<SubjectReportTemplateDataSet.SubjectReportTemplateRow>))]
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

    /// <summary>
    /// Typed to SubjectSearchResult items.
    /// </summary>
    public class SubjectSearchResultListView : TableListView<SubjectSearchResult>
    {
        #region ItemTemplate

        [TemplateContainer(typeof(ListViewDataItem<SubjectSearchResult>))]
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

    /// <summary>
    /// Typed to TableDefinitionForDisplay items.
    /// </summary>
    public class TableDefinitionListView : TableListView<TableDefinitionForDisplay>
    {
        #region ItemTemplate

        [TemplateContainer(typeof(ListViewDataItem<TableDefinitionForDisplay>))]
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

    /// <summary>
    /// Task resolves through this file's using directives, and System.Threading.Tasks is not among
    /// them, so changing the imports could change which Task is bound.
    /// </summary>
    public class TaskListView : TableListView<Task>
    {
        #region ItemTemplate

        [TemplateContainer(typeof(ListViewDataItem<Task>))]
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

    /// <summary>
    /// Items are typed by the ITreatmentGroup interface, so templates see only its declared
    /// members.
    /// </summary>
    public class TreatmentGroupListView : TableListView<ITreatmentGroup>
    {
        #region ItemTemplate

        [TemplateContainer(typeof(ListViewDataItem<ITreatmentGroup>))]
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

    /// <summary>
    /// Typed to Users items.
    /// </summary>
    public class UserListView : TableListView<Users>
    {
        #region ItemTemplate

        [TemplateContainer(typeof(ListViewDataItem<Users>))]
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

    /// <summary>
    /// Typed to UserRoleEnum items.
    /// </summary>
    public class UserRoleListView : TableListView<UserRoleEnum>
    {
        #region ItemTemplate

        [TemplateContainer(typeof(ListViewDataItem<UserRoleEnum>))]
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

    /// <summary>
    /// Typed to UsingEntityWithParent items.
    /// </summary>
    public class UsingEntityWithParentListView : TableListView<UsingEntityWithParent>
    {
        #region ItemTemplate

        [TemplateContainer(typeof(ListViewDataItem<UsingEntityWithParent>))]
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

    /// <summary>
    /// Items are typed by the IReferenceableVariableGroup interface.
    /// </summary>
    public class IReferenceableVariableGroupListView : TableListView<IReferenceableVariableGroup>
    {
        #region ItemTemplate

        [TemplateContainer(typeof(ListViewDataItem<IReferenceableVariableGroup>))]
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

    /// <summary>
    /// Typed to VariableDescriptiveStatistics items.
    /// </summary>
    public class VariableDescriptiveStatisticsListView : TableListView<VariableDescriptiveStatistics>
    {

        #region ItemTemplate

        [TemplateContainer(typeof(ListViewDataItem<VariableDescriptiveStatistics>))]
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

    /// <summary>
    /// Typed to VariableMissingValue items.
    /// </summary>
    public class VariableMissingValueListView : TableListView<VariableMissingValue>
    {
        #region ItemTemplate

        [TemplateContainer(typeof(ListViewDataItem<VariableMissingValue>))]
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

    /// <summary>
    /// Row-based view of pick-list elements, bound to VariablePickListElementRow; it is separate
    /// from IPickListElementListView, which binds the interface.
    /// </summary>
    public class VariablePickListElementRowListView : TableListView<VariablePickListElementDataSet.VariablePickListElementRow>
    {
        #region ItemTemplate

        [TemplateContainer(typeof(ListViewDataItem<VariablePickListElementDataSet.VariablePickListElementRow>))]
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

    /// <summary>
    /// Typed to Workspace items.
    /// </summary>
    public class WorkspaceListView : TableListView<Workspace>
    {
        #region ItemTemplate

        [TemplateContainer(typeof(ListViewDataItem<Workspace>))]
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

    /// <summary>
    /// Each bound item is one WorkspaceDataSet object, one per list entry, not a container of rows.
    /// </summary>
    public class WorkspaceDataSetListView : TableListView<WorkspaceDataSet>
    {
        #region ItemTemplate

        [TemplateContainer(typeof(ListViewDataItem<WorkspaceDataSet>))]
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

    /// <summary>
    /// Typed to WorkspaceProject items.
    /// </summary>
    public class WorkspaceProjectListView : TableListView<WorkspaceProject>
    {
        #region ItemTemplate

        [TemplateContainer(typeof(ListViewDataItem<WorkspaceProject>))]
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

    /// <summary>
    /// Typed to WorkspaceUsers items.
    /// </summary>
    public class WorkspaceUserListView : TableListView<WorkspaceUsers>
    {
        #region ItemTemplate

        [TemplateContainer(typeof(ListViewDataItem<WorkspaceUsers>))]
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
