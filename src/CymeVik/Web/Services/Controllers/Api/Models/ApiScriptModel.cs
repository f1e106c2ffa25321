/*
 * Carries an executable expression, its user-defined function script, the missing-value flag and
 * the ids of the variables it reads. It is either copied from a DataEntryScript or supplied field
 * by field.
 */
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Expressions;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Core;
using CymeVik.Web.UI.VariablePanel;
using Newtonsoft.Json;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Web.Services.Controllers.Api.Models
{
	public class ApiScriptModel
	{
		public int? AssignToVariableId { get; set; }

		public bool IncludeMissingValues { get; set; }

		public string Expression { get; set; }

		public string Script { get; set; }

		public IEnumerable<int> DependentVariableIds { get; set; }

		public ApiScriptModel()
		{
		}

		/// <summary>
		/// Runs the DataEntryScript constructor first, then records the target variable. The
		/// single-argument form leaves AssignToVariableId null.
		/// </summary>
		public ApiScriptModel(int variableId, DataEntryScript expression)
			: this(expression)
		{
			AssignToVariableId = variableId;
		}

		public ApiScriptModel(DataEntryScript expression)
		{
			Expression = expression.ExecutableExpression;
			Script = expression.ExecutableUserDefinedFunctions;
			IncludeMissingValues = expression.IncludeMissingValues;
			// ToList copies the alias ids now, so later changes to the script's aliases do not
			// appear here.
			DependentVariableIds = expression.Aliases.Select(v => v.AliasVariableId).ToList();
		}

		/// <summary>
		/// Here the variable ids are stored as given, without a copy, and may be null.
		/// </summary>
		public ApiScriptModel(int? variableId, string expression, string udf, bool includeMissingValues, IEnumerable<int> variableIds)
		{
			AssignToVariableId = variableId;
			Expression = expression;
			Script = udf;
			IncludeMissingValues = includeMissingValues;
			DependentVariableIds = variableIds;
		}
	}
}
