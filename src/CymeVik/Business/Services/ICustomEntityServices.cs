using System;
using System.Collections.Generic;
using CymeVik.Business.Encounters;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Core.Errors;
using CymeVik.Data.Core;

namespace CymeVik.Business.Services
{
    /// <summary>
    /// Provides methods to view singly and in sets.
    ///
    /// Also allows a set of custom entities to be saved in the context of
    /// a single encounter.  This is because there is "roll up" behavior when a Signature or Inclusion field is
    /// changed in a set.   The calling code is responsible for
    /// populating a list of <see cref="DataEntryEncounter"/> with the <see cref="DataEntryEncounter.IsDataToBeSaved"/>
    /// flag turned on for those encounters (custom entities) to be saved.  The implementing class must handle
    /// the roll up behavior and actually invoke the save encounter code multiple times with the encounters that must be
    /// saved plus any that are added by the implementing class to ensure the data is in proper
    /// condition.
    ///
    /// You may notice that each method also passes a project id and subject id.   There is redundancy with the
    /// values embedded within the encounters themselves.   This was done to guard against implementations
    /// inadvertently passing values from encounters that in fact do not match the rest of the passed
    /// parameters in the method.   It is a protection on integrity to guarantee our business rules are not
    /// violated.
    /// </summary>
    public interface ICustomEntityServices
    {
        /// <summary>
        ///     Returns the specic custom entity and one specific revision.   If the customEntityRevisionId
        ///     is null then the current active revision is retreived.   It will throw an exception if
        ///     the revision does not exist though.
        /// </summary>
        /// <param name="viewerUserId"></param>
        /// <param name="customerId"></param>
        /// <param name="projectId"></param>
        /// <param name="subjectId"></param>
        /// <param name="customEntityId"></param>
        /// <param name="customEntityRevisionId"></param>
        /// <param name="callerIsSubject"></param>
        /// <returns></returns>
        DataEntryEncounter GetCustomEntityAndOneRevision
            (
             int? viewerUserId,
             int customerId,
             int projectId,
             int subjectId,
             int customEntityId,
             int? customEntityRevisionId,
             bool callerIsSubject
            );

        /// <summary>
        ///     Returns list of latest revision for each custom entity found for the subject.
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="customerId"></param>
        /// <param name="projectId"></param>
        /// <param name="subjectId"></param>
        /// <returns></returns>
        IList<DataEntryEncounter> GetCustomEntityForEachRevision
            (
             int userId,
             int customerId,
             int projectId,
             int subjectId
            );

        /// <summary>
        ///     Returns the encounter details for one custom entity.
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="customerId"></param>
        /// <param name="projectId"></param>
        /// <param name="subjectId"></param>
        /// <returns></returns>
        IList<DataEntryEncounter> GetCustomEntityForEachRevision
            (
             int userId,
             int customerId,
             int projectId,
             int subjectId,
             int customEntityId
            );

        /// <summary>
        /// This runs on demand by default for this is a complex query.
        /// </summary>
        /// <param name="projectId"></param>
        /// <param name="subjectId"></param>
        /// <param name="intersectedEncounterId"></param>
        /// <returns></returns>
        IList<CustomEntitySetConcurrencyData> GetCustomEntitySetConcurrencyData
            (
             int projectId,
             int subjectId,
             int intersectedEncounterId,

             SqlContext context
            );

        /// <summary>
        /// Unlike its neighbours, this takes no SqlContext.
        /// </summary>
        IList<CustomEntitySet> GetCustomEntitySetList(int projectId, int subjectId, int intersectedEncounterId);

        /// <summary>
        /// Lists the entity details on one encounter that are still open for reconciliation.
        /// </summary>
        IList<CustomEntityDetails> GetCustomEntityDetailsOpenForReconciliationOnEncounter
            (
             int projectId,
             int subjectId,
             int intersectedEncounterId,

             SqlContext context
            );

        /// <summary>
        /// Uses the same project, subject and encounter keys as the reconciliation details query.
        /// </summary>
        IList<CustomEntityReconciliation> GetReconciliations
            (
             int projectId,
             int subjectId,
             int intersectedEncounterId,

             SqlContext context = null
            );

        /// <summary>
        /// Locks or unlocks a whole custom entity, across all its revisions.
        /// </summary>
        void LockEntity(int customEntityId, bool locked, int lastUpdateUserId);

        /// <summary>
        /// updates open status
        /// </summary>
        /// <param name="customEntityId"></param>
        /// <param name="effectiveDate"></param>
        /// <param name="closed"></param>
        /// <param name="lastUpdateUserId"></param>
        void Close(int customEntityId, DateTime? effectiveDate, bool closed, int lastUpdateUserId);

        /// <summary>
        /// Locks every entity in the set as one call.
        /// </summary>
        void LockEntitySet(int lastUpdateUserId, CustomEntitySet entitySet);

        /// <summary>
        /// Locks a single revision; the project and subject ids guard against passing a revision
        /// from another subject.
        /// </summary>
        void LockRevision
            (
             int projectId,
             int subjectId,
             int customEntityId,
             int customEntityRevisionId,
             bool locked,
             int lastUpdateUserId
            );

        /// <summary>
        /// Records a reconciliation inside the caller's SqlContext.
        /// </summary>
        void Reconcile(int lastUpdateUserId, CustomEntityReconciliation reconciliation, SqlContext context = null);

        void DeleteReconciliation
            (
             int lastUpdateUserId,
             int customEntityReconciliationId
            );

        /// <summary>
        /// changeReason is recorded with the deletion and may be required when the project uses
        /// change reasons.
        /// </summary>
        void DeleteRevision
            (
             int lastUpdateUserId,
             int customerId,
             int projectId,
             int customEntityId,
             int customEntityRevisionId,
             string changeReason
            );

        /// <summary>
        /// Returns errors instead of throwing; allowIncomplete lets partial data through, and a
        /// null variables list means definitions are loaded by the implementation.
        /// </summary>
        IList<CymeVikError> Save
            (
             int lastUpdateUserId,
             bool updateBySubject,
             int customerId,
             DataEntryEncounter encounter,
             bool allowIncomplete,
             int? sourceCustomEntityRevisionId,
             string changeReason,
             IList<DataEntryVariableDefinition> variables = null
            );
    }
}
