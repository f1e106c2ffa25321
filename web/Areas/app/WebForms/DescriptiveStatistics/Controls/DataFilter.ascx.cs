/*
 * Builds a table of per-subject values for one variable from the data set cross-tab, optionally
 * narrowed by a user-chosen filter. The filter is either a value comparison or a band of standard
 * deviations around the mean. The cross-tab is loaded lazily from cached metadata and project
 * roles. The submit button raises Filter so the host can rebind, and each read of DataTable
 * rebuilds the rows from the current dropdown and text box state. VariableDetailsFilterBuilder
 * turns the selection into a filter expression, and a readable form of that expression is shown in
 * ActualFilterLabel. Statistics must be set before DataTable is read.
 */
using System;
using System.Collections.Generic;
using System.Data;
using CymeVik.Business.DataSets.Export;
using CymeVik.Business.Managers;
using CymeVik.Business.Workspaces;
using CymeVik.Business.Workspaces.Filtering;
using CymeVik.Business.Workspaces.Utils;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Security;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Resources;

public class DescriptiveStatistics_Controls_DataFilter : BaseUserControl
{
    /// <summary>
    /// Holds the cross-tab once CrossTab first loads it, for the life of this control instance.
    /// </summary>
    private DataSetCrossTabData _cachedCrossTab;
    private ExportColumnDefinition _referenceIdColumn;

    protected System.Web.UI.WebControls.DropDownList FilterType;
    protected System.Web.UI.WebControls.DropDownList OperatorType;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox ValueText;
    protected CymeVik.Web.UI.Controls.Buttons.Button SubmitButton;
    protected System.Web.UI.WebControls.Label ActualFilterLabel;
    protected System.Web.UI.HtmlControls.HtmlTableCell Td1;
    protected CymeVik.Web.UI.Controls.Standard.Label Label1;
    protected CymeVik.Web.UI.Controls.Standard.Label Label2;
    protected System.Web.UI.WebControls.ListView DataListView;

    public event EventHandler<EventArgs> Filter;

    /// <summary>
    /// On first access, builds the cross-tab from the cached export metadata and the "projectRoles"
    /// entry in DataCache.Parameters. This requires ProjectId to have a value.
    /// </summary>
    private DataSetCrossTabData CrossTab
    {
        get
        {
            if (_cachedCrossTab == null)
            {
                DataSetExportMetaData metaData =
                    DataCache.GetCachedObject<int, int, DataSetExportOptions, UserRole, DataSetExportMetaData>(
                        DataSetDataLoaders.MetaData);

                IList<UserRoleAssignment> projectRoles =
                    (IList<UserRoleAssignment>)DataCache.Parameters["projectRoles"];

                _cachedCrossTab = DataSetManager.GetExportCrossTabData(UserId, metaData, ProjectId.Value, projectRoles, metaData.DataSet.FilterId, UserRole.DatasetManagement);
            }
            return _cachedCrossTab;
        }
    }

    public VariableDescriptiveStatistics Statistics { get; set; }

    /// <summary>
    /// Has no cache, so every read runs the filter and rebuilds all rows.
    /// </summary>
    protected DataTable DataTable
    {
        get
        {
            return GetDataTabDataTable();
        }
    }

    /// <summary>
    /// Looked up once and then reused. If the metadata has no reference id column it stays null, is
    /// looked up again on each access, and rows get an empty reference id.
    /// </summary>
    protected ExportColumnDefinition ReferenceIdColumn
    {
        get
        {
            if (_referenceIdColumn == null)
            {
                _referenceIdColumn = CrossTab.MetaData.GetColumnDefinitionByDataExportName(SystemVariableEnum.ReferenceId.DataExportName);
            }
            return _referenceIdColumn;
        }
    }

