/*
 * Shows details for one variable's statistics and hosts a histogram and the DataFilter control. It
 * supplies the interval choices and rebinds itself when the filter is submitted.
 */
using System.Collections;
using CymeVik.Business.DataSets.Export;
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core;
using CymeVik.Web.UI.App_Code.Controls;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public class DescriptiveStatistics_Controls_VariableDetails : EntityUserControl<VariableDescriptiveStatistics>
{
    protected HistogramChart HistogramChart;
    protected DescriptiveStatistics_Controls_DataFilter DataFilter;

    public DataSetExportMetaData MetaData
    {
        get { return DataCache.GetCachedObject(DataSetDataLoaders.MetaData); }
    }

    protected ICollection GetIntervalsDataSource()
    {
        // The first entry is "Any Interval" with an empty value, followed by one entry per
        // interval in IntervalsToExecuteFor order.
        List<ExportMetaDataIntervalRecord> intervals = MetaData.IntervalsToExecuteFor;

        IList result = new ArrayList();
        result.Add(new NameValue("Any Interval", ""));

        foreach (ExportMetaDataIntervalRecord interval in intervals)
        {
            result.Add(new NameValue(interval.IntervalName, interval.IntervalId));
        }

        return result;
    }

    protected void DataFilter_Filter(object sender, EventArgs e)
    {
        // Rebinding is what applies the filter, since DataFilter only filters when its data table
        // is read again.
        ReDataBind();
    }
}
