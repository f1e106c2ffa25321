/*
 * Represents one encounter: its date, baseline flag, interval type and variables keyed by numeric
 * id. The variable lookups return a null-object ReportVariable for a missing id instead of null.
 * The shared Encounter.Null placeholder makes those misses render as empty text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.ProjectsNS.ReportTemplates
	{
	public sealed class Encounter
		{
		/// <summary>
		/// The placeholder has MinValue as its date, NotSet as its interval type and an empty
		/// dictionary, so every lookup on it misses. Because IsNull is true, each miss carries
		/// empty text instead of an unknown-id message.
		/// </summary>
		public static Encounter Null = new Encounter(DateTime.MinValue, false, IntervalType.NotSet,
			new Dictionary<int, ReportVariable>()) {IsNull = true};

		public DateTime EncounterDateObject { get; }

		public string EncounterDate
			{
			// Formatted with the current culture's short date pattern.
			get { return EncounterDateObject.ToShortDateString(); }
			}

		public bool IsBaseline { get; }

		public IntervalType IntervalType { get; }

		public bool IsFixed
			{
			get { return IntervalType == IntervalType.Fixed; }
			}

		public bool IsNull { get; private set; }

		/// <summary>
		/// Returns a dictionary of key --> variable pairs.
		/// Key == numeric field
		/// </summary>
		public IDictionary<int, ReportVariable> Variables { get; }

		public Encounter(DateTime encounterDate, bool isBaseline, IntervalType intervalType,
			IDictionary<int, ReportVariable> variables)
			{
			EncounterDateObject = encounterDate;
			IsBaseline = isBaseline;
			IntervalType = intervalType;
			Variables = variables;
			}

		/// <summary>
		/// "12" is parsed and looked up through the int overload. "abc" gives a null variable whose
		/// text is "Unknown VariableId: abc", or empty text on the Null encounter.
		/// </summary>
		public ReportVariable GetVariable(string variableId)
			{
			int numericId;
			if (Int32.TryParse(variableId, out numericId))
				{
				return GetVariable(numericId);
				}
			var toStringForNullObject = IsNull ? "" : "Unknown VariableId: " + variableId;
			return ReportVariable.CreateNullReportVariable(toStringForNullObject, toStringForNullObject);
			}

		public ReportVariable GetVariable(int variableId)
			{
			ReportVariable variable;
			if (Variables.TryGetValue(variableId, out variable))
				{
				return variable;
				}

			var toStringForNullObject = IsNull ? "" : "Unknown VariableId: " + variableId;
			return ReportVariable.CreateNullReportVariable(toStringForNullObject, toStringForNullObject);
			}

		/// <summary>
		/// Unlike GetVariable, a miss here always gets the fixed "Null Variable" and "Null" text,
		/// whatever IsNull is.
		/// </summary>
		public ReportVariable GetVariableForValidation(int variableId)
			{
			ReportVariable variable;
			if (Variables.TryGetValue(variableId, out variable))
				{
				return variable;
				}

			return ReportVariable.CreateNullReportVariable("Null Variable", "Null");
			}

		public ReportVariable GetVariableForValidation(string variableId)
			{
			int numericId;
			if (Int32.TryParse(variableId, out numericId))
				{
				return GetVariableForValidation(numericId);
				}
			return ReportVariable.CreateNullReportVariable("Null Variable", "Null");
			}

		public string GetVariableValue(int variableId)
			{
			ReportVariable variable;
			if (Variables.TryGetValue(variableId, out variable))
				{
				// Returns the variable's display text, or "" when the id is not found.
				return variable.displayValue.toString();
				}
			return "";
			}
		}
	}
