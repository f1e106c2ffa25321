/*
 * Computes descriptive statistics for the chosen numeric variables of a dataset export and shows
 * one entry's details in a dialog. The dataset metadata comes through the page's data cache, keyed
 * by the parameters from GetDataCacheParameters. The variable selector is fed the numeric
 * non-system column definitions. The statistics list is built once from cross-tab data and cached
 * until the update button removes it and rebinds. Clicking a list entry stores the matching
 * statistics under a second cache key and rebinds the details control before the dialog opens.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using CymeVik.Business.DataSets.Export;
using CymeVik.Business.Managers;
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Security;
using CymeVik.Web.UI.Controls.Toolbar;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;

public partial class DescriptiveStatistics_Default : EntityBasePage<DataSetExportMetaData>
{
	private const string VariableDescriptiveStatisticsListCacheKey = "VariableDescriptiveStatistics.List";
	private const string VariableDescriptiveStatisticsCacheKey = "VariableDescriptiveStatisticsCacheKey";

	protected ToolbarImageButton RunStatsButton;
	protected DescriptiveStatistics_Controls_VariableSelector VariableSelector;
	protected DescriptiveStatistics_Controls_List List;
	protected UpdatePanel VariableDetailsUpdatePanel;
	protected DescriptiveStatistics_Controls_VariableDetails VariableDetails;
    
	public DescriptiveStatistics_Default()
    {
		ResetPageHistory = false;
	}

	protected override IDictionary GetDataCacheParameters()
	{
		var parameters = ContextManager.Current.GetGlobalParameters();
		parameters.Add("dataSetId", EntityId);
		parameters.Add("dataSetExportOptions", GetDataSetExportOptions());
		parameters.Add("role", UserRole.DatasetManagement);
		return parameters;
	}

	private static DataSetExportOptions GetDataSetExportOptions()
    {
		return new DataSetExportOptions(false, true, true);
	}

	protected override DataSetExportMetaData GetEntity()
    {
		// The metadata is read from the data cache. For raw exports the run button's disabled
		// resource key is set on every call, including the call from List_GetData.
		var dataSet = DataCache.GetCachedObject<int, int, DataSetExportOptions, UserRole, DataSetExportMetaData>(DataSetDataLoaders.MetaData);
		if (dataSet.IsRawExport)
        {
			RunStatsButton.DisabledResourceKey = "RunStatisticsDisabled";
		}
		return dataSet;
	}

	protected List<ExportColumnDefinition> VariableSelector_GetData()
    {
    	return Entity.GetNumericNonSystemVariableColumnDefinitions();
    }

	protected List<VariableDescriptiveStatistics> List_GetData()
	{
		// The list is built only when absent, so the cross-tab query runs once until
		// UpdateStatisticsButton_Click removes the key.
		if (!DataCache.Contains(VariableDescriptiveStatisticsListCacheKey))
		{
			var dataSet = GetEntity();
			// This cast throws if the cached parameter holds another type, and ProjectId.Value
			// throws if no project id is set.
			var projectRoles = (IList<UserRoleAssignment>) DataCache.Parameters["projectRoles"];
			// The cross-tab data is disposed when the using block ends, so only the computed list
			// is kept in the cache.
			using (var globalData = DataSetManager.GetExportCrossTabData(UserId, dataSet, ProjectId.Value, projectRoles, dataSet.DataSet.FilterId, UserRole.DatasetManagement))
			{
				DataCache.AddCachedObject(VariableDescriptiveStatisticsListCacheKey, CreateStatisticsList(globalData));
			}
		}
		return DataCache.GetCachedObject<List<VariableDescriptiveStatistics>>(VariableDescriptiveStatisticsListCacheKey);
	}

    private List<VariableDescriptiveStatistics> CreateStatisticsList(DataSetCrossTabData crossTab)
    {
	    var selectedOutputVariables = VariableSelector.SelectedOutputVariables;
	    // An empty selection yields an empty list, and that empty list is still cached. A later
	    // selection only takes effect after the update button clears the key.
	    if (selectedOutputVariables == null || selectedOutputVariables.Count == 0)
	    {
		    return new List<VariableDescriptiveStatistics>();
	    }

	    var dataSet = Entity;
	    var list = new List<VariableDescriptiveStatistics>();
	    foreach (var outputVariableId in selectedOutputVariables)
	    {
		    var column = dataSet.GetColumnDefinitionByOutputVariableId(outputVariableId);
		    // Interval variables give one entry per interval to execute, so 2 such variables with
		    // 3 intervals give 6 entries. Other variables give one entry, with -1 passed as the
		    // interval id.
		    if (column.VariableGroupCategory == VariableGroupCategory.Interval)
		    {
			    foreach (var interval in crossTab.MetaData.IntervalsToExecuteFor)
			    {
				    var values = crossTab.GetSubjectValuesForVariableAndInterval(crossTab.SubjectIdList, column, interval.IntervalId, false);
				    list.Add(new VariableDescriptiveStatistics(column.DataSetOutputVariableId, column.ColumnNumber, column.DisplayName, interval, values));
			    }
		    }
		    else
		    {
			    var values = crossTab.GetSubjectValuesForVariableAndInterval(crossTab.SubjectIdList, column, -1, false);
			    list.Add(new VariableDescriptiveStatistics(column.DataSetOutputVariableId, column.ColumnNumber, column.DisplayName, values));
		    }
	    }
	    return list;
	}

	protected VariableDescriptiveStatistics VariableDetails_GetData()
    {
	    return DataCache.GetCachedObject<VariableDescriptiveStatistics>(VariableDescriptiveStatisticsCacheKey);
    }

	protected void List_VariableClicked(object sender, DescriptiveStatisticsEventArgs e)
    {
	    // SingleOrDefault returns null when nothing matches and throws when two entries share the
	    // same variable and interval id. A null result is still stored, so the details control
	    // binds to null.
	    var statistics = List_GetData().SingleOrDefault(vds => vds.OutputVariableId == e.VariableId && vds.IntervalId == e.IntervalId);
	    // This key must be replaced before the rebind, because VariableDetails_GetData reads it.
	    DataCache.ReplaceCachedObject(VariableDescriptiveStatisticsCacheKey, statistics);
	    ((ActivatableControl)VariableDetails).ReDataBind();
	    VariableDetailsUpdatePanel.Update();
	    ShowDialog("_dialog");
	}

	protected void UpdateStatisticsButton_Click(object sender, EventArgs e)
    {
		// Removing the key makes List_GetData rebuild from the current selection during the
		// rebind.
		DataCache.Remove(VariableDescriptiveStatisticsListCacheKey);
		ReDataBind();
	}
}
