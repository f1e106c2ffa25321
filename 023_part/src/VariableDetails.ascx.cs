/*
 * Builds the interval choices for a variable's descriptive statistics view from cached export
 * metadata, and rebinds the control when its data filter fires. The list always starts with a
 * blank-valued entry, then one entry per metadata interval in order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CymeVik.Business.DataSets.Export;
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;

public class DescriptiveStatistics_Controls_VariableDetails : EntityUserControl<VariableDescriptiveStatistics> {
	protected global::App_Code.Controls.HistogramChart HistogramChart;
	protected DescriptiveStatistics_Controls_DataFilter DataFilter;

	protected System.Web.Profile.DefaultProfile Profile => (System.Web.Profile.DefaultProfile) Context.Profile;
	protected global::ASP.global_asax ApplicationInstance => (global::ASP.global_asax) Context.ApplicationInstance;

	/// <summary>
	/// Fetched from the data cache on every read, so GetIntervalsDataSource reads it once into a
	/// local.
	/// </summary>
	public DataSetExportMetaData MetaData => DataCache.GetCachedObject<int, int, DataSetExportOptions, UserRoleEnum, DataSetExportMetaData>(DataSetDataLoaders.MetaData);

	protected ICollection GetIntervalsDataSource() {
		List<ExportMetaDataIntervalRecord> intervals = MetaData.IntervalsToExecuteFor;
		IList records = new ArrayList();

		// With no intervals in the metadata, the list holds only this entry.
		records.Add(new NameValue("Any Interval", ""));

		foreach (ExportMetaDataIntervalRecord interval in intervals) {
			records.Add(new NameValue(interval.IntervalName, interval.IntervalId));
		}

		return records;
	}

	/// <summary>
	/// Rebinds so the view reflects the changed filter.
	/// </summary>
	protected void DataFilter_Filter(object sender, EventArgs e) {
		ReDataBind();
	}
}
