/*
 * Builds descriptive statistics for the numeric output variables chosen in a data set, using
 * export metadata and cross-tab data fetched through the page's data cache. The statistics list is
 * cached under one key and is only rebuilt after the update button removes it. Clicking a variable
 * in the list copies the matching entry under a second key, rebinds the details control from it
 * and opens a dialog. Life check list variables produce one entry per interval; all others produce
 * one entry, read with interval id -1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using System.Web.Services;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using CymeVik.Web;
using CymeVik.Business.DataSets.Export;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core.Collections;
using CymeVik.Business.Managers;
using CymeVik.Business.ProjectsNS;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Collections;
using CymeVik.Web.UI.Core.UserControls;

public partial class DescriptiveStatistics_Default : EntityBasePage<DataSetExportMetaData>
{
    private const string VariableDescriptiveStatisticsListCacheKey = "VariableDescriptiveStatistics.List";
    private const string VariableDescriptiveStatisticsCacheKey = "VariableDescriptiveStatisticsCacheKey";

    public DescriptiveStatistics_Default()
    {
        this.ResetPageHistory = false;
    }

    protected override System.Collections.IDictionary GetDataCacheParameters()
    {
        // The added keys sit beside the global parameters; if the global set already holds any of
        // them, IDictionary.Add throws instead of overwriting.
        IDictionary parameters = ContextManager.Current.GetGlobalParameters();

        parameters.Add("dataSetId", this.EntityId);
        parameters.Add("dataSetExportOptions", DescriptiveStatistics_Default.GetDataSetExportOptions());
        parameters.Add("role", UserRoleEnum.DATASET_MANAGEMENT);

        return parameters;
    }

    static DataSetExportOptions GetDataSetExportOptions()
    {
        return new DataSetExportOptions(false, false, true);
    }

    protected override DataSetExportMetaData GetEntity()
    {
        // The four type arguments must match the parameter values the loader receives, so changing
        // GetDataCacheParameters means changing this call too.
        return this.DataCache.GetCachedObject<int, int, DataSetExportOptions, UserRoleEnum, DataSetExportMetaData>(DataSetDataLoaders.MetaData);
    }

    protected List<ExportColumnDefinition> VariableSelector_GetData()
    {
        return this.Entity.GetNumericColumnDefinitions();
    }

    protected List<VariableDescriptiveStatistics> List_GetData()
    {
        // The list is built at most once per cache lifetime, so later postbacks reuse it even if
        // the selector changed.
        if (!this.DataCache.Contains(VariableDescriptiveStatisticsListCacheKey))
        {
            DataSetExportMetaData metaData = this.GetEntity();

            // Expects the cache parameters to carry a ProjectValue under this key; a value of
            // another type makes the cast throw.
            ProjectValue projectRoles = (ProjectValue)this.DataCache.Parameters["projectRoles"];

            DataSetCrossTabData crossTab = DataSetManager.GetExportCrossTabData(this.UserId, metaData, projectRoles, metaData.DataSet.FilterId, UserRoleEnum.DATASET_MANAGEMENT);

            // The list reflects the selector's selection at this moment, and an empty result is
            // cached too, so nothing appears until the update button clears the key.
            this.DataCache.AddCachedObject(VariableDescriptiveStatisticsListCacheKey, this.CreateStatisticsList(crossTab));
        }

        return this.DataCache.GetCachedObject<List<VariableDescriptiveStatistics>>(VariableDescriptiveStatisticsListCacheKey);
    }

    List<VariableDescriptiveStatistics> CreateStatisticsList(DataSetCrossTabData crossTab)
    {
        IList<int> selectedOutputVars = this.VariableSelector.SelectedOutputVariables;

        if (selectedOutputVars == null || selectedOutputVars.Count == 0)
        {
            return new List<VariableDescriptiveStatistics>();
        }

        DataSetExportMetaData metaData = this.Entity;
        List<VariableDescriptiveStatistics> statisticsList = new List<VariableDescriptiveStatistics>();
        
        foreach (int varId in selectedOutputVars)
        {
            ExportColumnDefinition column = metaData.GetColumnDefinitionByOutputVariableId(varId);

            // Life check list values are split by interval, giving one statistics row per interval
            // in the metadata's execution list.
            if (column.VariableGroupCategory == VariableGroupCategory.Life_Check_List)
            {
                foreach (ExportMetaDataIntervalRecord interval in crossTab.MetaData.IntervalsToExecuteFor)
                {
                    IList<string> subjectValues = crossTab.GetSubjectValuesForVariableAndInterval(crossTab.SubjectIdList, column.DataSetOutputVariableId, interval.IntervalId, false);
                    statisticsList.Add(new VariableDescriptiveStatistics(column.DataSetOutputVariableId, column.ColumnNumber, column.DisplayName, interval, subjectValues));
                }
            }
            else
            {
                // Passing -1 reads values without picking a single interval.
                IList<string> subjectValues = crossTab.GetSubjectValuesForVariableAndInterval(crossTab.SubjectIdList, column.DataSetOutputVariableId, -1, false);
                statisticsList.Add(new VariableDescriptiveStatistics(column.DataSetOutputVariableId, column.ColumnNumber, column.DisplayName, subjectValues));
            }
        }

        return statisticsList;
    }

    protected VariableDescriptiveStatistics VariableDetails_GetData()
    {
        return this.DataCache.GetCachedObject<VariableDescriptiveStatistics>(VariableDescriptiveStatisticsCacheKey);
    }

    protected void List_VariableClicked(object sender, DescriptiveStatisticsEventArgs e)
    {
        List<VariableDescriptiveStatistics> statsList = this.List_GetData();
        // Matches on both variable and interval; SingleOrDefault yields null when nothing matches
        // and throws if two entries share the pair.
        VariableDescriptiveStatistics stats = statsList.Where(
            vds => vds.OutputVariableId == e.VariableId && vds.IntervalId == e.IntervalId).SingleOrDefault();

        // Stored in the cache because VariableDetails_GetData reads it from there during the
        // rebind below.
        this.DataCache.ReplaceCachedObject(VariableDescriptiveStatisticsCacheKey, stats);

        ((ActivatableControl)this.VariableDetails).ReDataBind();
        // The update panel must refresh after the rebind so the dialog opened next shows the new
        // variable.
        this.VariableDetailsUpdatePanel.Update();

        this.ShowDialog("_dialog");
    }

    protected void UpdateStatisticsButton_Click(object sender, EventArgs e)
    {
        // Removing the key makes the next List_GetData rebuild from the current selection.
        this.DataCache.Remove(VariableDescriptiveStatisticsListCacheKey);
        this.ReDataBind();
    }
}
