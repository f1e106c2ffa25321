/*
 * Declares reads of variable values: an audit log data set and the revisions for one variable, and
 * DataEntryDataSetAdapter builds for a subject, a new encounter of an interval or an existing
 * encounter. Only the existing-encounter build takes a nullable user id.
 */
using System.Collections.Generic;
using CymeVik.Business.VariableGroups;
using CymeVik.Business.Variables.ValueProcessor;
using CymeVik.Data.Core;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.Services
{
	public interface IVariableValueProcessingService
	{
		/// <summary>
		/// projectId and encounterId are nullable here, while GetRevisions requires a projectId.
		/// </summary>
		AuditLogDataSet GetAuditInfo(int subjectId, int? projectId, int? encounterId, int variableId, bool isForDoubleDataEntry);

		IList<VariableValueRevision> GetRevisions(int projectId, int subjectId, int? encounterId, int variableId);

		DataEntryDataSetAdapter GetForSubject(int customerId, int projectId, int subjectId, bool includeProjectSubjectVariables, bool isForDoubleEntry);

		DataEntryDataSetAdapter GetForNewEncounter(int customerId, int projectId, int subjectId, int intervalId, bool isForDoubleDataEntry);

		DataEntryDataSetAdapter GetForExistingEncounter(int? userId, int customerId, int encounterId, bool isForDoubleDataEntry);
	}
}