    /// <summary>
    /// Builds one row per subject, or per subject and interval, with columns ReferenceId,
    /// IntervalName and Value, all as strings.
    /// </summary>
    protected DataTable GetDataTabDataTable()
    {
        IList<int> filteredSubjects = GetFilteredSubjectsIds();

        /* The DataTabView will take care only for the row with following codes
         * ReferenceId (on its own from CrossTab)
         * Value (from CrossTab)
         * IntervalName (from MetaData on its own...)
         */
        DataTable table = new DataTable();

        table.Columns.Add("ReferenceId", typeof(string));
        table.Columns.Add("IntervalName", typeof(string));
        table.Columns.Add("Value", typeof(string));

        using (DataSetCrossTabData crossTab = CrossTab)
        {
            ExportColumnDefinition outputVariableColumn = crossTab.MetaData.GetColumnDefinitionByOutputVariableId(Statistics.OutputVariableId);

            ExportColumnDefinition referenceIdColumn = ReferenceIdColumn;
            foreach (int subjectId in filteredSubjects)
            {
                // Reads the reference id with interval -1, the same interval value used below for
                // non-interval variables.
                string referenceIdValue = referenceIdColumn == null ? "" : crossTab.GetSubjectValueForVariableAndInterval(subjectId, referenceIdColumn, -1);

                // For a non-interval variable, each subject gets exactly one row with an empty
                // interval name, even when the value is empty.
                if (outputVariableColumn.VariableGroupCategory != VariableGroupCategory.Interval)
                {
                    string value = crossTab.GetSubjectValueForVariableAndInterval(subjectId, outputVariableColumn, -1);
                    table.Rows.Add(referenceIdValue, "", value);
                }
                else if (Statistics.IntervalId == null)
                {
                    //Don'w filter by interval, so we need to take values from all intervals..
                    foreach (ExportMetaDataIntervalRecord interval in crossTab.MetaData.IntervalsToExecuteFor)
                    {
                        // With no interval chosen, a subject yields one row per interval with a
                        // non-empty value. A subject with values in three intervals gives three
                        // rows, and one with none gives no row.
                        string intervalName = crossTab.MetaData.GetIntervalName(interval.IntervalId);
                        string value = crossTab.GetSubjectValueForVariableAndInterval(subjectId, outputVariableColumn, interval.IntervalId);
                        if (!string.IsNullOrEmpty(value))
                        {
                            table.Rows.Add(referenceIdValue, intervalName, value);
                        }
                    }
                }
                else
                {
                    //We also know intervals for which calculation was done...
                    string intervalName = crossTab.MetaData.GetIntervalName(Statistics.IntervalId.Value);
                    // With one interval chosen, each subject gets exactly one row, empty values
                    // included.
                    string value = crossTab.GetSubjectValueForVariableAndInterval(subjectId, outputVariableColumn, Statistics.IntervalId.Value);
                    table.Rows.Add(referenceIdValue, intervalName, value);
                }
            }
        }

        return table;
    }

    /// <summary>
    /// Fills the dropdowns only on the first load, so selections made before a postback are kept.
    /// </summary>
    private void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            ResourceListUtils.PopulateList(FilterType,"VariableDetailFilterType");
            ResourceListUtils.PopulateList(OperatorType, "VariableDetailFilterOperatorType");
        }
    }

    /// <summary>
    /// Only raises Filter. The host decides what to rebind; VariableDetails calls ReDataBind.
    /// </summary>
    protected void SubmitButton_Click(object sender, EventArgs e)
    {
        if (Filter != null)
        {
            Filter(this, e);
        }
    }

    /// <summary>
    /// Returns every subject when no filter type is chosen, or when the choice is Value with
    /// AllValues. In those cases ActualFilterLabel is left untouched. Otherwise the method builds
    /// the expression, updates the label and filters the cross-tab.
    /// </summary>
    private IList<int> GetFilteredSubjectsIds()
    {
        if (FilterType.SelectedValue == "")
        {
            return CrossTab.SubjectIdList;
        }

        OperatorType selectedOperator = TypeConvert.ChangeType<OperatorType>(OperatorType.SelectedValue);
        VariableDetailFilterType filterType = TypeConvert.ChangeType<VariableDetailFilterType>(FilterType.SelectedValue);
        if (!HaveRealFilter(filterType, selectedOperator))
        {
            return CrossTab.SubjectIdList;
        }

        ExportColumnDefinition column = CrossTab.MetaData.GetColumnDefinitionByOutputVariableId(Statistics.OutputVariableId);
        // For code "V1", interval 5, operator ">" and text "10", the result is "#V1.5>10".
        string filter = VariableDetailsFilterBuilder.Build(column.DataExportName, Statistics, selectedOperator, ValueText.Text.Trim(), filterType);

        SubjectFilter sFilter = new SubjectFilter(filter);

        //Now we nice our filter and ready for presentation to user
        if (filter != null)
        {
            // Makes the label readable. "#V1.5>10" loses ".5" to give "#V1>10", and then "#V1"
            // becomes the variable name, so "Age>10".
            string realFilter = Statistics.IntervalId.HasValue ? filter.Replace("."+Statistics.IntervalId.ToString(), "") : filter;
            realFilter = realFilter.Replace("#" + column.DataExportName, Statistics.VariableName);
            ActualFilterLabel.Text = realFilter;
        }
        else
        {
            ActualFilterLabel.Text = ResourceContext.ResourceProvider.GetText(ResourceType.Label, "None");
        }

        return sFilter.FilterSubjects(CrossTab);
    }

    /// <summary>
    /// Only Value combined with AllValues counts as no filter, which matches the case where Build
    /// returns null.
    /// </summary>
    private static bool HaveRealFilter(VariableDetailFilterType filterType, OperatorType operatorType)
    {
        return !(filterType == VariableDetailFilterType.Value && operatorType == global::OperatorType.AllValues);
    }
}

