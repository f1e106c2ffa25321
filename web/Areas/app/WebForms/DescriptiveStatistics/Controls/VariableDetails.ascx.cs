/*
 * Shows the details of one variable's statistics alongside a histogram and a DataFilter child. It
 * supplies the interval choices for a dropdown and rebinds whenever the filter is submitted.
 */
using CymeVik.Business.Managers;
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Core.UserControls;
using System;
using CymeVik.Business.DataSets.Export;
using System.Collections.Generic;
using System.Collections;
using CymeVik.Web.UI.DataLoaders;

public class DescriptiveStatistics_Controls_VariableDetails : EntityUserControl<VariableDescriptiveStatistics>
{
    protected CymeVik.Web.UI.App_Code.Controls.HistogramChart HistogramChart;
    protected DescriptiveStatistics_Controls_DataFilter DataFilter;

    /// <summary>
    /// Fetched from DataCache on every access rather than held in a field.
    /// </summary>
    private DataSetExportMetaData MetaData
    {
        get
        {
            return DataCache.GetCachedObject<int, int, DataSetExportOptions, UserRole, DataSetExportMetaData>(DataSetDataLoaders.MetaData);
        }
    }

    /// <summary>
    /// The first entry is "Any Interval" with an empty value. It is followed by each metadata
    /// interval in list order, as NameValue items in an ArrayList.
    /// </summary>
    protected ICollection GetIntervalsDataSource()
    {
        List<ExportMetaDataIntervalRecord> intervalRecords = MetaData.IntervalsToExecuteFor;

        IList dataSource = new ArrayList();

        dataSource.Add(new NameValue("Any Interval", ""));
        foreach (var intervalRecord in intervalRecords)
        {
            dataSource.Add(new NameValue(intervalRecord.IntervalName, intervalRecord.IntervalId));
        }
        return dataSource;
    }

    /// <summary>
    /// Rebinding makes DataFilter rebuild its table with the newly chosen filter.
    /// </summary>
    protected void DataFilter_Filter(object sender, EventArgs e)
    {
        ReDataBind();
    }
}
