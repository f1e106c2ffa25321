/*
 * Recomputes a subject's screening status from two facts given to the constructor: whether a
 * screening encounter exists and whether a follow-up encounter exists. With a screening encounter,
 * RecalculateScreeningStatus loads it, merges its variable values with externally dependent ones,
 * evaluates the interval's expression to an EnrollmentStatus, and saves that status on the
 * encounter and, when it changes, on the enrollment.
 */
using System.Collections;
using System.Data.SqlTypes;
using CymeVik.Business.Subjects;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Core;
using CymeVik.Data.Xsd;
using CymeVik.Web.Mobile.Controls;

namespace CymeVik.Business.Intervals
{
	public class ScreeningStatusRecalculationInformation
	{
		private bool _hasFollowUpEncounter;
		private SqlInt32 _screeningEncounterId;

		public ScreeningStatusRecalculationInformation(bool hasFollowUpEncounter, SqlInt32 screeningEncounterId)
		{
			_hasFollowUpEncounter = hasFollowUpEncounter;
			_screeningEncounterId = screeningEncounterId;
		}

		private bool HasFollowUpEncounter
		{
			get { return(_hasFollowUpEncounter); }
		}

		private SqlInt32 ScreeningEncounterId
		{
			get { return(_screeningEncounterId); }
		}

		public void RecalculateScreeningStatus(int customerId, int userId, int projectId, Subject subject)
		{
			Enrollment enrollment = subject.Enrollment;

			// With no screening encounter and no follow-up, the enrollment is just marked screened
			// and saved; with no screening encounter but a follow-up, nothing happens.
			if (ScreeningEncounterId.IsNull && !HasFollowUpEncounter)
			{
				enrollment.Screen();
				ProjectSubjectManager.UpdateData(subject.Enrollment.ProjectSubject.DataSet);
				return;
			}

			if (!ScreeningEncounterId.IsNull)
			{
				EncounterHolder encounterHolder = GetEncounterHolder(ScreeningEncounterId.Value, customerId, projectId, subject);
				EnrollmentStatus status = CalculateStatus(encounterHolder, projectId, subject);

				// The status goes on the first Encounter row before the holder is saved; an empty
				// read-only list is passed as the repeating interval IDs.
				encounterHolder.EncounterDataSet.Encounter[0].EnrollmentStatusId = (int) status;
				IList repeatingIntervalIds = CymeVik.Common.Core.Utils.CollectionUtils.EMPTY_READONLY_ILIST;
				EncounterDataEntryManager.UpdateData(encounterHolder, repeatingIntervalIds);

				// The project subject is saved only when SetScreeningStatus returns true.
				if (enrollment.SetScreeningStatus(status))
					ProjectSubjectManager.UpdateData(enrollment.ProjectSubject.DataSet);
			}
		}

		private EnrollmentStatus CalculateStatus(EncounterHolder encounterHolder, int projectId, Subject subject)
		{
			IDictionary variableValues = GetVariableValues(encounterHolder.IntervalId.Value, projectId, subject, encounterHolder);

			VariableExpression variableExpression = encounterHolder.VariableGroupSetExpression;

			EnrollmentStatusCalculator calculator = new EnrollmentStatusCalculator(variableExpression, variableValues);
			EnrollmentStatus status = calculator.CalculateEnrollmentStatus();

			// When a follow-up encounter exists, SCREENING_COMPLETED is replaced by
			// SCREENING_DONE_ENROLLMENT_IN_PROGRESS; every other result is returned as calculated.
			if (status == EnrollmentStatus.SCREENING_COMPLETED && HasFollowUpEncounter)
				status = EnrollmentStatus.SCREENING_DONE_ENROLLMENT_IN_PROGRESS;

			return(status);
		}

		private static EncounterHolder GetEncounterHolder(int encounterId, int customerId, int projectId, Subject subject)
		{
			EncounterHolder encounterHolder = EncounterDataEntryManager.SelectDataForUpdate(customerId, encounterId, SqlInt32.Null, false);

			// The encounter must have an interval, since Value on a null SqlInt32 throws; that
			// interval's data is then loaded into the same holder.
			int intervalId = encounterHolder.IntervalId.Value;

			IntervalManager.PopulateEncounterHolderWithIntervalData(customerId, projectId, subject.SubjectId.Value, intervalId, encounterHolder);

			return(encounterHolder);
		}

		private static IDictionary GetVariableValues(int intervalId, int projectId, Subject subject, EncounterHolder encounterHolder)
		{
			IDictionary variableValues = new Hashtable();

			// External dependent values are added first, then the encounter's own VariableValue
			// rows; Hashtable.Add throws if a variable ID appears in both.
			IDictionary repeatingVariableValues = VariableManager.SelectIntervalExternalDependentVariableValues(encounterHolder.EncounterId, intervalId, projectId, subject.SubjectId.Value);

			foreach (DictionaryEntry entry in repeatingVariableValues)
			{
				variableValues.Add(entry.Key, entry.Value);
			}

			foreach(VariableDataEntryDataSet.VariableValueRow variableValueRow in encounterHolder.DataEntryDataSet.VariableValue)
				variableValues.Add(variableValueRow.VariableId, variableValueRow.VariableValue);

			return(variableValues);
		}
	}
}
