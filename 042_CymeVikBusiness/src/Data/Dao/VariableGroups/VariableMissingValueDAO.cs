/*
 * Returns a Guid from a query over the variable-group context, given a customer id, a variable
 * Guid and a begin and end value. GetGlobalId opens a select context from VariableGroupDAO and
 * packs its four arguments into a GlobalIdParameters struct. It then has CompiledQueryExecutor run
 * the LinqQuery expression with that struct and disposes the context afterwards.
 */
using CymeVik.Business.Data.Core;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.VariableGroups;
using System;
using System.Data.Linq;
using System.Data.SqlClient;
using System.Linq.Expressions;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Data.Dao.VariableGroups
{
	public static class VariableMissingValueDAO
	{
		#region LinqQuery structs

		#region GlobalId structs

		/// <summary>
		/// Bundles the four lookup values into one argument, because the query expression takes
		/// only the data context and a single parameter.
		/// </summary>
		internal struct GlobalIdParameters
		{
			public int CustomerId;
			public Guid VariableGlobalId;
			public double BeginValue;
			public double EndValue;

			public GlobalIdParameters(int customerId, Guid variableGlobalId, double beginValue, double endValue)
			{
				this.CustomerId = customerId;
				this.VariableGlobalId = variableGlobalId;
				this.BeginValue = beginValue;
				this.EndValue = endValue;
			}
		}

		#endregion

		#endregion

		#region CompiledQueries

		private static class LinqQuery
		{
			internal static readonly Expression<Func<VariableGroupDataContext, GlobalIdParameters, Guid>> GetGlobalIdQuery;
		}

		#endregion

		#region Get Methods

		/// <summary>
		/// Gets the global id of the specified variable.
		/// </summary>
		public static Guid GetGlobalId(int customerId, Guid variableGlobalId, double beginValue, double endValue)
		{
			using (VariableGroupDataContext db = VariableGroupDAO.GetVariableGroupDataContextForSelect())
			{
				GlobalIdParameters args = new GlobalIdParameters(customerId, variableGlobalId, beginValue, endValue);
				return CompiledQueryExecutor.Execute(db, LinqQuery.GetGlobalIdQuery, args);
			}
		}

		#endregion
	} // end of class VariableMissingValueDAO
}
