/*
 * Lets the user narrow the subjects shown for one variable, either by comparing its value or by
 * its distance from the mean in standard deviations, and lists the matching values. Page_Load
 * fills the two drop-downs, and the submit button only raises Filter. The filter runs later, when
 * DataTable is read: GetDataTabDataTable first calls GetFilteredSubjectsIds, which builds a filter
 * string with VariableDetailsFilterBuilder, shows it in ActualFilterLabel and applies it through
 * SubjectFilter to the cross-tab. The cross-tab and reference-id column are kept in fields once
 * found, and Statistics must be set before DataTable is read.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using CymeVik.Business;
using CymeVik.Business.DataSets.Export;
using CymeVik.Business.Workspaces.Filtering;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Resources;

using CymeVik.Business.Managers;
using CymeVik.Business.Workspaces;
using CymeVik.Business.ProjectsNS;
using CymeVik.Web.UI.Utils;

public class DescriptiveStatistics_Controls_DataFilter : BaseUserControl
{
    /// <summary>
    /// Filled by the CrossTab getter on its first read and reused by every later read on this
    /// control instance, so the cross-tab is fetched once per instance as long as the fetch returns
    /// a value.
    /// </summary>
    private DataSetCrossTabData _cachedCrossTab = null;
    /// <summary>
    /// Filled by ReferenceIdColumn; when the lookup finds no column it stays null and the lookup is
    /// repeated on every read.
    /// </summary>
    private ExportColumnDefinition _referenceIdColumn = null;

    protected System.Web.UI.WebControls.DropDownList FilterType;
    protected System.Web.UI.WebControls.DropDownList OperatorType;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox ValueText;
    protected CymeVik.Web.UI.Controls.Buttons.Button SubmitButton;
    protected System.Web.UI.WebControls.Label ActualFilterLabel;
    protected HtmlTableCell Td1;
    protected CymeVik.Web.UI.Controls.Standard.Label Label1;
    protected CymeVik.Web.UI.Controls.Standard.Label Label2;
    protected System.Web.UI.WebControls.ListView DataListView;

    /// <summary>
    /// Raised with the click's own event args; nothing is filtered at that point, only when
    /// DataTable is next read.
    /// </summary>
    public event EventHandler<EventArgs> Filter;

    protected void Page_Load(Object sender, EventArgs e)
    {
        // The lists are filled only on the first load, so a postback keeps the user's chosen
        // filter and operator instead of rebuilding the lists.
        if (!IsPostBack)
        {
            ResourceListUtils.PopulateList(FilterType, "VariableDetailFilterType", ListItemSort.None);
            ResourceListUtils.PopulateList(OperatorType, "VariableDetailFilterOperatorType", ListItemSort.None);
        }
    }

    protected void SubmitButton_Click(object sender, EventArgs e)
    {
        // No handler may be attached, so raising without this check could throw a
        // NullReferenceException.
        if (Filter != null)
        {
            Filter(this, e);
        }
    }

    public DataSetCrossTabData CrossTab
    {
        get
        {
            if (_cachedCrossTab == null)
            {
                // The cast assumes the "projectRoles" cache parameter already holds a
                // ProjectRoles; the cross-tab is restricted by the data set's own FilterId and the
                // dataset management role.
                DataSetExportMetaData meta = DataCache.GetCachedObject(DataSetDataLoaders.MetaData);
                ProjectRoles roles = (ProjectRoles)DataCache.Parameters["projectRoles"];
                _cachedCrossTab = DataSetManager.GetExportCrossTabData(UserId, meta, roles, meta.DataSet.FilterId, SystemRole.DatasetManagement);

            }
            return _cachedCrossTab;
        }
    }

    /// <summary>
    /// Supplies OutputVariableId to pick the column, IntervalId to pick one interval (null means
    /// all intervals), and StandardDeviation and Average for the deviation filters.
    /// </summary>
    public VariableDescriptiveStatistics Statistics { get; set; }
    

    protected DataTable DataTable 
    {
        // Nothing is cached here: each read runs the subject filter again, builds a new table and
        // may rewrite ActualFilterLabel.
        get { return GetDataTabDataTable(); }
    }

    protected ExportColumnDefinition ReferenceIdColumn
    {
        get
        {
            if (_referenceIdColumn == null)
            {
                // Can stay null when the metadata has no reference-id column; GetDataTabDataTable
                // then writes an empty reference id on every row.
                _referenceIdColumn = CrossTab.MetaData.GetColumnDefinitionByDataExportName(SystemVariableEnum.ReferenceId.DataExportName);
            }
            return _referenceIdColumn;
        }
    }

    /// <summary>
    /// Builds a table of three string columns from the filtered subjects. For example, with 3
    /// subjects, an interval-based variable, IntervalId null and 2 intervals to execute for, it
    /// produces up to 6 rows, one per subject and interval, leaving out empty values.
    /// </summary>
    protected DataTable GetDataTabDataTable()
    {
        IList<int> filteredSubjectsIds = GetFilteredSubjectsIds();

        DataSetCrossTabData crossTab = CrossTab;

        ExportColumnDefinition column = crossTab.MetaData.GetColumnDefinitionByOutputVariableId(Statistics.OutputVariableId);
        ExportColumnDefinition referenceIdColumn = ReferenceIdColumn;

        DataTable table = new DataTable();
        table.Columns.Add("ReferenceId", typeof(String));
        table.Columns.Add("IntervalName", typeof(String));
        table.Columns.Add("Value", typeof(string));


        foreach (int subjectId in filteredSubjectsIds)
        {
            string referenceId = (referenceIdColumn == null) ? "" : crossTab.GetSubjectValueForVariableAndInterval(subjectId, referenceIdColumn, -1);

            // A variable that is not interval based gives exactly one row per subject, with an
            // empty interval name, whatever IntervalId holds.
            if (column.VariableGroupCategory != VariableGroupCategory.IntervalBased)
            {
                string columnValue = crossTab.GetSubjectValueForVariableAndInterval(subjectId, column, -1);
                table.Rows.Add(referenceId, "", columnValue);
                continue;
            }


            // No interval chosen means every interval in IntervalsToExecuteFor; only this branch
            // skips empty values.
            if (Statistics.IntervalId == null)
            {
                foreach (ExportMetaDataIntervalRecord i in crossTab.MetaData.IntervalsToExecuteFor)
                {
                    string intervalName = crossTab.MetaData.GetIntervalName(i.IntervalId);
                    string columnValue = crossTab.GetSubjectValueForVariableAndInterval(subjectId, column, i.IntervalId);

                    if (!String.IsNullOrEmpty(columnValue))
                    {
                        table.Rows.Add(referenceId, intervalName, columnValue);
                    }
                }
            }
            else
            {
                // A chosen interval gives one row per subject even when the value is empty.
                string intervalName = crossTab.MetaData.GetIntervalName((int)Statistics.IntervalId);
                string columnValue = crossTab.GetSubjectValueForVariableAndInterval(subjectId, column, (int)Statistics.IntervalId);
                table.Rows.Add(referenceId, intervalName, columnValue);
            }
        }

        return table;
    }

    /// <summary>
    /// Returns every subject when no filter type is chosen or when Value is paired with AllValues.
    /// ActualFilterLabel is only rewritten past those checks, so on those paths it keeps its
    /// previous text.
    /// </summary>
    private IList<int> GetFilteredSubjectsIds()
    {
        if (FilterType.SelectedValue == "")
        {
            return CrossTab.SubjectIdList;
        }

        OperatorType operatorType = TypeConvert.ChangeType<OperatorType>(OperatorType.SelectedValue);
        VariableDetailFilterType filterType = TypeConvert.ChangeType<VariableDetailFilterType>(FilterType.SelectedValue);

        if (!HaveRealFilter(filterType, operatorType))
        {
            return CrossTab.SubjectIdList;
        }

        ExportColumnDefinition column = CrossTab.MetaData.GetColumnDefinitionByOutputVariableId(Statistics.OutputVariableId);


        // The typed value is trimmed. Build can return null, for example for an empty value with a
        // less-than operator, and that null is still handed to SubjectFilter.
        string filterString = VariableDetailsFilterBuilder.Build(column.DataExportName, Statistics, operatorType, ValueText.Text.Trim(), filterType);

        SubjectFilter exp = new SubjectFilter(filterString);

        //the below is to show the actual filter in use on this page...
        if (filterString != null)
        {
            // Turns the raw filter into readable text. For example, code AGE, interval 4 and
            // variable name Age turn "#AGE.4>30" into "#AGE>30" and then into "Age>30".
            string filterStringToShow = Statistics.IntervalId == null ? filterString : filterString.Replace("." + Statistics.IntervalId, "");
            filterStringToShow = filterStringToShow.Replace("#"+column.DataExportName, Statistics.VariableName);
            ActualFilterLabel.Text = filterStringToShow;
        }
        else
        {
            // A null filter string is shown as the "None" resource text.
            ActualFilterLabel.Text = ApplicationContext.ResourceProvider.GetText(ResourceType.Javascript, "None");
        }

        return exp.FilterSubjects(CrossTab);
    }

    private static bool HaveRealFilter(VariableDetailFilterType filterType, OperatorType operatorType)
    {
        // Value with AllValues is the only pair treated as no filter; Build also returns null for
        // exactly that pair.
        return !(filterType == VariableDetailFilterType.Value && operatorType == global::OperatorType.AllValues);
    }
}

/// <summary>
/// A type-safe enum of the comparison operators, ids 1 to 7, each carrying the symbol that
/// BuildValuePart puts between the variable reference and the value.
/// </summary>
public class OperatorType : TypeSafeEnumBase<OperatorType>
{
    private readonly string _operatorSymbol;

    public string OperatorSymbol
    {
        get { return _operatorSymbol; }
    }

    public OperatorType(int id, string name, string operatorSymbol) : base(id, name)
    {       
        _operatorSymbol = operatorSymbol;
    }

    /// <summary>
    /// AllValues has an empty symbol because Build returns null for it before any symbol is used.
    /// </summary>
    public static OperatorType AllValues = new OperatorType(1, "AllValues", "");
    public static OperatorType Equal = new OperatorType(2, "Equals", "=");
    public static OperatorType NotEquals = new OperatorType(3, "NotEquals", "!=");
    public static OperatorType LessThan = new OperatorType(4, "LessThan", "<");
    public static OperatorType LessThanEquals = new OperatorType(5, "LessThanEquals", "<=");
    public static OperatorType GreaterThan = new OperatorType(6, "GreaterThan", ">");
    public static OperatorType GreaterThanEquals = new OperatorType(7, "GreaterThanEquals", ">=");
}

/// <summary>
/// Builds the text of a subject filter, in which a variable is written as "#code" or
/// "#code.interval". A null result stands for no filter.
/// </summary>
public class VariableDetailsFilterBuilder
{
    /// <summary>
    /// Throws InvalidEnumValueException for any filter type other than the three handled here.
    /// </summary>
    public static string Build(string variableCode, VariableDescriptiveStatistics statistics, OperatorType operatorType, string value, VariableDetailFilterType filterType)
    {
        // For example, code AGE gives "#AGE" with no interval and "#AGE.4" with interval 4.
        string variableNameFormat = "#{0}";
        if (statistics.IntervalId != null)
        {
            variableNameFormat = "#{0}.{1}";
        }

        string variableNamePart = string.Format(variableNameFormat, variableCode, statistics.IntervalId);
        
        switch (filterType)
        {
            case VariableDetailFilterType.Value:
                if (operatorType == OperatorType.AllValues)
                {
                    return null;
                }
                return BuildValuePart(variableNamePart, operatorType, value);
            case VariableDetailFilterType.StandardDeviationFromMeanInside:
                return BuildStandardDeviationFromMeanPart(statistics, variableNamePart, value, true);
            case VariableDetailFilterType.StandardDeviationFromMeanOutside:
                return BuildStandardDeviationFromMeanPart(statistics, variableNamePart, value, false);
            default:
                throw new InvalidEnumValueException(filterType);
        }
    }

    private static string BuildStandardDeviationFromMeanPart(DescriptiveStatistics statistics, string variableNamePart, string value, Boolean inside)
    {
        // An empty multiplier gives no filter.
        if (String.IsNullOrEmpty(value))
        {
            return null;
        }

        if (statistics.StandardDeviation == null)
        {
            // With no standard deviation, a constant false comparison is returned instead of null,
            // so a filter is still applied.
            return "1=2";
        }

        // The multiplier is read in the current culture; text that is not a number gives no
        // filter. For example, mean 50, SD 10 and multiplier 1.5 give low 35 and high 65.
        double multiplier;
        if (!double.TryParse(value, out multiplier))
        {
            return null;
        }
        double stdDev = (double)statistics.StandardDeviation * multiplier;
        double mean = (double)statistics.Average;

        // The bounds are rounded to 3 decimals and formatted in the current culture. Both forms
        // use inclusive bounds, so a value exactly at 35 or 65 matches the inside form and the
        // outside form alike.
        double low = Math.Round(mean-stdDev,3);
        double high = Math.Round(mean+stdDev,3);

        return inside ? 
            String.Format("({0}>={1} AND {0}<={2})", variableNamePart, low, high)
            : String.Format("({0}<={1} OR {0}>={2})", variableNamePart, low, high);
    }

    /// <summary>
    /// With an empty value, Equals gives "IS  NULL", NotEquals gives "IS NOT NULL" and every other
    /// operator gives null.
    /// </summary>
    private static string BuildValuePart(string variableNamePart, OperatorType operatorType, string value)
    {
        if (String.IsNullOrEmpty(value))
        {
            if (operatorType != OperatorType.Equal && operatorType != OperatorType.NotEquals)
            {
                return null;
            }
            else
            {
                return String.Format("{0} IS {1} NULL", variableNamePart, 
                    operatorType == OperatorType.NotEquals ? "NOT" : "");
            }
        }

        // The value is pasted in exactly as typed, so "#AGE.4", ">=" and "30" become "#AGE.4>=30".
        return String.Format("{0}{1}{2}", variableNamePart, operatorType.OperatorSymbol, value);
    }
}
