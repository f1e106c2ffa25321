/*
 * Returns a VariablePickListElementGlobalIds result for a customer id, a variable Guid and a
 * numeric value. GetGlobalId opens a select context from VariableGroupDAO, passes the three values
 * to CompiledQueryExecutor as separate parameters, and disposes the context afterwards.
 */
using CymeVik.Business.Data.Core;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.VariableGroups;
using System;
using System.Data.Linq;
using System.Data.SqlClient;
using System.Linq.Expressions;

namespace CymeVik.Business.Data.Dao.VariableGroups
{
	public static class VariablePickListElementDAO
	{
		#region CompiledQueries

		private static class LinqQuery
		{
			internal static readonly Expression<Func<VariableGroupDataContext, int, Guid, double, VariablePickListElementGlobalIds>> GetGlobalIdQuery;
		}
		#endregion

		/// <summary>
		/// Gets the global id of the specified variable.
		/// </summary>
		public static VariablePickListElementGlobalIds GetGlobalId(int customerId, Guid variableGlobalId, double value)
		{
			using (VariableGroupDataContext db = VariableGroupDAO.GetVariableGroupDataContextForSelect())
			{
				return CompiledQueryExecutor.Execute(db, LinqQuery.GetGlobalIdQuery, customerId, variableGlobalId, value);
			}
		}
	} // end of class VariablePickListElementDAO
}
