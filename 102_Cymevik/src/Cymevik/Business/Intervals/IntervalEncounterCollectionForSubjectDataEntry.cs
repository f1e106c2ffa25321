/*
 * Narrows the base interval collection to the encounters where the subject can enter a variable
 * group. Current, prior and next intervals are reported only when HasSubjectEnteredVariableGroup
 * is true.
 */
using System.Collections;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.Intervals
{
	public class IntervalEncounterCollectionForSubjectDataEntry : IntervalEncounterCollection
	{
		public IntervalEncounterCollectionForSubjectDataEntry(EnrollmentStatus enrollmentStatus, ICollection intervalEncounters)
			:base(enrollmentStatus, intervalEncounters)
		{
		}

		public override IntervalEncounter CurrentInterval
		{
			get
			{
				IntervalEncounter encounter = base.CurrentInterval;
				if(encounter == null || !encounter.HasSubjectEnteredVariableGroup)
				{
					return null;
				}
                return encounter;
			}
		}

		public override IntervalEncounter NextIntervalDue
		{
			get
			{
				IntervalEncounter encounter = this.CurrentInterval;
				if(encounter == null)
				{
					// This is a virtual call to the override below, so the fallback is the last
					// element of the filtered prior list. That element is a prior interval the
					// subject can enter.
					IList list = this.GetPriorIntervals();
					if(list.Count == 0) return null;
					encounter = (IntervalEncounter) list[list.Count-1];
				}

				// Returns the first later, subject-enterable encounter in list order. For example,
				// suppose the reference encounter is at 86400 seconds and the list holds 0, 86400,
				// 172800 (not enterable) and 259200 (enterable). The result is the encounter at
				// 259200.
				foreach(IntervalEncounter nextEncounter in SortedIntervalEncounterList)
				{
					if(nextEncounter.SecondsFromBaseline > encounter.SecondsFromBaseline 
						&& nextEncounter.HasSubjectEnteredVariableGroup)
					{
						return nextEncounter;
					}
				}
				return null;
			}
		}

		public override IList GetPriorIntervals()
		{
			IList list = base.GetPriorIntervals();
			IList subjectIntervals = new ArrayList();

			foreach(IntervalEncounter intervalEncounter in list)
			{
				if(intervalEncounter.HasSubjectEnteredVariableGroup)
				{
					subjectIntervals.Add(intervalEncounter);
				}
			}
			return subjectIntervals;
		}
	}
}