/// <summary>
/// Writes filter expressions that reference the variable as "#code", or as "#code.intervalId" when
/// the statistics are for one interval.
/// </summary>
public class VariableDetailsFilterBuilder
{
    public static string Build(string variableCode, VariableDescriptiveStatistics statistics, OperatorType operatorType, string value, VariableDetailFilterType filterType)
    {
        string intervalPartFormat = "#{0}";
        if (statistics.IntervalId != null)
        {
            intervalPartFormat = "#{0}.{1}";
        }

        string variableName = string.Format(intervalPartFormat, variableCode, statistics.IntervalId);
        switch (filterType)
        {
            case VariableDetailFilterType.Value:
                if (operatorType == OperatorType.AllValues)
                {
                    // Null means no filter applies.
                    return null;
                }
                else
                {
                    return BuildValuePart(variableName, operatorType, value);
                }
            case VariableDetailFilterType.StandardDeviationFromMeanInside:
            case VariableDetailFilterType.StandardDeviationFromMeanOutside:
                return BuildStandardDeviationFromMeanPart(statistics, variableName,
                                                          value,
                                                          filterType == VariableDetailFilterType.
                                                              StandardDeviationFromMeanInside);
            default:
                // Any other filter type throws.
                throw new InvalidEnumValueException(filterType);
        }
    }

    /// <summary>
    /// Bounds are mean ± standard deviation × k, rounded to 3 decimals. With mean 50, sd 4 and
    /// value "1.5", diff is 6. Inside gives "(#V&gt;=44 AND #V&lt;=56)" and outside gives
    /// "(#V&lt;=44 OR #V&gt;=56)". Both forms include the bounds themselves.
    /// </summary>
    private static string BuildStandardDeviationFromMeanPart(DescriptiveStatistics statistics, string variableNamePart, string value, bool inside)
    {
        //Check if there are valid parameter setup
        if (string.IsNullOrEmpty(value)) return null;

        // "1=2" is never true, so no subject passes when no standard deviation was computed.
        if (!statistics.StandardDeviation.HasValue) return "1=2"; //We had a situation where we don't have any data (for all subjects) and that will mean that we didn't calculate data

        double deviations;
        // Text that is not a number gives null, the same as an empty value.
        if (!double.TryParse(value, out deviations)) return null;

        double diff = statistics.StandardDeviation.Value * deviations;
        double meanValue = statistics.Mean.Value;
        double lowerBound = Math.Round(meanValue - diff, 3);
        double upperBound = Math.Round(meanValue + diff, 3);
        if (inside)
        {
            return string.Format("({0}>={1} AND {0}<={2})",
                                 variableNamePart, lowerBound, upperBound);
        }
        else
        {
            return string.Format("({0}<={1} OR {0}>={2})",
                                 variableNamePart, lowerBound, upperBound);
        }
    }

    /// <summary>
    /// With an empty value, Equal gives "#V IS  NULL" (the empty word leaves two spaces) and
    /// NotEquals gives "#V IS NOT NULL". Other operators give null. Otherwise the operator symbol
    /// and the raw text are joined without quoting, for example "#V&gt;=10".
    /// </summary>
    private static string BuildValuePart(string variableNamePart, OperatorType operatorType, string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            if (operatorType != OperatorType.Equal && operatorType != OperatorType.NotEquals)
            {
                return null;
            }
            return string.Format("{0} IS {1} NULL", variableNamePart, (operatorType == OperatorType.NotEquals ? "NOT" : ""));
        }
        return string.Format("{0}{1}{2}", variableNamePart, operatorType.OperatorSymbol, value);

    }
}
