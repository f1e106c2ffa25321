/*
 * Decides whether a trigger fires for one variable. Run combines its compare methods' results with
 * AND or OR, and only a true result calls TriggerAction.Execute with the given ids plus this
 * trigger's VariableId.
 */
using System.Collections.Generic;
using CymeVik.Business.Core;
using CymeVik.Business.Triggers.CompareMethods;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Triggers
{
    public class Trigger
	{
		public bool AreCompareMethodsAnded { get; set; }
        public VariableGroupCategory Category { get; set; }
        public List<CompareMethod> CompareMethods { get; set; }
        public ITriggerAction TriggerAction { get; set; }
        public int VariableId { get; set; }

        public Trigger(bool areCompareMethodsAnded, VariableGroupCategory category, List<CompareMethod> compareMethods, ITriggerAction triggerAction, int variableId)
		{
			AreCompareMethodsAnded = areCompareMethodsAnded;
			Category = category;
			CompareMethods = compareMethods;
			TriggerAction = triggerAction;
			VariableId = variableId;
		}

		public void Run(int projectId, int subjectId, int? encounterId, CompareMethod.VariableValueProvider valueProvider)
		{
			if (ResultOfCompareMethodExecution(valueProvider))
                TriggerAction.Execute(projectId, subjectId, encounterId, VariableId);
		}

        /// <summary>
        /// Subject and ProjectSubject categories read subject-level data; every other category
        /// reads the current encounter.
        /// </summary>
        private EncounterSelectionMethod ThisSelectionMethod
        {
            get
            {
                if (Category == VariableGroupCategory.Subject)
                    return EncounterSelectionMethod.SubjectData;

                if (Category == VariableGroupCategory.ProjectSubject)
                    return EncounterSelectionMethod.ProjectSubjectData;

                return EncounterSelectionMethod.Current;
            }
        }

		private bool ResultOfCompareMethodExecution(CompareMethod.VariableValueProvider valueProvider)
		{
			//If one comparison method and it returns false or if it is an and comparison and one is returned false then return false.
			foreach(CompareMethod cm in CompareMethods)
			{
                // The source value is fetched again on each pass, with the same arguments.
                VariableValue sourceVariableValue = valueProvider(ThisSelectionMethod, VariableId);
				bool methodResult = cm.Evaluate(sourceVariableValue, valueProvider);
				// Evaluation stops at the first deciding result. Under AND, results true, false,
				// true return false at the second method, so the third never runs.
				if(AreCompareMethodsAnded)
				{
					if(methodResult == false)
						return false;
				}
				else //AreCompareMethodsAnded is false so or is being used
				{
					if(methodResult == true)
						return true;
				}
			}
			// Reached only when no method decided, so an empty list gives true under AND and false
			// under OR.
			return AreCompareMethodsAnded;
		}
	}
}
