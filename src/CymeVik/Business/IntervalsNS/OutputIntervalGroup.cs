using System.Data;
using System.Linq;
using System.Collections.Generic;
using CymeVik.Common.Core;
using CymeVik.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.IntervalsNS
{
	/// <summary>
	/// Wraps one OutputIntervalGroup row and keeps one OutputInterval object per OutputInterval
	/// row, keyed by OutputIntervalId; both share the same data set.
	/// </summary>
	public sealed class OutputIntervalGroup
	{
		// Member variables
		private OutputIntervalDataSet _dataSet;
		/// <summary>
		/// Null when the loaded data set has no group row; the name, id and project properties then
		/// throw.
		/// </summary>
		private readonly OutputIntervalDataSet.OutputIntervalGroupRow _thisRow = null;
		private readonly int _userId;

		/// <summary>
		/// Must stay in step with the OutputInterval table: RefreshData and the loading constructor
		/// rebuild it from the rows.
		/// </summary>
		private readonly IDictionary<int, OutputInterval> _outputIntervals = new Dictionary<int, OutputInterval>();

		/// <summary>
		/// Initialize OutputIntervalGroup from a serialized data set
		/// </summary>
		/// <param name="userId"></param>
		/// <param name="dataSet"></param>
		public OutputIntervalGroup(int userId, OutputIntervalDataSet dataSet)
		{
			_userId = userId;
			_dataSet = dataSet;

			// Only the first group row is used; any further group rows in the data set are
			// ignored.
			if (dataSet.OutputIntervalGroup.Count > 0)
			{
				_thisRow = dataSet.OutputIntervalGroup[0];
			}

			LoadOutputIntervalDictionary(dataSet);
		}

		/// <summary>
		/// Initialize a new empty OutputIntervalGroup
		/// </summary>
		/// <param name="userId"></param>
		/// <param name="projectId"></param>
		public OutputIntervalGroup(int userId, int projectId)
		{
			_userId = userId;

			// starting with a blank dataset...
			_dataSet = new OutputIntervalDataSet();
			OutputIntervalDataSet.OutputIntervalGroupRow newGroupRow = _dataSet.OutputIntervalGroup.NewOutputIntervalGroupRow();
			newGroupRow.ProjectId = projectId;
			_dataSet.OutputIntervalGroup.AddOutputIntervalGroupRow(newGroupRow);

			// ... create an OutputIntervalGroup
			_thisRow = newGroupRow;
		}

		/// <summary>
		/// Make a new copy of the OutputIntervalGroup
		/// </summary>
		public OutputIntervalGroup Copy()
		{
			// we need to copy the dataset and recreate the dictionary that links the 
			// output interval dataset rows to the OutputInterval objects
			OutputIntervalDataSet copiedDataSet = (OutputIntervalDataSet) _dataSet.Copy();
			// Goes through the loading constructor so the new dictionary points at rows of the
			// copied data set, not the original.
			return new OutputIntervalGroup(_userId, copiedDataSet);
		}

		/// <summary>
		/// Gets the total number of intervals in this group
		/// </summary>
		public int IntervalCount
		{
			get { return _outputIntervals.Count; }
		}

		/// <summary>
		/// Gets or sets the output interval group name.
		/// </summary>
		/// <value>The name of the output interval group.</value>
		public string IntervalGroupName
		{
			get { return _thisRow.GetStringValue(_dataSet.OutputIntervalGroup.IntervalGroupNameColumn); }
			set { _thisRow.SetStringValue(_dataSet.OutputIntervalGroup.IntervalGroupNameColumn, value, _dataSet.OutputIntervalGroup.LastUpdateUserIdColumn, _userId); }
		}

		#region class ClassMetadata

		public class ClassMetadata
		{
			// singleton
			private static readonly ClassMetadata _instance = new ClassMetadata();

			public static ClassMetadata Instance
			{
				get { return _instance; }
			}

			private ClassMetadata()
			{
			}

			public PropertyMetadata IntervalGroupName = new PropertyMetadata("IntervalGroupName", true, 80, typeof(string));
			public PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", true, null, typeof(System.DateTime));
			public PropertyMetadata LastUpdateUserId = new PropertyMetadata("LastUpdateUserId", true, null, typeof(int));
			public PropertyMetadata OutputIntervalGroupId = new PropertyMetadata("OutputIntervalGroupId", true, null, typeof(int));
			public PropertyMetadata ProjectId = new PropertyMetadata("ProjectId", true, null, typeof(int));
		}
		#endregion
		public ClassMetadata Metadata
		{
			get { return ClassMetadata.Instance; }
		}


		/// <summary>
		/// Gets or sets the CymeVik output interval data set.
		/// </summary>
		/// <value>The CymeVik output interval data set.</value>
		public OutputIntervalDataSet OutputIntervalDataSet
		{
			get { return _dataSet; }
			set { _dataSet = value; }
		}

		/// <summary>
		/// Gets or sets the output interval group unique id.
		/// </summary>
		/// <value>The output interval group unique id.</value>
		public int OutputIntervalGroupId
		{
			get { return _thisRow.GetIntValue(_dataSet.OutputIntervalGroup.OutputIntervalGroupIdColumn); }
			set { _thisRow.SetIntValue(_dataSet.OutputIntervalGroup.OutputIntervalGroupIdColumn, value, _dataSet.OutputIntervalGroup.LastUpdateUserIdColumn, _userId); }
		}

		/// <summary>
		/// Gets or sets the project Id associated with the output interval.
		/// </summary>
		/// <value>The project id.</value>
		public int ProjectId
		{
			get { return _thisRow.GetIntValue(_dataSet.OutputIntervalGroup.ProjectIdColumn); }
			set { _thisRow.SetIntValue(_dataSet.OutputIntervalGroup.ProjectIdColumn, value, _dataSet.OutputIntervalGroup.LastUpdateUserIdColumn, _userId); }
		}

		/// <summary>
		/// Creates a new Output Interval object that can then have its properties set and persisted.
		/// </summary>
		public OutputInterval CreateNewOutputInterval()
		{
			// The id is read from the new object right after construction, so it must already be
			// unique among the dictionary keys or Add throws.
			OutputInterval outputInterval = new OutputInterval(_userId, _dataSet);

			// set defaults that match the client
			outputInterval.FromBaselineTimeUnit = IntervalTimeUnit.Months.ToString();
			outputInterval.MaxBeforeAfterTimeUnit = IntervalTimeUnit.Days.ToString();

			int id = outputInterval.OutputIntervalId;
			_outputIntervals.Add(id, outputInterval);

			return outputInterval;
		}

		/// <summary>
		/// Deletes the current output interval and all of its output interval variables.
		/// </summary>
		public void Delete()
		{
			// if this is a row on the OutputIntervalGroup table, we let the database cascade the delete to the
			// output interval table. We're not going to cascade the delete ourselves as we where before
			// because this isn't how the database was designed to work.
			if (_thisRow != null && _thisRow.RowState != DataRowState.Detached)
			{
				// we're operating on a row in the database, so set it to pending delete
				_thisRow.Delete();
			}

			// since the database is going to cascade the delete, we will notify the child objects of the
			// change by calling Delete(true) so they'll no nothing happens with the delete operation
			foreach (var outputInterval in _outputIntervals.Values)
			{
				// Delete(true) tells each child the database cascade removes its row, as opposed
				// to DeleteOutputInterval which passes false.
				outputInterval.Delete(true);
			}

			// finally - clear the local dictionary, as all intervals in it will no longer exist
			_outputIntervals.Clear();
		}

		/// <summary>
		/// Deletes the output interval.
		/// </summary>
		/// <param name="outputIntervalId">The output interval id.</param>
		public void DeleteOutputInterval(int outputIntervalId)
		{
			// Throws KeyNotFoundException for an unknown id, before anything is removed.
			OutputInterval interval = _outputIntervals[outputIntervalId];

			_outputIntervals.Remove(outputIntervalId);

			// we're going to ask the output interval to manage its own deletion
			interval.Delete(false);
		}


		/// <summary>
		/// Determines if a proposed interval overlaps an existing interval.
		/// </summary>
		/// <param name="thisOutputIntervalId">The current output interval (this id will be ignored).</param>
		/// <param name="timeUnitsFromBaseline">Proposed time units from baseline.</param>
		/// <param name="fromBaselineTimeUnit">Proposed time unit from baseline (days, months, or years).</param>
		/// <param name="maxTimeUnitsBeforeInterval">Proposed maximum time units before baseline.</param>
		/// <param name="maxTimeUnitsAfterInterval">Proposed maximum time units after baseline.</param>
		/// <param name="beforeAfterTimeUnit">Time unit for before and after intervals (days, weeks, or months).</param>
		/// <returns>Null if no overlap is detected, otherwise the name of the interval that is overlapped.</returns>
		public string DoesIntervalOverlap(
			int thisOutputIntervalId,
			int timeUnitsFromBaseline,
			string fromBaselineTimeUnit,
			int maxTimeUnitsBeforeInterval,
			int maxTimeUnitsAfterInterval,
			string beforeAfterTimeUnit)
		{
			// All three spans are turned into seconds so intervals given in different units can be
			// compared on one scale.
			long targetOutputIntervalInSeconds = UtilsConvert.ConvertTimeUnitToSeconds(TypeConvert.ChangeType<IntervalTimeUnit>(fromBaselineTimeUnit), timeUnitsFromBaseline);
			long maxTimeBefore = UtilsConvert.ConvertTimeUnitToSeconds(TypeConvert.ChangeType<IntervalTimeUnit>(beforeAfterTimeUnit), maxTimeUnitsBeforeInterval);
			long maxTimeAfter = UtilsConvert.ConvertTimeUnitToSeconds(TypeConvert.ChangeType<IntervalTimeUnit>(beforeAfterTimeUnit), maxTimeUnitsAfterInterval);

			// determine the maximum time span this interval is allowed to cover
			long earliestTime = targetOutputIntervalInSeconds - maxTimeBefore;
			// Example: 6 months from baseline with 10 days before and after gives a window from 6
			// months minus 10 days to 6 months plus 10 days.
			long latestTime = targetOutputIntervalInSeconds + maxTimeAfter;

			// Two windows overlap when each one starts no later than the other ends; touching ends
			// count as overlap. Rows are read straight from the table, so unsaved rows are checked
			// too, and only the first match is returned.
			var overlappingInterval =
				_dataSet.OutputInterval
				.Where(i => i.RowState != DataRowState.Deleted &&
					i.OutputIntervalId != thisOutputIntervalId &&
					(i.SecondsFromBaseline - i.MaxSecondsBeforeInterval) <= latestTime &&
					!((i.SecondsFromBaseline + i.MaxSecondsAfterInterval) < earliestTime))
				.FirstOrDefault();

			if (overlappingInterval != null)
			{
				return overlappingInterval.IntervalName;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Gets the output interval with the given id.
		/// </summary>
		/// <param name="outputIntervalId">The output interval id.</param>
		public OutputInterval GetOutputInterval(int outputIntervalId)
		{
			OutputInterval interval;
			// Returns null rather than throwing when the id is unknown.
			_outputIntervals.TryGetValue(outputIntervalId, out interval);
			return interval;
		}

		/// <summary>
		/// Determines if the OutputInterval has a designated baseline interval.
		/// </summary>
		/// <returns>True if the project has a baseline, otherwise false.</returns>
		public bool HasBaselineInterval()
		{
			// A null IsBaseline is treated as not baseline.
			var existing =
				_dataSet.OutputInterval
				.Where(i => (i.RowState != DataRowState.Deleted && !i.IsIsBaselineNull() && i.IsBaseline))
				.Any();

			return existing;
		}

		/// <summary>
		/// Used in cases where we know the output intervals may have been updated by synchronizing with the server.
		/// We want to discard all current objects and recreate them from the dataset.
		/// </summary>
		internal void RefreshData()
		{
			// Clearing first avoids duplicate-key errors when the same ids are loaded again.
			_outputIntervals.Clear();
			LoadOutputIntervalDictionary(_dataSet);
		}



		/// <summary>
		/// Called within the constructor to load the output interval dictionary.
		/// </summary>
		/// <param name="dataSet">The serialized data set</param>
		private void LoadOutputIntervalDictionary(OutputIntervalDataSet dataSet)
		{
			// iterate over the output interval data set and create our internal dictionary of output interval objects
			for (int i = 0; i < dataSet.OutputInterval.Count; i++)
			{
				OutputIntervalDataSet.OutputIntervalRow dataRow = dataSet.OutputInterval[i];
				if (dataRow.RowState == DataRowState.Deleted)
				{
					continue;
				}
				int id = dataRow.OutputIntervalId;
				OutputInterval outputInterval = new OutputInterval(_userId, id, dataSet);
				// Throws on a duplicate OutputIntervalId in the data set.
				_outputIntervals.Add(id, outputInterval);
			}
		}
	}
}
