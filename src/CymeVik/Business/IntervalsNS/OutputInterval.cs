/*
 * Wraps one row of the typed OutputInterval table as an IInterval. Each stored property reads and
 * writes that row through the row helpers, and each write also passes LastUpdateUserIdColumn and
 * the constructor's user id. When one of the unit or count setters gets true back from its helper,
 * it recomputes the matching seconds column: SecondsFromBaseline, MaxSecondsBeforeInterval or
 * MaxSecondsAfterInterval. Interval traits that have no column return constants. ClassMetadata
 * gives one shared description of the row's columns.
 */
using System.Data;
using System.Linq;
using CymeVik.Data.Xsd;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Core;

namespace CymeVik.Business.IntervalsNS
{
	public sealed class OutputInterval : IInterval
	{
		private readonly int _userId;
		private readonly OutputIntervalDataSet.OutputIntervalRow _thisRow;
		private readonly OutputIntervalDataSet _dataSet;

		#region constructor

		/// <summary>
		/// Looks up an existing row by id. If no row in dataSet.OutputInterval has that id,
		/// _thisRow is null. Delete checks for that case, but every property accessor reads
		/// _thisRow directly, so the id must exist before any property is used.
		/// </summary>
		public OutputInterval(int userId, int outputIntervalId, OutputIntervalDataSet dataSet)
		{
			_userId = userId;
			_thisRow = FindCurrentRow(outputIntervalId, dataSet);
			_dataSet = dataSet;
		}

		/// <summary>
		/// Creates and adds a new row. It takes the group id from OutputIntervalGroup[0], so the
		/// data set needs at least one group row. The defaults below are set on the typed row, not
		/// through the Set*Value helpers. They therefore do not stamp LastUpdateUserId or compute
		/// any seconds column; those are computed once a unit property is set.
		/// </summary>
		public OutputInterval(int userId, OutputIntervalDataSet dataSet)
		{
			_userId = userId;
			_dataSet = dataSet;

			OutputIntervalDataSet.OutputIntervalRow newIntervalRow = dataSet.OutputInterval.NewOutputIntervalRow();
			newIntervalRow.OutputIntervalGroupId = dataSet.OutputIntervalGroup[0].OutputIntervalGroupId;

			dataSet.OutputInterval.AddOutputIntervalRow(newIntervalRow);

			_thisRow = newIntervalRow;

			newIntervalRow.TimeUnitsFromBaseline = 1;
			newIntervalRow.MaxTimeUnitsAfterInterval = 15;
			newIntervalRow.MaxTimeUnitsBeforeInterval = 15;
		}
		#endregion constructor

		/// <summary>
		/// A null or detached row is skipped, so calling Delete twice or on an unmatched id does
		/// nothing. When the parent is also being deleted, AcceptChanges right after Delete takes
		/// the row out of the table instead of leaving it in the Deleted state.
		/// </summary>
		internal void Delete(bool isParentDeleted)
		{
			if (_thisRow != null && _thisRow.RowState != DataRowState.Detached)
			{
				_thisRow.Delete();

				if (isParentDeleted)
				{
					_thisRow.AcceptChanges();
				}
			}
		}

		public int OutputIntervalId
		{
			get { return _thisRow.GetIntValue(_dataSet.OutputInterval.OutputIntervalIdColumn); }
			set
			{
				_thisRow.SetIntValue(_dataSet.OutputInterval.OutputIntervalIdColumn, value,
					_dataSet.OutputInterval.LastUpdateUserIdColumn, _userId);
			}
		}

		public int OutputIntervalGroupId
		{
			get { return _thisRow.GetIntValue(_dataSet.OutputInterval.OutputIntervalGroupIdColumn); }
			set
			{
				_thisRow.SetIntValue(_dataSet.OutputInterval.OutputIntervalGroupIdColumn, value,
					_dataSet.OutputInterval.LastUpdateUserIdColumn, _userId);
			}
		}

		/// <summary>
		/// Null means the interval has no variable; the getter returns null for a DBNull column.
		/// </summary>
		public int? VariableId
		{
			get { return _thisRow.GetNullableIntValue(_dataSet.OutputInterval.VariableIdColumn); }
			set
			{
				_thisRow.SetIntValue(_dataSet.OutputInterval.VariableIdColumn, value,
					_dataSet.OutputInterval.LastUpdateUserIdColumn, _userId);
			}
		}

		#region IInterval members

		public int IntervalId
		{
			get { return OutputIntervalId; }
			set { OutputIntervalId = value; }
		}

		public string IntervalName
		{
			get { return _thisRow.GetStringValue(_dataSet.OutputInterval.IntervalNameColumn); }
			set
			{
				_thisRow.SetStringValue(_dataSet.OutputInterval.IntervalNameColumn, value,
					_dataSet.OutputInterval.LastUpdateUserIdColumn, _userId);
			}
		}

		public bool IsBaseline
		{
			get { return _thisRow.GetBooleanValue(_dataSet.OutputInterval.IsBaselineColumn); }
			set
			{
				_thisRow.SetBooleanValue(_dataSet.OutputInterval.IsBaselineColumn, value,
					_dataSet.OutputInterval.LastUpdateUserIdColumn, _userId);
			}
		}

