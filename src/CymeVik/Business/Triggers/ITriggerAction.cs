/*
 * Trigger action contract: run for a subject's variable, then save within a transaction.
 */
using CymeVik.Data.Core;

namespace CymeVik.Business.Triggers
{
    public interface ITriggerAction
	{
        void Execute(int projectId, int subjectId, int? encounterId, int variableId);
		void Persist(Transaction transaction);
	}
}
