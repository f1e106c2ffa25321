/*
 * Static service layer over encounter storage; most methods pass straight through to EncounterDAO
 * or EncounterFacade. PersistEncounter is the main write path: it adjusts the requested enrollment
 * status, checks whether the subject's screening status may change, and throws before writing
 * anything if that check reports errors. It then saves the encounter row and its document data
 * through PersistEncounterData, and only afterwards updates and saves the subject's screening
 * status. Delete likewise recalculates screening status, but only when the DAO returns
 * recalculation information.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Encounters;
using CymeVik.Business.Data.Dao.DataEntry;
using CymeVik.Business.Documents;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Errors;
using CymeVik.Data.Dao;
using CymeVik.Data.Facade;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.IntervalsNS
{
	public static class EncounterManager
	{
	    public static bool DoesSubjectHaveEncounterForInterval(int projectId, int subjectId, int intervalId)
		{
            return EncounterDAO.DoesSubjectHaveEncounterForInterval(projectId, subjectId, intervalId);
        }

		public static bool DoesSubjectHaveFirstScreeningEncounter(int projectId, int subjectId)
		{
            return EncounterDAO.DoesSubjectHaveFirstScreeningEncounter(projectId, subjectId);
        }

		public static bool DoesSubjectHaveSecondaryEncounter(int projectId, int subjectId)
		{
            return EncounterDAO.DoesSubjectHaveSecondaryEncounter(projectId, subjectId);
		}

		public static int? FindMatchingEncounterId(int intervalId, int subjectId, DateTime? encounterDate, int? encounterSequence)
		{
            return EncounterDAO.FindMatchingEncounterId(intervalId, subjectId, encounterDate, encounterSequence);
        }

	    public static List<EncounterDataSet.EncounterRow> SelectListData(int projectId, int subjectId, bool includeInactiveIntervals)
		{
            // ToList turns the DAO result into a list, so callers get a fixed snapshot.
            return EncounterDAO.SelectListData(projectId, subjectId, includeInactiveIntervals).ToList();
        }


		public static IList<DisplayVariableValue> GetDisplayVariableValues(int projectId, int subjectId)
		{
			return DataEntryVariableValueDAO.GetEncounterDisplayVariableValues(projectId, subjectId, null, null);
		}
		
		public static Encounter SelectData(int userId, int encounterId, bool isForDoubleDataEntry)
		{
            return new Encounter(EncounterDAO.SelectData(encounterId), isForDoubleDataEntry);
		}

		public static EnrollmentStatus GetEffectiveScreeningEnrollmentStatus(int projectId, int subjectId)
		{
		    return EncounterDAO.GetEffectiveScreeningEnrollmentStatus(projectId, subjectId, null);
		}

		public static void Delete(int customerId, int userId, Subject subject, int projectId, int encounterId, string changeReason, bool rollback)
		{
			ScreeningStatusRecalculationInformation srri = EncounterDAO.DeleteEncounter(userId, encounterId, changeReason, rollback);
			// A null result means the deletion needs no screening status recalculation, so nothing
			// further is done.
			if (srri != null) srri.RecalculateScreeningStatus(customerId, userId, projectId, subject);
		}

		public static void PersistEncounter(int userId, EncounterHolder encounterHolder, Enrollment enrollment, IList<DataEntryDocument> documentList, EnrollmentStatus newStatus, IList<int> variableGroupsToIgnore)
		{
			// The details depend on whether the enrollment already has a follow-up encounter, and
			// they drive both the status adjustment and the validation below.
			EncounterDetails encounterDetails = encounterHolder.GetEncounterDetails(enrollment.HasFollowUpEncounter);
			// From here on, newStatus is the adjusted value; it is what gets validated, written to
			// the encounter row and possibly set on the subject.
			newStatus = ScreeningEncounterUtils.AdjustEnrollmentStatus(encounterHolder.ProjectId, encounterDetails, newStatus);

			bool useRandomization = enrollment.Project.UseRandomization;
			List<CymeVikError> errors = new List<CymeVikError>();
			// The validation result and any errors come back separately: errors are collected in
			// the list and the bool decides whether the subject's status changes later.
			bool shouldUpdateScreeningStatus = ScreeningEncounterUtils.ShouldSetNewScreeningStatusOnSubject(useRandomization, encounterDetails, encounterHolder.IsForDoubleEntry, 
                enrollment.EnrollmentStatus, encounterHolder.GetOriginalEnrollmentStatus(), newStatus, errors);
			// Only the first collected error is carried in the exception, and it is thrown before
			// any encounter data is saved.
			if (errors.Any())
				throw new CymeVikException(string.Format("Status {0} is not a valid status for subject", newStatus), errors[0], null);

			// Encounter data is saved before the subject status, so if this call throws, the
			// enrollment is not updated.
			PersistEncounterData(userId, encounterHolder, documentList, newStatus, variableGroupsToIgnore);

			if (shouldUpdateScreeningStatus)
			{
				enrollment.SetScreeningStatus(newStatus);
				// The change is made on the in-memory enrollment first, then its first
				// project-subject row is written back.
				ProjectSubjectManager.UpdateData(enrollment.ProjectSubject.DataSet.ProjectSubject[0]);
			}
		}

		public static void UpdateData(int lastUpdateUserId, Encounter encounter)
		{
            EncounterFacade.UpdateEncounter(lastUpdateUserId, encounter.DataSet);
	    }


		private static void PersistEncounterData(int userId, EncounterHolder encounterHolder, IList<DataEntryDocument> documentList, EnrollmentStatus newStatus, IList<int> variableGroupsToIgnore)
		{
            // Only the first encounter row is used, so the holder's dataset must contain at least
            // one.
            EncounterDataSet.EncounterRow encounterRow = encounterHolder.EncounterDataSet.Encounter[0];
			// This is a bit of a hack to solve a common problem for Double Data Entry:
			// The Enrollment Status was saved on the Online Edit screen and it does not overwrite the original entry
			// and therefore gets lost because we do not know which existing value was changed.  Without this fix,
			// even if there were no changes on the Double Data entry screen, the UI would not update which could
			// lead the user to re-enter the data unaware that it was already done.
			if (encounterHolder.IsForDoubleEntry)
			{
				// In ADO.NET, only a modified row has an original version to read back; an added
				// row has none and would throw here.
				if (encounterRow.RowState == System.Data.DataRowState.Modified)
				{
					encounterRow.EnrollmentStatusId = (int)encounterRow["EnrollmentStatusId", System.Data.DataRowVersion.Original];
				}
			}
			else
			{
				// In normal entry, the adjusted status always overwrites the row's status before
				// saving.
				encounterRow.EnrollmentStatusId = (int) newStatus;
			}
			// The encounter row set above is saved together with the documents; the listed
			// variable groups are passed on to be skipped.
			EncounterDataEntryManager.UpdateData(userId, encounterHolder, variableGroupsToIgnore, documentList, null);

		}

	}
}
