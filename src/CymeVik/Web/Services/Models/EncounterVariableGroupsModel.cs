/*
 * Gathers the scripts for an encounter's variable groups. For each group row in the holder's data
 * entry data set that has an expression, it builds a ScriptModel from that expression, the row's
 * user-defined functions and the ids of the variables the expression depends on.
 */
using CymeVik.Business;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Variables;
using CymeVik.Core;
using CymeVik.Data.Xsd;
using CymeVik.Web.Services.Controllers.Stxapi.Models;
using CymeVik.Web.Services.Controllers.Stxapi.Models.DataEntry;
using System.Collections.Generic;
using System.Linq;
using VariableGroupRow = CymeVik.Data.Xsd.VariableDataEntryDataSet.VariableGroupRow;

namespace CymeVik.Web.Services.Models
{
	public class EncounterVariableGroupsModel
	{
		public List<ScriptModel> Scripts { get; set; }
		public List<VariableGroupRevisionModel> VariableGroups { get; set; }

		public EncounterVariableGroupsModel(EncounterHolder holder)
		{
			// Both lists start empty, so callers get empty lists rather than null when no group
			// has an expression.
			Scripts = new List<ScriptModel>();
			VariableGroups = new List<VariableGroupRevisionModel>();
			VariableDataEntryDataSet dataEntryDataSet = holder.DataEntryDataSet;
			foreach (VariableGroupRow variableGroupRow in dataEntryDataSet.VariableGroup)
			{
				if (!variableGroupRow.IsExpressionNull())
				{
					IDictionary<string, IVariable> dependentVariables = VariableDataEntryDataSetUtils.GetVariableGroupExpressionDependentVariables(variableGroupRow.VariableGroupId, dataEntryDataSet);
					Scripts.Add(new ScriptModel(null, variableGroupRow.Expression, variableGroupRow.UserDefinedFunctions, false, dependentVariables.Values.Select(v => v.VariableId).ToList()));
				}
			}
		}
	}
}
