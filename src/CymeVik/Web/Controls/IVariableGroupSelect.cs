/*
 * Contract for loading a variable group as a DataTable by category, nullable entity ID and
 * template flag.
 */
using System.Data;
using System.Data.SqlTypes;
using System.Web.Services;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Web.Controls {
	public interface IVariableGroupSelect {
		DataTable SelectVariableGroup(VariableGroupCategory category, SqlInt32 entityId, bool isTemplate);
	}
}
