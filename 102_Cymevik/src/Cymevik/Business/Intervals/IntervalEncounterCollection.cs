using System;
using System.Collections;
using System.Data.SqlTypes;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Core;

namespace CymeVik.Business.Intervals
{
	/// <summary>
	/// Works out a subject's visit schedule from interval encounters. Baseline, first screening,
	/// reference date and sort order are cached and reset by Add.
	/// </summary>
	public class IntervalEncounterCollection
	{
		/// <summary>
		/// Use this when building a query where the data is later inserted into this object
		/// </summary>
		public IntervalEncounterCollection(EnrollmentStatus enrollmentStatus)
		{
			_enrollmentStatus = enrollmentStatus;
		}

		public IntervalEncounterCollection(EnrollmentStatus enrollmentStatus, ICollection intervalEncounters)
		{
			_enrollmentStatus = enrollmentStatus;
			_intervalEncounterList.AddRange(intervalEncounters);
		}

		public IntervalEncounterCollection(EnrollmentStatus enrollmentStatus, ICollection intervalEncounters, SqlDateTime deathDate, SqlDateTime discontinuationDate)
		{
			_enrollmentStatus = enrollmentStatus;
			_intervalEncounterList.AddRange(intervalEncounters);
			_deathDate = deathDate;
			_discontinuationDate = discontinuationDate;
		}

		public IntervalEncounter BaselineEncounter
		{
			get
			{
				if (!_determinedBaselineEncounter)
				{
					_determinedBaselineEncounter = true;
					foreach (IntervalEncounter intervalEncounter in _intervalEncounterList)
					{
						if (intervalEncounter.IsBaseline)
						{
							_baselineEncounter = intervalEncounter;
							break;
						}
					}
				}
				return _baselineEncounter;
			}
		}

		/// <summary>
		/// The current interval encounter is the interval that the subject is currently in.  It is the default encounter that should
		/// be used for data collection.
		/// </summary>
		public virtual IntervalEncounter CurrentInterval
		{
			get
			{
				// An empty list has no current interval.
				if (_intervalEncounterList.Count == 0)
				{
					return null;
				}
				if (IsSubjectEnrolled)
				{
					if (BaselineEncounter != null && !BaselineEncounter.EncounterDate.IsNull)
					{
						// if the subject is enrolled, and they have a baseline date, then never look at the first screening encounter
					}
					else
					{
						// Enrolled without a baseline date: the baseline visit is the current one,
						// and it may be null.
						return BaselineEncounter;
					}
				}
				else
				{
					if (FirstScreeningEncounter != null && !FirstScreeningEncounter.EncounterDate.IsNull)
					{
						// if the subject is screening, and they have a first screening date, then never look at the baseline encounter
					}
					else
					{
						// Not enrolled and no first screening date: the first screening visit is
						// current, and it may be null.
						return FirstScreeningEncounter;
					}
				}

				if (GetReferenceBaselineDate().IsNull)
				{
					return null;
				}
				// Today's offset from the reference date, in seconds. An interval matches when the
				// offset is within [SecondsFromBaseline - MaxSecondsBeforeInterval,
				// SecondsFromBaseline + MaxSecondsAfterInterval]. For example, 30 days is 2592000
				// seconds; with 3 days (259200) either side, the window is 2332800 to 2851200.
				long currentTimeMinusBaselineTime = GetSecondsFromReferenceBaselineDateUntilToday();
				IList intervals = SortedIntervalEncounterList;
				foreach (IntervalEncounter intervalEncounter in intervals)
				{
					long low = intervalEncounter.SecondsFromBaseline - intervalEncounter.MaxSecondsBeforeInterval;
					long high = intervalEncounter.SecondsFromBaseline + intervalEncounter.MaxSecondsAfterInterval;
					// Compare only date, but figure it out in seconds
					if (currentTimeMinusBaselineTime >= low && currentTimeMinusBaselineTime <= high)
					{
						return intervalEncounter;
					}
				}
				return null;
			}
		}

		public EnrollmentStatus EnrollmentStatus
		{
			get { return _enrollmentStatus; }
		}

