/*
 * Declares the data-entry contract: load one encounter, a project subject or an interval's
 * variable definitions, and save an edited encounter. Each call is scoped by customer and project
 * ids, and most of them carry a double-data-entry flag.
 */
namespace CymeVik.Business.Services
{
	public interface IDataEntryServices
	{
		Intervals.DataEntryEncounter GetEncounter(int customerId, int projectId, int subjectId, int encounterId, bool isForDoubleDataEntry);

		Subjects.ProjectSubject GetProjectSubject(int customerId, int projectId, int subjectId, bool includeChildData, Data.Core.SqlContext context);

		System.Collections.Generic.List<VariableGroups.DataEntryVariableDefinition> GetVariableDefinitions(int customerId, int projectId, int intervalId, bool isForDoubleDataEntry);

		void Save(int lastUpdateUserId, int customerId, Intervals.DataEntryEncounter encounter, bool isForDoubleDataEntry, string changeReason);
	}
}
