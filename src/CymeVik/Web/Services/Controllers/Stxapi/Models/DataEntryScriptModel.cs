/*
 * Pairs one executable script's values with the project and, when given, the interval it runs in,
 * so a client gets the script and its context in one object. The three-argument constructor copies
 * seven values from the script and takes the two ids from its caller.
 */
using System.Collections.Generic;
using CymeVik.Business.DataEntry;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models
{
	/// <summary>
	/// A script the data-entry client runs (a calculation, dependency or expression) with the
	/// variables it reads.
	/// </summary>
	public class DataEntryScriptModel
	{
		public int ProjectId { get; set; }

		public int? IntervalId { get; set; }

		public int Id { get; set; }

		public ScriptType Type { get; set; }

		public VariableGroupCategory Category { get; set; }

		public string Expression { get; set; }

		public string UserDefinedFunctions { get; set; }

		public bool IncludeMissingValues { get; set; }

		public IList<int> DependentVariableIds { get; set; }

		public DataEntryScriptModel()
		{
		}

		public DataEntryScriptModel(int projectId, int? intervalId, ExecutableScript script)
		{
			ProjectId = projectId;
			IntervalId = intervalId;
			Id = script.Id;
			Type = script.Type;
			Category = script.Category;
			Expression = script.Expression;
			UserDefinedFunctions = script.UserDefinedFunctions;
			IncludeMissingValues = script.IncludeMissingValues;
			// The list reference is assigned, not copied, so the model and the script share one
			// list, and a null list on the script stays null here.
			DependentVariableIds = script.DependentVariableIds;
		}
	}
}
