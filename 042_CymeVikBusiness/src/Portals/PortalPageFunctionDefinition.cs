/*
 * Holds the fixed catalog of portal page functions. The static constructor creates one definition
 * per PortalPageFunctionName value, then appends parameter definitions to the functions that take
 * arguments. The order in which parameters are added is their positional order in page text,
 * because PortalPageFunction.Create assigns comma-separated values by index. Definitions and their
 * parameter lists are shared static state, reused by every PortalPageFunction that looks them up
 * through Get.
 */
using System;
using System.Collections.Generic;

namespace CymeVik.Business.Portals
{
	public class PortalPageFunctionDefinition
	{
		public static IDictionary<PortalPageFunctionName, PortalPageFunctionDefinition> ValidFunctions { get; private set; }

		static PortalPageFunctionDefinition()
		{
			ValidFunctions = new Dictionary<PortalPageFunctionName, PortalPageFunctionDefinition>();

			foreach (PortalPageFunctionName name in Enum.GetValues(typeof(PortalPageFunctionName)))
			{
				// Every enum value gets a definition, so the indexer lookups below cannot miss.
				// Functions not configured below keep an empty parameter list.
				AddValidFunction(new PortalPageFunctionDefinition(name));
			}
			// These shortcuts point at the same instances held in ValidFunctions, so the
			// parameters added afterwards are visible through them too.
			BeginForm = ValidFunctions[PortalPageFunctionName.BeginForm];
			Include = ValidFunctions[PortalPageFunctionName.Include];
			Url = ValidFunctions[PortalPageFunctionName.Url];

			// For BeginForm, the first value maps to PortalAction and the next three to
			// PageParam1, PageParam2 and PageParam3, in that order.
			BeginForm.Parameters.Add(PortalPageFunctionParameterDefinition.Create<PortalAction>(PortalPageFunctionParameterName.PortalAction, false, true, null));
			BeginForm.Parameters.Add(PortalPageFunctionParameterDefinition.Create<string>(PortalPageFunctionParameterName.PageParam1, true, false, null));
			BeginForm.Parameters.Add(PortalPageFunctionParameterDefinition.Create<string>(PortalPageFunctionParameterName.PageParam2, true, false, null));
			BeginForm.Parameters.Add(PortalPageFunctionParameterDefinition.Create<string>(PortalPageFunctionParameterName.PageParam3, true, false, null));

			ValidFunctions[PortalPageFunctionName.EncounterReports].Parameters.Add(PortalPageFunctionParameterDefinition.Create<string>(PortalPageFunctionParameterName.TargetPageName, true, true, null));

			var schedulerForNonFixedEncounterFunction = ValidFunctions[PortalPageFunctionName.EncounterActions];
			schedulerForNonFixedEncounterFunction.Parameters.Add(PortalPageFunctionParameterDefinition.Create<string>(PortalPageFunctionParameterName.TargetPageName, true, false, null));

			var schedulerFunction = ValidFunctions[PortalPageFunctionName.EncounterSchedule];
			schedulerFunction.Parameters.Add(PortalPageFunctionParameterDefinition.Create<string>(PortalPageFunctionParameterName.TargetPageName, true, false, null));
			// OnlyShowDueEncounters gets false as its default, while the other parameters here
			// pass null.
			schedulerFunction.Parameters.Add(PortalPageFunctionParameterDefinition.Create<bool>(PortalPageFunctionParameterName.OnlyShowDueEncounters, false, false, false));
			schedulerFunction.Parameters.Add(PortalPageFunctionParameterDefinition.Create<int?>(PortalPageFunctionParameterName.MaxMostRecent, false, false, null));

			var nonFixedEncountersFunction = ValidFunctions[PortalPageFunctionName.NonFixedEncounters];
			nonFixedEncountersFunction.Parameters.Add(PortalPageFunctionParameterDefinition.Create<string>(PortalPageFunctionParameterName.TargetPageName, true, false, null));
			nonFixedEncountersFunction.Parameters.Add(PortalPageFunctionParameterDefinition.Create<int>(PortalPageFunctionParameterName.MaxMostRecent, false, false, null));

			ValidFunctions[PortalPageFunctionName.Include].Parameters.Add(PortalPageFunctionParameterDefinition.Create<string>(PortalPageFunctionParameterName.PageCode, true, true, null));

			ValidFunctions[PortalPageFunctionName.ProjectReports].Parameters.Add(PortalPageFunctionParameterDefinition.Create<string>(PortalPageFunctionParameterName.TargetPageName, true, true, null));

			// RedirectAfterSave takes the condition first and the target page code second.
			ValidFunctions[PortalPageFunctionName.RedirectAfterSave].Parameters.Add(PortalPageFunctionParameterDefinition.Create<PortalRedirectCondition>(PortalPageFunctionParameterName.BehaviorType, false, true, null));
			ValidFunctions[PortalPageFunctionName.RedirectAfterSave].Parameters.Add(PortalPageFunctionParameterDefinition.Create<string>(PortalPageFunctionParameterName.PageCode, true, true, null));

			ValidFunctions[PortalPageFunctionName.Url].Parameters.Add(PortalPageFunctionParameterDefinition.Create<string>(PortalPageFunctionParameterName.PageCode, true, true, null));

			ValidFunctions[PortalPageFunctionName.EncounterUpdate].Parameters.Add(PortalPageFunctionParameterDefinition.Create<string>(PortalPageFunctionParameterName.TargetPageName, true, true, null));

			ValidFunctions[PortalPageFunctionName.EncounterVariableGroups].Parameters.Add(PortalPageFunctionParameterDefinition.Create<string>(PortalPageFunctionParameterName.TargetPageName, true, true, null));

			ValidFunctions[PortalPageFunctionName.SubjectVariableGroups].Parameters.Add(PortalPageFunctionParameterDefinition.Create<string>(PortalPageFunctionParameterName.TargetPageName, true, true, null));
		}

		public static PortalPageFunctionDefinition BeginForm;
		public static PortalPageFunctionDefinition Include;
		public static PortalPageFunctionDefinition Url;

		/// <summary>
		/// Returns null instead of throwing when there is no entry. This can only happen for a
		/// value outside the declared members, such as one parsed from a numeric string like '99'.
		/// </summary>
		public static PortalPageFunctionDefinition Get(PortalPageFunctionName functionName)
		{
			if (!ValidFunctions.ContainsKey(functionName))
			{
				return null;
			}
			return ValidFunctions[functionName];
		}

		public PortalPageFunctionName Name { get; private set; }

		/// <summary>
		/// A public mutable list reached through the static catalog, so adding to it changes the
		/// definition for every function of that name.
		/// </summary>
		public IList<PortalPageFunctionParameterDefinition> Parameters { get; private set; }

		public PortalPageFunctionDefinition(PortalPageFunctionName name)
		{
			Name = name;
			Parameters = new List<PortalPageFunctionParameterDefinition>();
		}

		private static void AddValidFunction(PortalPageFunctionDefinition function)
		{
			ValidFunctions.Add(function.Name, function);
		}
	}
}
