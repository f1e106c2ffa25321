/*
 * Declares the encounter contract for a subject in a project. It covers deleting, creating,
 * loading and saving encounters, and adding encounters for anonymous subjects or for subjects not
 * yet in the project. It also reads and signs variable group statuses. Several members take a
 * SqlContext so callers can run them inside an existing data context, and Save reports its outcome
 * as a list of CymeVikError.
 */
using CymeVik.Business.Documents;
using CymeVik.Business.Encounters;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Portals;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Core.Value;
using CymeVik.Data.Core;
using System.Collections.Generic;

namespace CymeVik.Business.Services
{
  public interface IEncounterServices
  {
    void Delete(int userId, int customerId, int projectId, int encounterId, string changeReason, bool auditTransaction, SqlContext context);

    /// <summary>
    /// Returns a Subject, whereas AddEncounterForSubjectNotInProject takes an existing Subject and
    /// returns nothing; both take variable group ids to ignore, a new enrollment status and a
    /// document list.
    /// </summary>
    Subject AddEncounterForAnonymousSubject(ProjectValue project, int siteId, Portal portal, EncounterHolder holder, IList<int> variableGroupsToIgnore, EnrollmentStatus newStatus, IList<DataEntryDocument> documentList);

    void AddEncounterForSubjectNotInProject(ProjectValue project, int siteId, Portal portal, Subject subject, EncounterHolder holder, IList<int> variableGroupsToIgnore, EnrollmentStatus newStatus, IList<DataEntryDocument> documentList);

    Encounter CreateEncounter(int updateUserId, int customerId, int projectId, int subjectId, int intervalId);

    /// <summary>
    /// viewerUserId and customEntityRevisionId are nullable, and callerIsSubject flags whether the
    /// caller is the subject.
    /// </summary>
    DataEntryEncounter GetEncounter(int? viewerUserId, int customerId, int projectId, int subjectId, int encounterId, int? customEntityRevisionId, bool callerIsSubject);

    IList<DisplayVariableValue> GetEncounterDisplayVariableValues(int projectId, int subjectId, int? intersectedEncounterId, SqlContext context);

    DataEntryEncounter GetWithNoChildren(int projectId, int subjectId, int encounterId, SqlContext context);

    /// <summary>
    /// Differs from GetIntervalEncounterCollectionLimited only by its flag: subjectDataEnteredOnly
    /// here, includeUnenteredNonFixed there.
    /// </summary>
    IntervalEncounterCollection GetIntervalEncounterCollection(int customerId, int projectId, int subjectId, bool subjectDataEnteredOnly);

    IList<DataEntryVariableGroupStatus> GetVariableGroupStatuses(int projectId, int? intervalId, int subjectId, int encounterId, SqlContext context);

    IntervalEncounterCollection GetIntervalEncounterCollectionLimited(int customerId, int projectId, int subjectId, bool includeUnenteredNonFixed);

    /// <summary>
    /// The last three parameters default to null, so callers may omit them.
    /// </summary>
    IList<CymeVikError> Save(int lastUpdateUserId, bool updateBySubject, int customerId, DataEntryEncounter encounter, bool allowIncomplete, int? variableGroupIdToValidate, string changeReason, bool isForDoubleDataEntry, int? sourceCustomEntityRevisionId = null, IList<DataEntryVariableDefinition> variables = null, SqlContext context = null);

    void SignOrUnSignVariableGroupStatuses(int lastUpdateUserId, int projectId, int subjectId, int encounterId, string changeReason, IEnumerable<DataEntryVariableGroupStatus> entities, SqlContext context);
  }
}
