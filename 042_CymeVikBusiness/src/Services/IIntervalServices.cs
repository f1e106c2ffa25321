/*
 * Declares interval maintenance for a project: list, load, create through GetNew, update and
 * delete intervals. It also looks up the anonymous data-entry interval id, which may be null, and
 * the variable group ids entered by subjects.
 */
using System.Collections.Generic;
using CymeVik.Business.Intervals;
using CymeVik.Data.Core;

namespace CymeVik.Business.Services
{
	public interface IIntervalServices
	{
		void Delete(int intervalId);

		Interval Get(int customerId, int intervalId);

		List<Interval> GetList(int projectId, bool includeVariableGroups);

		Interval GetSummary(int intervalId);

		int? GetAnonymousDataEntryIntervalId(int projectId);

		IntervalsNS.Interval GetNew(int lastUpdateUserId, int customerId, int projectId);

		List<int> GetSubjectEnteredVariableGroupIds(int intervalId);

		void RecreateIntervalAndScreeningExpressionIfNeeded(int customerId, int intervalId, SqlContext context);

		void Update(int lastUpdateUserId, int customerId, IntervalsNS.Interval interval, bool setAllCompletionStatusesToUnknown);
	}
}
