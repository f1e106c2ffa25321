/*
 * Lets a user narrow down the subjects behind one variable's descriptive statistics and list their
 * values. GetFilteredSubjectsIds reads the filter type, operator and value entered on the control,
 * and VariableDetailsFilterBuilder turns them into a text expression such as #X>5. SubjectFilter
 * then applies that expression to the cross-tab data. GetDataTabDataTable reads each remaining
 * subject's reference id and value into a three-column table. Statistics must be set before either
 * method runs, and the cross-tab is loaded once per control instance and then reused. Pressing
 * submit only raises Filter, which leaves the rebinding to subscribers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web.UI.HtmlControls;
using CymeVik.Business.DataSets.Export;
using CymeVik.Business.Managers;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.QueryOptions;
using CymeVik.Business.UI;
using CymeVik.Business.Workspaces;
using CymeVik.Business.Workspaces.Filtering;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Pages.Admin.UI.Menu;
using CymeVik.Common.Core.Permissions;
using CymeVik.Web.UI.Resources;

public partial class DescriptiveStatistics_Controls_DataFilter : BaseUserControl
{
    private DataSetCrossTabData _cachedCrossTab;
    private ExportColumnDefinition _referenceIdColumn;

    public event EventHandler<EventArgs> Filter;

    public DataSetCrossTabData CrossTab
    {
        get
        {
            // Built on first access only; later reads reuse the same object, including the many
            // per-subject reads in GetDataTabDataTable.
            if (_cachedCrossTab == null)
            {
                var metaData = DataCache.GetCachedObject<int, int, DataSetExportOptions, UserRoleEnum, DataSetExportMetaData>(DataSetDataLoaders.MetaData);
                var projectRoles = (ProjectValue)DataCache.Parameters["projectRoles"];
                _cachedCrossTab = DataSetManager.GetExportCrossTabData(UserId, metaData, projectRoles, metaData.DataSet.FilterId, UserRoleEnum.DATASET_MANAGEMENT);
            }

            return _cachedCrossTab;
        }
    }

    public VariableDescriptiveStatistics Statistics { get; set; }

    protected DataTable DataTable
    {
        get
        {
            // Rebuilt on every read, so each access reapplies the current filter and rereads all
            // values.
            return GetDataTabDataTable();
        }
    }

    protected ExportColumnDefinition ReferenceIdColumn
    {
        get
        {
            // A null lookup result is not kept, so the lookup repeats on each access when the data
            // set has no reference id column.
            if (_referenceIdColumn == null)
            {
                _referenceIdColumn = CrossTab.MetaData.GetColumnDefinitionByDataExportName(SystemVariableEnum.ReferenceId.DataExportName);
            }

            return _referenceIdColumn;
        }
    }

    protected DataTable GetDataTabDataTable()
    {
        var subjectIds = GetFilteredSubjectsIds();
        var metaData = CrossTab;
        // Produces one row per subject for non-repeated variables, or one row per subject and
        // interval for repeated measures.
        var column = metaData.MetaData.GetColumnDefinitionByOutputVariableId(Statistics.OutputVariableId);
        var referenceIdColumn = ReferenceIdColumn;
        
        var dataTable = new DataTable();
        dataTable.Columns.Add("ReferenceId", typeof(string));
        dataTable.Columns.Add("IntervalName", typeof(string));
        dataTable.Columns.Add("Value", typeof(string));

        foreach (var subjectId in subjectIds)
        {
            // Interval -1 is passed for values that are not tied to an interval; an empty string
            // is used when there is no reference id column.
            var referenceIdValue = referenceIdColumn == null ? "" : metaData.GetSubjectValueForVariableAndInterval(subjectId, referenceIdColumn.DataSetOutputVariableId, -1);
            
            if (column.VariableGroupCategory != VariableGroupCategory.RepeatedMeasures)
            {
                var value = metaData.GetSubjectValueForVariableAndInterval(subjectId, column.DataSetOutputVariableId, -1);
                dataTable.Rows.Add(referenceIdValue, "", value);
            }
            else
            {
                // With no interval chosen, every executed interval gets its own row and intervals
                // without a value are skipped; with one interval chosen, the row is added even
                // when the value is empty.
                if (Statistics.IntervalId == null)
                {
                    foreach (var interval in CrossTab.MetaData.IntervalsToExecuteFor)
                    {
                        var intervalName = CrossTab.MetaData.GetIntervalName(interval.IntervalId);
                        var value = CrossTab.GetSubjectValueForVariableAndInterval(subjectId, column.DataSetOutputVariableId, interval.IntervalId);
                        if(!string.IsNullOrEmpty(value))
                            dataTable.Rows.Add(referenceIdValue, intervalName, value);
                    }
                }
                else
                {
                    var intervalName = metaData.MetaData.GetIntervalName(Statistics.IntervalId.Value);
                    var value = CrossTab.GetSubjectValueForVariableAndInterval(subjectId, column.DataSetOutputVariableId, Statistics.IntervalId.Value);
                    dataTable.Rows.Add(referenceIdValue, intervalName, value);
                }
            }
        }
        return dataTable;
    }

    private void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // The lists are filled only on the first request, because refilling them on postback
            // would replace the items and lose the user's selection.
            ResourceListUtils.PopulateList(FilterType, "VariableDetailFilterType", ListItemSort.ByText);
            ResourceListUtils.PopulateList(OperatorType, "VariableDetailFilterOperatorType", ListItemSort.ByText);
        }
    }

    protected void SubmitButton_Click(object sender, EventArgs e)
    {
        // Nothing happens without subscribers; the control passes itself as the sender.
        if (Filter != null)
        {
           Filter(this, e);
        }
    }

    private IList<int> GetFilteredSubjectsIds()
    {
        // An empty filter type means no filter was picked, so every subject is kept and
        // ActualFilterLabel is left unchanged.
        if(FilterType.SelectedValue == "")
        {
            return CrossTab.SubjectIdList;
        }

        var op = TypeConvert.ChangeType<OperatorType>(OperatorType.SelectedValue);
        var filterType = TypeConvert.ChangeType<VariableDetailFilterType>(FilterType.SelectedValue);

        // Value combined with AllValues selects everything, so it returns early in the same way.
        if(!HaveRealFilter(filterType, op))
        {
            return CrossTab.SubjectIdList;
        }

        var column = CrossTab.MetaData.GetColumnDefinitionByOutputVariableId(Statistics.OutputVariableId);
        // Build can return null, for example for an empty value with a standard-deviation filter,
        // or for LessThan with no value.
        var varName = VariableDetailsFilterBuilder.Build(column.DataExportName, Statistics, op, ValueText.Text.Trim(), filterType);
        var filter = new SubjectFilter(varName);

        if (varName != null)
        {
            // Turns the expression into display text: with interval 4 and code X, '#X.4>5' becomes
            // '#X>5' and then 'Age>5' when VariableName is Age.
            var name = Statistics.IntervalId == null ? varName : varName.Replace("." + Statistics.IntervalId, "");
            name = name.Replace("#" + column.DataExportName, Statistics.VariableName);
            ActualFilterLabel.Text = name;
        }
        else
        {
            ActualFilterLabel.Text = ApplicationContext.ResourceProvider.GetText(ResourceType.HTML, "None");
        }
               
        return filter.FilterSubjects(CrossTab);
    }

    private static bool HaveRealFilter(VariableDetailFilterType filterType, OperatorType operatorType)
    {
        if(filterType == VariableDetailFilterType.Value && operatorType == global::OperatorType.AllValues)
        {
            return false;
        }
        return true;
    }
}

/// <summary>
/// Type-safe enumeration of comparison operators, each carrying the symbol written into a filter
/// expression; AllValues has an empty symbol because Build returns null for it before
/// BuildValuePart is reached.
/// </summary>
public class OperatorType : TypeSafeEnumBase<OperatorType>
{
    private readonly string _operatorSymbol;

    public string OperatorSymbol
    {
        get { return _operatorSymbol; }
    }

    public OperatorType(Int32 id, string name, string operatorSymbol)
        :base(id, name)
    {
        _operatorSymbol = operatorSymbol;
    }

    public static OperatorType AllValues = new OperatorType(1, "AllValues", "");
    public static OperatorType Equal = new OperatorType(2, "Equals", "=");
    public static OperatorType NotEquals = new OperatorType(3, "NotEquals", "!=");
    public static OperatorType LessThan = new OperatorType(4, "LessThan", "<");
    public static OperatorType LessThanEquals = new OperatorType(5, "LessThanEquals", "<=");
    public static OperatorType GreaterThan = new OperatorType(6, "GreaterThan", ">");
    public static OperatorType GreaterThanEquals = new OperatorType(7, "GreaterThanEquals", ">=");
}

/// <summary>
/// Value compares against an operator; the two standard-deviation kinds treat the entered value as
/// a multiple of the standard deviation around the mean and keep subjects inside or outside that
/// band.
/// </summary>
public enum VariableDetailFilterType
{
    Value = 1,
    StandardDeviationFromMeanInside = 2,
    StandardDeviationFromMeanOutside = 3
}

public class VariableDetailsFilterBuilder
{
    public static string Build(string variableCode, VariableDescriptiveStatistics statistics, OperatorType operatorType, string value, VariableDetailFilterType filterType)
    {
        // The variable reference is '#code', or '#code.interval' when the statistics belong to one
        // interval, for example '#X.4'.
        var template = "#{0}";
        if(statistics.IntervalId != null)
        {
            template = "#{0}.{1}";
        }
        var variableNamePart = string.Format(template, variableCode, statistics.IntervalId);

        switch(filterType)
        {
            case VariableDetailFilterType.Value:
                return operatorType == OperatorType.AllValues ? null : BuildValuePart(variableNamePart, operatorType, value);
            case VariableDetailFilterType.StandardDeviationFromMeanInside:
                return BuildStandardDeviationFromMeanPart(statistics, variableNamePart, value, true);
            case VariableDetailFilterType.StandardDeviationFromMeanOutside:
                return BuildStandardDeviationFromMeanPart(statistics, variableNamePart, value, false);
            default:
                // Any other number cast to the enum is rejected with an exception.
                throw new InvalidEnumValueException(filterType);
        }
    }

    private static string BuildStandardDeviationFromMeanPart(DescriptiveStatistics statistics, string variableNamePart, string value, bool inside)
    {
        // Empty or non-numeric multiples give null, meaning no expression.
        if(string.IsNullOrEmpty(value))
        {
            return null;
        }

        if(statistics.StandardDeviation == null)
        {
            // Without a standard deviation, the fixed comparison 1=2 is returned, which is never
            // true.
            return "1=2";
        }

        double standardDeviationFromMean;
        if (!double.TryParse(value, out standardDeviationFromMean))
        {
            return null;
        }
        // Example: mean 10, standard deviation 2 and value 1.5 give a band of 3 and bounds of 7
        // and 13, so inside yields (#X>=7 AND #X<=13) and outside yields (#X<=7 OR #X>=13); the
        // bounds are rounded to three decimals.
        var partFromMean = statistics.StandardDeviation.Value*standardDeviationFromMean;
        var mean = statistics.Average.Value;

        var pm1 = System.Math.Round(mean - partFromMean,3);
        var pm2 = System.Math.Round(mean + partFromMean,3);
        
        if (inside)
        {
            return string.Format("({0}>={1} AND {0}<={2})", variableNamePart, pm1, pm2);
        }

        return string.Format("({0}<={1} OR {0}>={2})", variableNamePart, pm1, pm2);
    }

    private static string BuildValuePart(string variableNamePart, OperatorType operatorType,string value)
    {
        // An empty value only becomes a null test: Equal gives '#X IS  NULL', NotEquals gives '#X
        // IS NOT NULL', and every other operator gives null.
        if (string.IsNullOrEmpty(value) == true)
        {
            if (operatorType != OperatorType.Equal && operatorType != OperatorType.NotEquals)
            {
                return null;
            }

            return string.Format("{0} IS {1} NULL", variableNamePart, operatorType == OperatorType.NotEquals ? "NOT" : "");
        }

        // Otherwise the value is appended exactly as typed, so '#X' with GreaterThan and '5' gives
        // '#X>5'.
        return string.Format("{0}{1}{2}", variableNamePart, operatorType.OperatorSymbol, value);
    }
}
