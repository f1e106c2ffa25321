using System.Collections.Generic;
using CymeVik.Data.Xsd;
using CymeVik.Business.VariableGroups;
using CymeVik.Business.Variables.ValueProcessor;

namespace CymeVik.Business.Services
{
    /// <summary>
    /// Exposes the <see cref="Variables.ValueProcessor"/> methods allowing data submitted
    /// via mobile clients to be saved correctly.
    /// </summary>
    public interface IVariableValueProcessingService
    {
        /// <summary>
        /// Gets the audit info.
        /// </summary>
        AuditLogDataSet GetAuditInfo(int subjectId, int? projectId, int? encounterId, int variableId, bool isForDoubleDataEntry);

        /// <summary>
        /// Gets the revisions.
        /// </summary>
        IList<VariableValueRevision> GetRevisions(int projectId, int subjectId, int? encounterId, int variableId);

        /// <summary>
        /// Gets the source data by which the associated Variable Group Panel Item displays its controls.
        /// </summary>
        DataEntryDataSetAdapter GetForSubject(int customerId, int projectId, int subjectId, bool includeProjectSubjectVariables, bool isForDoubleEntry);

        /// <summary>
        /// Gets the source data by which the associated Variable Group Panel Item displays its controls.
        /// </summary>
        DataEntryDataSetAdapter GetForNewEncounter(int customerId, int projectId, int subjectId, int intervalId, bool isForDoubleDataEntry);

        /// <summary>
        /// Gets the source data by which the associated Variable Group Panel Item displays its controls.
        /// </summary>
        DataEntryDataSetAdapter GetForExistingEncounter(int? userId, int customerId, int encounterId, bool isForDoubleDataEntry);
    }
}
