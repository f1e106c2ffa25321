/*
 * Declares encounter operations for a subject: create, load, delete and save encounters, and list
 * them per interval. Two portal paths add an encounter for a subject that is anonymous or not in
 * the project. Both take the same EncounterHolder, the variable groups to ignore, a new
 * EnrollmentStatus, uploaded document info and the ProjectValue, but only the anonymous path
 * returns a Subject.
 */
using System.Collections.Generic;
using CymeVik.Business.Intervals;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Portals;
using CymeVik.Business.SubjectsNS;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Core.Value;
using CymeVik.Data.Core;
using CymeVik.Data.Value;

namespace CymeVik.Business.Services
{
	public interface IEncounterServices
	{
		void Delete(int userId, int customerId, int projectId, int encounterId, string changeReason, bool auditTransaction);

		Subject AddEncounterForAnonymousSubject(Portal portal, EncounterHolder holder, IList<int> variableGroupsToIgnore, EnrollmentStatus newStatus, IList<BinaryDocumentInfo> documentInfoList, ProjectValue project);

		void AddEncounterForSubjectNotInProject(Portal portal, Subject subject, EncounterHolder holder, IList<int> variableGroupsToIgnore, EnrollmentStatus newStatus, IList<BinaryDocumentInfo> documentInfoList, ProjectValue project);

		Encounter CreateEncounter(int updateUserId, int customerId, int projectId, int subjectId, int intervalId);

		DataEntryEncounter GetEncounter(int customerId, int projectId, int subjectId, int encounterId, bool isForDoubleDataEntry);

		IntervalEncounterCollection GetIntervalEncounterCollection(int customerId, int projectId, int subjectId);

		/// <summary>
		/// This differs from GetIntervalEncounterCollection in its signature only by the
		/// includeUnenteredNonFixed flag.
		/// </summary>
		IntervalEncounterCollection GetIntervalEncounterCollectionLimited(int customerId, int projectId, int subjectId, bool includeUnenteredNonFixed);

		/// <summary>
		/// Save takes both a posted and a queried DataEntryEncounter, so the caller supplies the
		/// stored state alongside the submitted one. The doubleDataEntry and
		/// variableGroupStatusOnly flags are passed independently.
		/// </summary>
		void Save(int lastUpdateUserId, int customerId, DataEntryEncounter postedEncounter, DataEntryEncounter queriedEncounter, bool doubleDataEntry, bool variableGroupStatusOnly, string changeReason);
	}
}