		public IntervalEncounter FirstScreeningEncounter
		{
			get
			{
				if (!_determinedFirstScreeningEncounter)
				{
					_determinedFirstScreeningEncounter = true;
					foreach (IntervalEncounter intervalEncounter in _intervalEncounterList)
					{
						if (intervalEncounter.IsFirstScreeningInterval)
						{
							this._firstScreeningEncounter = intervalEncounter;
							break;
						}
					}
				}
				return _firstScreeningEncounter;
			}
		}

		/// <summary>
		/// The interval that set the screening status is the interval where
		/// the SecondsSinceBaseline is less than zero, and they have an encounter, and that encounter has been marked
		/// with one of the codes of withdrawn/left early/enrolled/excluded.
		/// </summary>
		private IntervalEncounter IntervalEncounterThatSetScreeningStatus
		{
			get
			{
				if (_intervalEncounterList.Count == 0)
				{
					return null;
				}
				IList intervals = SortedIntervalEncounterList;
				foreach (IntervalEncounter intervalEncounter in intervals)
				{
					// The scan stops at the first interval with no encounter or with a
					// non-negative offset. Only an unbroken run of pre-baseline visits that
					// already have encounters is examined.
					if (intervalEncounter.HasEncounter && intervalEncounter.SecondsFromBaseline < 0)
					{
						EnrollmentStatus status = (EnrollmentStatus) intervalEncounter.EnrollmentStatusId.Value;
						if (status == EnrollmentStatus.SUBJECT_WITHDRAWN
							|| status == EnrollmentStatus.LEFT_EARLY
							|| status == EnrollmentStatus.ENROLLED
							|| status == EnrollmentStatus.EXCLUDE)
						{
							return intervalEncounter;
						}
					}
					else
					{
						return null;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// The next interval due is either the CurrentInterval, or the next interval, istead of the current interval.
		/// If the CurrentInterval is null, but there are previous intervals, then the next interval due is the last previous interval.
		/// If the CurrentInterval is null and there are no previous intervals, then the next interval due is null
		/// </summary>
		public virtual IntervalEncounter NextIntervalDue
		{
			get
			{
				IntervalEncounter currentInterval = CurrentInterval;
				if (currentInterval == null)
				{
					IList priorIntervals = GetPriorIntervals();
					if (priorIntervals.Count == 0)
					{
						return null;
					}
                    // With no current interval, the last prior interval is used, and the next due
                    // is the first sorted interval after it.
                    currentInterval = (IntervalEncounter)priorIntervals[priorIntervals.Count - 1];
				}
				IList intervals = SortedIntervalEncounterList;
				foreach (IntervalEncounter intervalEncounter in intervals)
				{
					if (intervalEncounter.SecondsFromBaseline > currentInterval.SecondsFromBaseline)
					{
						return intervalEncounter;
					}
				}
				return null;
			}
		}

		public IList SortedIntervalEncounterList
		{
			get
			{
				if (!_isSorted)
				{
					// Each encounter gets the reference date before sorting, since the encounters'
					// comparison may depend on it.
					SqlDateTime referenceBaselineDate = GetReferenceBaselineDate();
					foreach (IntervalEncounter intervalEncounter in _intervalEncounterList)
					{
						intervalEncounter.ReferenceBaselineDate = referenceBaselineDate;
					}
					_intervalEncounterList.Sort();
					_isSorted = true;
				}
				return _intervalEncounterList;
			}
		}

		/// <summary>
		/// Determines if the subject is enrolled
		/// </summary>
		private bool IsSubjectEnrolled
		{
			get { return _enrollmentStatus == EnrollmentStatus.ENROLLED; }
		}

		public void Add(IntervalEncounter intervalEncounter)
		{
			// Every cache is cleared because a new encounter can change the baseline, the
			// screening visit, the reference date and the order.
			_determinedBaselineEncounter = false;
			_determinedFirstScreeningEncounter = false;
			_determinedReferenceBaselineDate = false;
			_isSorted = false;
			_intervalEncounterList.Add(intervalEncounter);
		}

		/// <summary>
		/// Calculates a 'suggested' due date for an interval based on the reference baseline date.
		/// </summary>
		[Obsolete]
		public IntervalTargetDateRanges CalculateExpectedDueDate(IntervalEncounter interval)
		{
			// Get the baseline date, if any
			DateTime referenceBaselineDate;
			SqlDateTime referenceBaselineDateSqlDateTime = GetReferenceBaselineDate();
			if (!referenceBaselineDateSqlDateTime.IsNull)
			{
                // Falls back to today as the baseline when the current visit is the baseline, or
                // derives a baseline from today when it is the first screening visit.
                referenceBaselineDate = GetReferenceBaselineDate().Value;
			}
			else
			{
				if (CurrentInterval != null && CurrentInterval.IsBaseline)
				{
					referenceBaselineDate = DateUtils.CurrentDate;
				}
				else if (CurrentInterval != null && CurrentInterval.IsFirstScreeningInterval)
				{
					referenceBaselineDate = CalculateDerivedBaselineDate(DateUtils.CurrentDate, CurrentInterval.SecondsFromBaseline);
				}
				else
				{
					return null;
				}
			}

			// We can now calculate a baseline due date
			DateTime dueBaseline = referenceBaselineDate + new TimeSpan(0, 0, (int) interval.SecondsFromBaseline);
			DateTime dueBaselineMin = dueBaseline - new TimeSpan(0, 0, (int) interval.MaxSecondsBeforeInterval);
			DateTime dueBaselineMax = dueBaseline + new TimeSpan(0, 0, (int) interval.MaxSecondsAfterInterval);

			return new IntervalTargetDateRanges(dueBaselineMin, dueBaselineMax, dueBaseline);
		}

		public IntervalEncounter GetIntervalEncounter(int intervalId)
		{
			foreach (IntervalEncounter intervalEncounter in _intervalEncounterList)
			{
				if (intervalEncounter.IntervalId == intervalId)
				{
					return intervalEncounter;
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the intervals prior to the current interval
		/// </summary>
		public virtual IList GetPriorIntervals()
		{
			if (GetReferenceBaselineDate().IsNull && !IsSubjectEnrolled)
			{
				// Returns a shared read-only list; callers must not add to it.
				return CollectionUtils.EMPTY_READONLY_ILIST;
			}

			IList results = new ArrayList();
			// With no reference date this is long.MinValue, so for an enrolled subject only the
			// pre-baseline intervals are added.
			long currentTimeMinusBaselineTime = GetSecondsFromReferenceBaselineDateUntilToday();
			IList intervals = SortedIntervalEncounterList;
			foreach (IntervalEncounter intervalEncounter in intervals)
			{
				long high = intervalEncounter.SecondsFromBaseline + intervalEncounter.MaxSecondsAfterInterval;
				// Compare only date, but figure it out in seconds
				if (currentTimeMinusBaselineTime > high || (IsSubjectEnrolled && intervalEncounter.SecondsFromBaseline < 0))
				{
					results.Add(intervalEncounter);
				}
			}
			return results;
		}

		/// <summary>
		/// The status of the subject associated with a specified encounter
		/// </summary>
		public SubjectIntervalStatus GetSubjectIntervalStatus(IntervalEncounter encounter)
		{
			if (encounter.HasEncounter)
			{
				return SubjectIntervalStatus.EncounterOccurred;
			}
			if (!encounter.IsIntervalFixed)
			{
				return SubjectIntervalStatus.EncounterNotDue;
			}
			IntervalTimeRangeValue intervalTimeRange = CreateIntervalTimeRangeValue(encounter);
			if (!_determinedReferenceBaselineDate)
			{
				// Trigger the setting of the reference dates
				GetReferenceBaselineDate();
			}
			IntervalEncounter screeningStatusEncounter = IntervalEncounterThatSetScreeningStatus;
			SqlInt64 screeningSecondsFromBaseline = screeningStatusEncounter == null ? SqlInt64.Null : screeningStatusEncounter.SecondsFromBaseline;
			// With no screening-status encounter, status 0 and a null offset are passed.
			EnrollmentStatus screeningStatus = (EnrollmentStatus) (screeningStatusEncounter == null ? 0 : screeningStatusEncounter.EnrollmentStatusId.Value);

			return SubjectIntervalStatusCalculator.CalculateStatusIntervalWithoutEncounter(_enrollmentStatus, intervalTimeRange, _baselineDate,
				_derivedBaselineDate, _deathDate, _discontinuationDate, screeningSecondsFromBaseline, screeningStatus);
		}

		/// <summary>
		/// We don't like the derived baseline date, but we have to settle on one
		/// </summary>
		private static DateTime CalculateDerivedBaselineDate(DateTime firstScreeningDate, long secondsFromBaseline)
		{
			// The screening offset is negative before baseline, so negating it moves forward. A
			// screening date of day 0 with an offset of -604800 gives a baseline 7 days later.
			long secondsFromBaselineFromScreening = -secondsFromBaseline;
			DateTime derivedBaselineDate = firstScreeningDate.AddSeconds(secondsFromBaselineFromScreening);
			return derivedBaselineDate;
		}

		private static IntervalTimeRangeValue CreateIntervalTimeRangeValue(IntervalEncounter encounter)
		{
			IntervalTimeRangeValue intervalTimeRange = new IntervalTimeRangeValue(encounter.IsBaseline, encounter.IsFirstScreeningInterval, encounter.SecondsFromBaseline, encounter.MaxSecondsBeforeInterval, encounter.MaxSecondsAfterInterval);
			return intervalTimeRange;
		}

		/// <summary>
		/// Gets the reference baseline date: Returns the baseline date; if missing, the derived baseline date
		/// </summary>
		private SqlDateTime GetReferenceBaselineDate()
		{
			if (!_determinedReferenceBaselineDate)
			{
				_determinedReferenceBaselineDate = true;
				// We determine the baseline date
				if (BaselineEncounter != null && !BaselineEncounter.EncounterDate.IsNull)
				{
					_baselineDate = BaselineEncounter.EncounterDate;
				}
				else if (FirstScreeningEncounter != null && !FirstScreeningEncounter.EncounterDate.IsNull)
				{
                    DateTime derivedBaselineDate = CalculateDerivedBaselineDate(FirstScreeningEncounter.EncounterDate.Value, FirstScreeningEncounter.SecondsFromBaseline);
					_derivedBaselineDate = derivedBaselineDate;
				}
			}

            if (!_baselineDate.IsNull)
            {
                return _baselineDate;
            }
            else if (!_derivedBaselineDate.IsNull)
            {
                return _derivedBaselineDate;
            }
            else
            {
                return SqlDateTime.Null;
            }
		}

		/// <summary>
		/// Needed for comparison functions
		/// </summary>
		private long GetSecondsFromReferenceBaselineDateUntilToday()
		{
			SqlDateTime baselineDate = GetReferenceBaselineDate();
			if (baselineDate.IsNull)
			{
				// long.MinValue makes every "today within window" or "today past window" test
				// fail.
				return long.MinValue;
			}
            DateTime baselineDateAsDateTime = GetReferenceBaselineDate().Value;
            TimeSpan currentTimeMinusBaselineTime = DateUtils.CurrentDate - baselineDateAsDateTime;
			return (long) currentTimeMinusBaselineTime.TotalSeconds;
		}

		private readonly ArrayList _intervalEncounterList = new ArrayList();
		private IntervalEncounter _baselineEncounter;
		private IntervalEncounter _firstScreeningEncounter;
		private readonly SqlDateTime _deathDate = SqlDateTime.Null;
		private readonly SqlDateTime _discontinuationDate = SqlDateTime.Null;
		private SqlDateTime _baselineDate = SqlDateTime.Null;
		private SqlDateTime _derivedBaselineDate = SqlDateTime.Null;
		private bool _determinedBaselineEncounter;
		private bool _determinedFirstScreeningEncounter;
		private bool _determinedReferenceBaselineDate;
		private bool _isSorted;
		private readonly EnrollmentStatus _enrollmentStatus;
	}
}