		/// <summary>
		/// These three traits are constants for every output interval: it is fixed, it is in the
		/// follow-up schedule and it does not determine screening status. Setting any of them
		/// throws NotSupportedException.
		/// </summary>
		public bool IncludeInFollowupSchedule
		{
			get { return true; }
			set { throw new System.NotSupportedException(); }
		}

		public bool IsIntervalFixed
		{
			get { return true; }
			set { throw new System.NotSupportedException(); }
		}

		public bool DeterminesScreeningStatus
		{
			get { return false; }
			set { throw new System.NotSupportedException(); }
		}

		/// <summary>
		/// SecondsFromBaseline is recomputed only when SetStringValue returns true, so it always
		/// uses the unit just stored together with the current TimeUnitsFromBaseline.
		/// </summary>
		public string FromBaselineTimeUnit
		{
			get { return _thisRow.GetStringValue(_dataSet.OutputInterval.FromBaselineTimeUnitColumn); }
			set
			{
				if (_thisRow.SetStringValue(_dataSet.OutputInterval.FromBaselineTimeUnitColumn, value,
					_dataSet.OutputInterval.LastUpdateUserIdColumn, _userId))
				{
					SetSecondsFromBaseline();
				}
			}
		}


		/// <summary>
		/// The getter reads the typed column directly, while the setter goes through SetIntValue so
		/// that it can stamp the user and recompute the seconds.
		/// </summary>
		public int TimeUnitsFromBaseline
		{
			get { return _thisRow.TimeUnitsFromBaseline; }
			set
			{
				if (_thisRow.SetIntValue(_dataSet.OutputInterval.TimeUnitsFromBaselineColumn, value,
					_dataSet.OutputInterval.LastUpdateUserIdColumn, _userId))
				{
					SetSecondsFromBaseline();
				}
			}
		}

		/// <summary>
		/// One unit is shared by both range bounds, so changing it recomputes both
		/// MaxSecondsBeforeInterval and MaxSecondsAfterInterval.
		/// </summary>
		public string MaxBeforeAfterTimeUnit
		{
			get { return _thisRow.GetStringValue(_dataSet.OutputInterval.MaxBeforeAfterTimeUnitColumn); }
			set
			{
				if (_thisRow.SetStringValue(_dataSet.OutputInterval.MaxBeforeAfterTimeUnitColumn, value,
					_dataSet.OutputInterval.LastUpdateUserIdColumn, _userId))
				{
					SetMaxSecondsBeforeInterval();
					SetMaxSecondsAfterInterval();
				}
			}
		}

		public int MaxTimeUnitsBeforeInterval
		{
			get { return _thisRow.MaxTimeUnitsBeforeInterval; }
			set
			{
				if (_thisRow.SetIntValue(_dataSet.OutputInterval.MaxTimeUnitsBeforeIntervalColumn, value,
					_dataSet.OutputInterval.LastUpdateUserIdColumn, _userId))
				{
					SetMaxSecondsBeforeInterval();
				}
			}
		}

		public int MaxTimeUnitsAfterInterval
		{
			get { return _thisRow.MaxTimeUnitsAfterInterval; }
			set
			{
				if (_thisRow.SetIntValue(_dataSet.OutputInterval.MaxTimeUnitsAfterIntervalColumn, value,
					_dataSet.OutputInterval.LastUpdateUserIdColumn, _userId))
				{
					SetMaxSecondsAfterInterval();
				}
			}
		}

		/// <summary>
		/// The unit is stored as the enum's name string. ChangeType turns it back into an
		/// IntervalTimeUnit, and the setter writes value.ToString() through FromBaselineTimeUnit so
		/// that the seconds are recomputed.
		/// </summary>
		public IntervalTimeUnit TargetTimeUnit
		{
			get { return TypeConvert.ChangeType<IntervalTimeUnit>(FromBaselineTimeUnit); }
			set { FromBaselineTimeUnit = value.ToString(); }
		}

		public IntervalTimeUnit RangeTimeUnit
		{
			get { return TypeConvert.ChangeType<IntervalTimeUnit>(MaxBeforeAfterTimeUnit); }
			set { MaxBeforeAfterTimeUnit = value.ToString(); }
		}

		/// <summary>
		/// RangeAfter, RangeBefore and Target are IInterval names for the stored count columns.
		/// They delegate to those properties, so they share the same recompute behaviour.
		/// </summary>
		public int RangeAfter
		{
			get { return MaxTimeUnitsAfterInterval; }
			set { MaxTimeUnitsAfterInterval = value; }
		}

		public int RangeBefore
		{
			get { return MaxTimeUnitsBeforeInterval; }
			set { MaxTimeUnitsBeforeInterval = value; }
		}

		public int Target
		{
			get { return TimeUnitsFromBaseline; }
			set { TimeUnitsFromBaseline = value; }
		}

		public IntervalType IntervalType
		{
			get { return IntervalType.Fixed; }
		}

		public IntervalUsageType IntervalUsageType
		{
			get { return IntervalUsageType.FollowUpInterval; }
		}

