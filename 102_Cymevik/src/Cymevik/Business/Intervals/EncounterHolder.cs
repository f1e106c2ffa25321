/*
 * Wraps an encounter data set whose first Encounter row carries the encounter's ids, upgrade flag
 * and enrollment status, together with plain interval flags that callers set.
 * DeterminesScreeningStatus, IsForDoubleEntry and HasLaterEncounterThatDeterminesScreeningStatus
 * gate the two status checks. IsInvalidStatus decides whether a newly calculated enrollment status
 * may be stored on this encounter. ShouldUpdateSubjectsEnrollmentStatus decides whether a changed
 * status should also go to the subject. The constructor sets none of those flags, so callers set
 * them before asking either question.
 */
using System.Data;
using System.Data.SqlTypes;
using CymeVik.Business.Subjects;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Core;
using CymeVik.Core.Value;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.Intervals
{
	public sealed class EncounterHolder : DataEntryEntity
	{
		/// <summary>
		/// The base receives the first row's upgrade flag, or false when the data set has no
		/// encounter rows.
		/// </summary>
		public EncounterHolder(EncounterDataSet _encounterDataSet, VariableDataEntryDataSet dataEntryDataSet)
			: base(_encounterDataSet.Encounter.Count > 0 && _encounterDataSet.Encounter[0].CanUpgrade, dataEntryDataSet)
		{
			this._encounterDataSet = _encounterDataSet;
		}

		#region Overrides
		public override bool CanUpgrade
		{
			get
			{
				if (_encounterDataSet.Encounter.Count == 0)
					return false;
				if (IsForDoubleEntry)
					return false;
				return _encounterDataSet.Encounter[0].CanUpgrade;
			}
			// Assumes a first row exists. If that row was Unchanged, AcceptChanges restores that
			// state, so flipping the flag alone does not leave the row marked Modified.
			set
			{
				DataRowState currentState = _encounterDataSet.Encounter[0].RowState;
				_encounterDataSet.Encounter[0].CanUpgrade = value;
				if (currentState == DataRowState.Unchanged)
					_encounterDataSet.Encounter[0].AcceptChanges();
			}
		}
		#endregion

		public bool DeterminesScreeningStatus
		{
			get { return _determinesScreeningStatus; }
			set { _determinesScreeningStatus = value; }
		}

		public SqlInt32 EncounterId
		{
			get
			{
				if (_encounterDataSet.Encounter.Count == 0 || _encounterDataSet.Encounter[0].IsEncounterIdNull())
					return SqlInt32.Null;
				return _encounterDataSet.Encounter[0].EncounterId;
			}
		}

		/// <summary>
		/// Lazily creates an empty data set when none is held, so reads through this property never
		/// see null.
		/// </summary>
		public EncounterDataSet EncounterDataSet
		{
			get
			{
				if (_encounterDataSet == null)
					_encounterDataSet = new EncounterDataSet();
				return _encounterDataSet;
			}
			set { _encounterDataSet = value; }
		}

		public string IntervalName
		{
			get { return _intervalName; }
			set { _intervalName = value; }
		}

		public IntervalUsageType IntervalUsageType
		{
			get { return _intervalUsageType; }
			set { _intervalUsageType = value; }
		}

		public SqlInt32 IntervalId
		{
			get
			{
				if (_encounterDataSet == null || _encounterDataSet.Encounter.Count == 0)
					return SqlInt32.Null;
				return _encounterDataSet.Encounter[0].IntervalId;
			}
		}

		public bool IsBaseline
		{
			get { return _isBaseline; }
			set { _isBaseline = value; }
		}

		public bool IsForDoubleEntry
		{
			get { return _isForDoubleEntry; }
			set { _isForDoubleEntry = value; }
		}

		public bool IsIntervalFixed
		{
			get { return _isIntervalFixed; }
			set { _isIntervalFixed = value; }
		}

		public bool HasLaterEncounterThatDeterminesScreeningStatus
		{
			get { return _hasLaterEncounterThatDeterminesScreeningStatus; }
			set { _hasLaterEncounterThatDeterminesScreeningStatus = value; }
		}

		public DateRange TargetRange
		{
			get { return _targetRange; }
			set { _targetRange = value; }
		}

		#region Methods

		/// <summary>
		/// Returns false at once when this encounter does not determine screening status or is for
		/// double entry. Example: current status Enrolled, new status Screened, with a later
		/// determining encounter. The follow-up shortcuts are skipped, the transition check rejects
		/// Enrolled to Screened, and the result is true.
		/// </summary>
		public bool IsInvalidStatus(Enrollment currentSubjectEnrollment, EnrollmentStatus newCalculatedStatus)
		{
			if (!DeterminesScreeningStatus || IsForDoubleEntry)
				return false;

			if (newCalculatedStatus == EnrollmentStatus.NoStatus)
				throw new CodeException("NotSet is an invalid status");

			if (newCalculatedStatus == CurrentEncounterEnrollmentStatus)
				return false;
			// With no later determining encounter, a subject without a follow-up encounter accepts
			// any change, and a move to Enrolled or Completed is never invalid.
			if (!HasLaterEncounterThatDeterminesScreeningStatus)
			{
				if (!currentSubjectEnrollment.HasFollowUpEncounter)
					return false;
				if (newCalculatedStatus == EnrollmentStatus.Enrolled || newCalculatedStatus == EnrollmentStatus.Completed) //you cannot negatively impact the status on a subject that is already enrolled or completed from an earlier encounter
					return false;
			}
			if (IsAllowedStatusTransitionForNonDeterminingEncounter(CurrentEncounterEnrollmentStatus, newCalculatedStatus))
				return false;
			return true;
		}

		/// <summary>
		/// Reads the raw status id of the first row through the lazy EncounterDataSet property, so
		/// an empty Encounter table makes the row indexer throw.
		/// </summary>
		private EnrollmentStatus CurrentEncounterEnrollmentStatus
		{
			get { return (EnrollmentStatus)EncounterDataSet.Encounter[0].EnrollmentStatusId; }
		}

		/// <summary>
		/// True only when the status column's original value, with null read as NoStatus, differs
		/// from the new status and this encounter determines screening status, is not for double
		/// entry and has no later determining encounter. Example: original Screened and new
		/// Enrolled with all three conditions met gives true. An unchanged status gives false
		/// whatever the flags.
		/// </summary>
		public bool ShouldUpdateSubjectsEnrollmentStatus(EnrollmentStatus newEnrollmentStatus)
		{
			SqlInt32 orginalStatusId = DataSetUtils.GetOriginalIntValue(_encounterDataSet.Encounter[0], _encounterDataSet.Encounter.EnrollmentStatusIdColumn);
			EnrollmentStatus originalStatus = orginalStatusId.IsNull ? EnrollmentStatus.NoStatus : (EnrollmentStatus)orginalStatusId.Value;
			if (originalStatus != newEnrollmentStatus)
			{
				if (_determinesScreeningStatus && !IsForDoubleEntry && !_hasLaterEncounterThatDeterminesScreeningStatus)
					return true;
				return false;
			}
			return false;
		}

		/// <summary>
		/// NoStatus counts as Screened, so NoStatus to Screened is allowed. The allowed moves are:
		/// no change; anything to Unsuccessful or RetainedForAE; Completed and Enrolled either way;
		/// and Unsuccessful or RetainedForAE back to Screened. Everything else, such as Screened to
		/// Enrolled, is refused.
		/// </summary>
		private static bool IsAllowedStatusTransitionForNonDeterminingEncounter(EnrollmentStatus currentEncounterStatus, EnrollmentStatus newStatus)
		{
			if (currentEncounterStatus == EnrollmentStatus.NoStatus)
				currentEncounterStatus = EnrollmentStatus.Screened;
			if (currentEncounterStatus == newStatus
				|| newStatus == EnrollmentStatus.Unsuccessful
				|| newStatus == EnrollmentStatus.RetainedForAE)
				return true;
			if ((currentEncounterStatus == EnrollmentStatus.Completed && newStatus == EnrollmentStatus.Enrolled)
				|| (currentEncounterStatus == EnrollmentStatus.Enrolled && newStatus == EnrollmentStatus.Completed))
				return true;
			if (currentEncounterStatus == EnrollmentStatus.Unsuccessful && newStatus == EnrollmentStatus.Screened)
				return true;
			if (currentEncounterStatus == EnrollmentStatus.RetainedForAE && newStatus == EnrollmentStatus.Screened)
				return true;
			return false;
		}
		#endregion
		/// <summary>
		/// Every member here reads only row 0 of the Encounter table.
		/// </summary>
		private EncounterDataSet _encounterDataSet;
		private bool _determinesScreeningStatus;
		private string _intervalName;
		private IntervalUsageType _intervalUsageType;
		private bool _isBaseline;
		private bool _isForDoubleEntry;
		private bool _isIntervalFixed;
		private bool _hasLaterEncounterThatDeterminesScreeningStatus;
		private DateRange _targetRange;
	}
}
