/*
 * Collects every function passed to Process, including ones with an unknown name. It sets flags
 * when the page contains a Body, DataEntryForm, EncounterVariableGroups or SubjectVariableGroups
 * function. Flags are only ever set to true, so an instance reflects every function it has seen.
 */
using System.Collections.Generic;

namespace CymeVik.Business.Portals
{
	public class PortalPageFunctionLister : PortalPageFunctionProcessor
	{
		public IList<PortalPageFunction> Functions = new List<PortalPageFunction>();

		public bool HasDataEntryFormFunction { get; private set; }

		public bool HasEncounterVariableGroupsFunction { get; private set; }

		public bool HasSubjectVariableGroupsFunction { get; private set; }

		public bool HasBodyTag { get; private set; }

		public override void Process(PortalPageFunction function)
		{
			if (function.Definition != null)
			{
				if (function.Definition.Name == PortalPageFunctionName.Body)
				{
					HasBodyTag = true;
				}
				else if (function.Definition.Name == PortalPageFunctionName.DataEntryForm)
				{
					HasDataEntryFormFunction = true;
				}
				else if (function.Definition.Name == PortalPageFunctionName.EncounterVariableGroups)
				{
					HasEncounterVariableGroupsFunction = true;
				}
				else if (function.Definition.Name == PortalPageFunctionName.SubjectVariableGroups)
				{
					HasSubjectVariableGroupsFunction = true;
				}
			}
			// Added whether or not Definition is null, so Functions also holds calls with
			// unrecognized names.
			Functions.Add(function);
		}
	}
}