		public SubjectEncounterRule? EncounterSubjectCreateRule
		{
			get { return null; }
		}
		#endregion IInterval members

		#region private methods

		private static OutputIntervalDataSet.OutputIntervalRow FindCurrentRow(
			int outputIntervalId, OutputIntervalDataSet dataSet)
		{
			OutputIntervalDataSet.OutputIntervalRow row = (from OutputIntervalDataSet.OutputIntervalRow i in dataSet.OutputInterval
								 where i.OutputIntervalId == outputIntervalId
								 select i).FirstOrDefault<OutputIntervalDataSet.OutputIntervalRow>();

			return row;
		}

		/// <summary>
		/// While FromBaselineTimeUnit is null nothing is computed. For example, setting
		/// TimeUnitsFromBaseline to 3 with no unit leaves SecondsFromBaseline untouched; later
		/// setting the unit computes the seconds from the unit and 3.
		/// </summary>
		private void SetSecondsFromBaseline()
		{
			if (FromBaselineTimeUnit == null)
			{
				return;
			}

			long seconds = UtilsConvert.ConvertTimeUnitToSeconds(TargetTimeUnit, TimeUnitsFromBaseline);
			_thisRow.SecondsFromBaseline = seconds;
		}

		/// <summary>
		/// This needs the shared range unit. While it is null, changes to
		/// MaxTimeUnitsBeforeInterval are stored but not converted to seconds.
		/// </summary>
		private void SetMaxSecondsBeforeInterval()
		{
			if (MaxBeforeAfterTimeUnit == null)
			{
				return;
			}

			long seconds = UtilsConvert.ConvertTimeUnitToSeconds(RangeTimeUnit, MaxTimeUnitsBeforeInterval);
			_thisRow.MaxSecondsBeforeInterval = seconds;
		}

		/// <summary>
		/// This mirrors SetMaxSecondsBeforeInterval for the after bound, using the same
		/// RangeTimeUnit.
		/// </summary>
		private void SetMaxSecondsAfterInterval()
		{
			if (MaxBeforeAfterTimeUnit == null)
			{
				return;
			}

			long seconds = UtilsConvert.ConvertTimeUnitToSeconds(RangeTimeUnit, MaxTimeUnitsAfterInterval);
			_thisRow.MaxSecondsAfterInterval = seconds;
		}
		#endregion private methods

		#region metadata

		/// <summary>
		/// Every instance returns the same ClassMetadata object, so callers can reach the column
		/// descriptions through any interval.
		/// </summary>
		public ClassMetadata Metadata
		{
			get { return ClassMetadata.Instance; }
		}

		/// <summary>
		/// A singleton with a private constructor. It holds one PropertyMetadata per column of the
		/// row, including the computed seconds columns and the audit columns. The third argument is
		/// 80 for the string columns and null for the others.
		/// </summary>
		public class ClassMetadata
		{
			private ClassMetadata() {}

			private static readonly ClassMetadata _instance = new ClassMetadata();

			public static ClassMetadata Instance
			{
				get { return _instance; }
			}
			public PropertyMetadata OutputIntervalId = new PropertyMetadata("OutputIntervalId", true, null, typeof(int));
			public PropertyMetadata OutputIntervalGroupId = new PropertyMetadata("OutputIntervalGroupId", true, null, typeof(int));
			public PropertyMetadata VariableId = new PropertyMetadata("VariableId", false, null, typeof(int));
			public PropertyMetadata IntervalName = new PropertyMetadata("IntervalName", true, 80, typeof(string));
			public PropertyMetadata IsBaseline = new PropertyMetadata("IsBaseline", true, null, typeof(bool));
			public PropertyMetadata FromBaselineTimeUnit = new PropertyMetadata("FromBaselineTimeUnit", true, 80, typeof(string));
			public PropertyMetadata TimeUnitsFromBaseline = new PropertyMetadata("TimeUnitsFromBaseline", true, null, typeof(int));
			public PropertyMetadata MaxBeforeAfterTimeUnit = new PropertyMetadata("MaxBeforeAfterTimeUnit", true, 80, typeof(string));
			public PropertyMetadata MaxTimeUnitsBeforeInterval = new PropertyMetadata("MaxTimeUnitsBeforeInterval", true, null, typeof(int));
			public PropertyMetadata MaxTimeUnitsAfterInterval = new PropertyMetadata("MaxTimeUnitsAfterInterval", true, null, typeof(int));
			public PropertyMetadata SecondsFromBaseline = new PropertyMetadata("SecondsFromBaseline", true, null, typeof(long));
			public PropertyMetadata MaxSecondsBeforeInterval = new PropertyMetadata("MaxSecondsBeforeInterval", true, null, typeof(long));
			public PropertyMetadata MaxSecondsAfterInterval = new PropertyMetadata("MaxSecondsAfterInterval", true, null, typeof(long));
			public PropertyMetadata LastUpdateUserId = new PropertyMetadata("LastUpdateUserId", true, null, typeof(int));
			public PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", true, null, typeof(System.DateTime));
		}
		#endregion metadata
	}
}
