/*
 * Reports a variable group's state: its id, revision, display order, signature flag, completion
 * status and the ids of its incomplete variables. The constructor copies all of these from a
 * variable group summary.
 */
using System.Collections.Generic;
using CymeVik.Common.Core.Enums;
using CymeVik.Business.Variables;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models {
	public class VariableGroupStatusWithIncompleteVariablesModel {
		public int Id { get; set; }
		public int Revision { get; set; }
		public int DisplayOrder { get; set; }
		public bool Signed { get; set; }
		public DataCompletionStatus Status { get; set; }
		public List<int> IncompleteVariables { get; set; }

		public VariableGroupStatusWithIncompleteVariablesModel() {
		}

		public VariableGroupStatusWithIncompleteVariablesModel(IVariableGroupSummary variableGroup) {
			Id = variableGroup.VariableGroupId;
			Revision = variableGroup.Revision;
			DisplayOrder = variableGroup.DisplayOrder;
			Signed = variableGroup.IsSigned;
			Status = variableGroup.DataCompletionStatus;
			IncompleteVariables = variableGroup.IncompleteVariables;
		}
	}
}
