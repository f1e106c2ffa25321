/*
 * The constructor converts two Guids once to their default hyphenated 36-character string form and
 * exposes them as public, writable string fields.
 */
using System;

namespace CymeVik.Business.VariableGroups
{
	public class VariablePickListElementGlobalIds
	{
		public string	CurrentVariablePickListElementGlobalId;
		public string	VariablePickListElementGlobalId;

		public VariablePickListElementGlobalIds(Guid currentVariablePickListElementGlobalId, Guid variablePickListElementGlobalId)
		{
			this.CurrentVariablePickListElementGlobalId = currentVariablePickListElementGlobalId.ToString();
			this.VariablePickListElementGlobalId = variablePickListElementGlobalId.ToString();
		}
	}
}
