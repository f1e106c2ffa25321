/*
 * Shows descriptive statistics for the numeric variables of a data set. GetDataCacheParameters
 * supplies the keys that DataCache loaders use, and GetEntity loads the data set metadata through
 * them. The variable selector is filled from the numeric columns. List_GetData builds one
 * statistics entry per selected variable, or per variable and interval, from cross-tab data and
 * caches the list. Clicking a list row caches the matching entry under a second key, rebinds the
 * details control and opens the dialog. The update button drops the cached list so the next
 * binding recomputes it from the current selection.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Web.UI;
using CymeVik.Business.DataSets.Export;
using CymeVik.Business.Managers;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;

public class DescriptiveStatistics_Default : EntityBasePage<DataSetExportMetaData>
{
    /// <summary>
    /// Cache key for the computed statistics list; only UpdateStatisticsButton_Click removes it, so
    /// the list otherwise stays as first computed.
    /// </summary>
    const string VariableDescriptiveStatisticsListCacheKey = "VariableDescriptiveStatistics.List";
    /// <summary>
    /// Cache key for the one entry shown in the details dialog; List_VariableClicked replaces it on
    /// each click.
    /// </summary>
    const string VariableDescriptiveStatisticsCacheKey = "VariableDescriptiveStatisticsCacheKey";

    protected DescriptiveStatistics_Controls_VariableSelector VariableSelector;
    protected DescriptiveStatistics_Controls_List List;
    protected UpdatePanel VariableDetailsUpdatePanel;
    protected DescriptiveStatistics_Controls_VariableDetails VariableDetails;

    public DescriptiveStatistics_Default ()
    {
        ResetPageHistory = false;
    }

    protected override IDictionary GetDataCacheParameters ()
    {
        IDictionary parameters = ContextManager.Current.GetGlobalParameters ();

        // GetEntity's loader is read with int, int, DataSetExportOptions and SystemRole type
        // arguments; List_GetData also reads "projectRoles" from these parameters, which is not
        // added here.
        parameters.Add("dataSetId", EntityId);
        parameters.Add("dataSetExportOptions", GetDataSetExportOptions());
        parameters.Add("role", SystemRole.DatasetManagement);

        return parameters;
    }

    private static DataSetExportOptions GetDataSetExportOptions()
    {
        return new DataSetExportOptions (false, false, true);
    }

    protected override DataSetExportMetaData GetEntity()
    {
        // Loaded through DataCache with the parameters from GetDataCacheParameters, so repeated
        // calls within the cache's life reuse the loaded metadata.
        return DataCache.GetCachedObject<int, int, DataSetExportOptions, SystemRole, DataSetExportMetaData> (DataSetDataLoaders.MetaData);
    }

    protected List<ExportColumnDefinition> VariableSelector_GetData()
    {
        // Only numeric columns are offered for selection, so statistics are never built for other
        // column types.
        return Entity.GetNumericColumnDefinitions();
    }

    protected List<VariableDescriptiveStatistics> List_GetData()
    {
        // Computed once and then served from the cache, so row clicks reuse the same list instead
        // of querying again.
        if (!DataCache.Contains(VariableDescriptiveStatisticsListCacheKey))
        {
            DataSetExportMetaData dataSetMetaData = GetEntity ();
            ProjectRoles usersProjectRoles = (ProjectRoles)DataCache.Parameters["projectRoles"];

            // The cross-tab is restricted by the data set's own filter id and evaluated for the
            // DatasetManagement role.
            var crossTab = DataSetManager.GetExportCrossTabData (UserId, dataSetMetaData, usersProjectRoles, dataSetMetaData.DataSet.FilterId, SystemRole.DatasetManagement);

            DataCache.AddCachedObject(VariableDescriptiveStatisticsListCacheKey, CreateStatisticsList(crossTab));
        }

        return DataCache.GetCachedObject<List<VariableDescriptiveStatistics>>(VariableDescriptiveStatisticsListCacheKey);
    }

    List<VariableDescriptiveStatistics> CreateStatisticsList(DataSetCrossTabData crossTab)
    {
        // The selection is read at build time; a null or empty selection yields an empty list, and
        // that empty list is cached like any other.
        IList<int> columnNumbers = VariableSelector.SelectedOutputVariables;

        if (columnNumbers == null || columnNumbers.Count == 0)
        {
            return new List<VariableDescriptiveStatistics>();
        }

        var dataSetMetaData = Entity;

        var statisticsList = new List<VariableDescriptiveStatistics>();

        foreach (var columnNumber in columnNumbers)
        {
            // Each selected number is looked up as an output variable id, not as a column
            // position.
            var columnDefinition = dataSetMetaData.GetColumnDefinitionByOutputVariableId(columnNumber);

            // Time-point-based variables get one entry per interval to execute for; for example,
            // three intervals give three entries for that variable, each carrying its interval
            // record.
            if (columnDefinition.VariableGroupCategory == VariableGroupCategory.TimePointBased)
            {
                foreach (ExportMetaDataIntervalRecord interval in crossTab.MetaData.IntervalsToExecuteFor)
                {
                    var subjectValues = crossTab.GetSubjectValuesForVariableAndInterval(crossTab.SubjectIdList, columnDefinition, interval.IntervalId, false);
                    statisticsList.Add(new VariableDescriptiveStatistics(columnDefinition.DataSetOutputVariableId, columnDefinition.ColumnNumber, columnDefinition.DisplayName, interval, subjectValues));
                }
            }
            else
            {
                // Other variables get a single entry, with -1 passed where an interval id would
                // go.
                var subjectValues = crossTab.GetSubjectValuesForVariableAndInterval(crossTab.SubjectIdList, columnDefinition, -1, false);
                statisticsList.Add(new VariableDescriptiveStatistics(columnDefinition.DataSetOutputVariableId, columnDefinition.ColumnNumber, columnDefinition.DisplayName, subjectValues));
            }

            
        }
        return statisticsList;
    }

    protected VariableDescriptiveStatistics VariableDetails_GetData()
    {
        return DataCache.GetCachedObject<VariableDescriptiveStatistics>(VariableDescriptiveStatisticsCacheKey);
    }

    protected void List_VariableClicked(object sender, DescriptiveStatisticsEventArgs e)
    {
        List<VariableDescriptiveStatistics> list = List_GetData();

        // Rows are matched on both variable id and interval id; SingleOrDefault gives null when
        // nothing matches and throws if more than one entry matches.
        var selectedVariable = list.Where(vds => vds.OutputVariableId == e.VariableId && vds.IntervalId == e.IntervalId).SingleOrDefault();

        
        // A null result is cached too, so the details control may receive null.
        DataCache.ReplaceCachedObject(VariableDescriptiveStatisticsCacheKey, selectedVariable);
        // Details are rebound from the cache first, then the update panel is refreshed, then the
        // dialog opened, so the dialog shows the newly selected entry.
        VariableDetails.ReDataBind();
        VariableDetailsUpdatePanel.Update();
        ShowDialog("_dialog");
    }

    protected void UpdateStatisticsButton_Click(object sender, EventArgs e)
    {
        // Removing the list forces List_GetData to rebuild it with the current variable selection
        // during ReDataBind.
        DataCache.Remove(VariableDescriptiveStatisticsListCacheKey);
        ReDataBind();
      
    }

}
