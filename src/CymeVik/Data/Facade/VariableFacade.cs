/*
 * Loads one variable definition from the database into a Variable object: its current revision by
 * id, a given revision by identity, or the current revision matching a data export name. Each
 * public method opens a connection from the factory, reads the main variable data set, and then
 * fills at most one child table, chosen by the variable's type. Numeric calculation variables get
 * their expressions, categorical ones their pick-list elements, and plain numeric ones their
 * missing values. The connection is closed in a finally block, and Variable.CreateWithDbData then
 * combines the main data set with the two separate child tables.
 */
using System.Data.SqlClient;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Core;
using CymeVik.Core.Caches;
using CymeVik.Core.Value;
using CymeVik.Data.Core;
using CymeVik.Data.Dao;
using CymeVik.Data.Xsd;

namespace CymeVik.Data.Facade
{
	/// <summary>
	/// All methods are static and open their own connection for each call; none of them joins a
	/// caller's SqlContext or transaction.
	/// </summary>
	public static class VariableFacade
	{
		#region Select
		public static Variable SelectCurrentRevision(int userId, int variableId)
		{
			Identity variableIdentity;
			VariableDataSet variableDs;
			// Both child tables are created empty before the read, so CreateWithDbData always
			// receives them, even when their loader is never called; expressions are loaded into
			// variableDs itself.
			var variablePickListElementDataTable = new VariablePickListElementDataSet.VariablePickListElementDataTable();
			var variableMissingValueDataTable = new VariableMissingValueDataSet.VariableMissingValueDataTable();

			var connection = SqlConnectionFactory.Instance.Connection;
			connection.Open();
			try
			{
				variableDs = VariableDAO.SelectCurrentRevision(connection, variableId);
				// The row can be gone between the caller's lookup and this read; zero or several
				// rows both return null.
				if (variableDs.Variable.Count != 1) // Handle delete race condition.
				{
					return null;
				}
				// The child loaders and CreateWithDbData are given the revision identity from the
				// loaded row, not the variableId argument.
				variableIdentity = (Identity)variableDs.Variable[0].VariableIdentity;
				SelectVariablesChildData(connection, variableIdentity, variableDs, variablePickListElementDataTable, variableMissingValueDataTable);
			}
			finally
			{
				connection.Close();
			}
			// Built after the connection is closed; every child table is already filled in memory.
			return Variable.CreateWithDbData(userId, null, variableIdentity, variableDs, variablePickListElementDataTable, variableMissingValueDataTable);
		}

		public static Variable SelectSpecificRevision(int userId, Identity variableIdentity)
		{
			VariableDataSet variableDs;
			var variablePickListElementDataTable = new VariablePickListElementDataSet.VariablePickListElementDataTable();
			var variableMissingValueDataTable = new VariableMissingValueDataSet.VariableMissingValueDataTable();

			var connection = SqlConnectionFactory.Instance.Connection;
			connection.Open();
			try
			{
				// If no row comes back, the type checks see an empty table and load no child data,
				// and CreateWithDbData still receives the caller's identity.
				variableDs = VariableDAO.SelectSpecificRevision(variableIdentity, connection);
				// No row-count check is made here, unlike SelectCurrentRevision.
				SelectVariablesChildData(connection, variableIdentity, variableDs, variablePickListElementDataTable, variableMissingValueDataTable);
			}
			finally
			{
				connection.Close();
			}
			return Variable.CreateWithDbData(userId, null, variableIdentity, variableDs, variablePickListElementDataTable, variableMissingValueDataTable);
		}

		private static void SelectVariablesChildData(SqlConnection connection, Identity variableIdentity, VariableDataSet variableDs, VariablePickListElementDataSet.VariablePickListElementDataTable pickListDataSet, VariableMissingValueDataSet.VariableMissingValueDataTable missingValueTable)
		{
			// The checks are exclusive by variable type, so at most one of the child tables is
			// loaded; an empty Variable table loads none of them.
			if (IsNumericCalculationVariable(variableDs))
			{
				VariableExpressionDAO.SelectData(connection, variableIdentity, variableDs);
			}
			else if (CanVariableContainsPickLists(variableDs))
			{
				VariablePickListElementDAO.SelectData(connection, variableIdentity, pickListDataSet);
			}
			else if (CanVariableContainMissingValues(variableDs))
			{
				VariableMissingValueDAO.SelectData(connection, variableIdentity, missingValueTable);
			}
		}

		public static Variable SelectCurrentByExportName(int userId, int customerId, int? projectId, string dataExportName, bool includeSubject, bool includeProjectSubject, bool includeInterval)
		{
			var variablePickListElementDataTable = new VariablePickListElementDataSet.VariablePickListElementDataTable();
			var variableMissingValueDataTable = new VariableMissingValueDataSet.VariableMissingValueDataTable();

			var connection = SqlConnectionFactory.Instance.Connection;
			connection.Open();
			try
			{
				var variableDs = VariableDAO.SelectCurrentByExportName(connection, customerId, projectId, dataExportName, includeSubject, includeProjectSubject, includeInterval);
				// Null means no variable matched the export name, and the method then returns
				// null.
				var variableIdentity = GetVariableIdentity(variableDs);
				if (variableIdentity == null)
				{
					return null;
				}
				// These branches repeat SelectVariablesChildData and must stay in the same order.
				if (IsNumericCalculationVariable(variableDs))
				{
					VariableExpressionDAO.SelectData(connection, variableIdentity.Value, variableDs);
				}
				else if (CanVariableContainsPickLists(variableDs))
				{
					VariablePickListElementDAO.SelectData(connection, variableIdentity.Value, variablePickListElementDataTable);
				}
				else if (CanVariableContainMissingValues(variableDs))
				{
					VariableMissingValueDAO.SelectData(connection, variableIdentity.Value, variableMissingValueDataTable);
				}
				// The object is built inside the try, so the connection is closed only after
				// CreateWithDbData returns, unlike the other two select methods.
				return Variable.CreateWithDbData(userId, null, variableIdentity.Value, variableDs, variablePickListElementDataTable, variableMissingValueDataTable);
			}
			finally
			{
				connection.Close();
			}
		}

		/// <summary>
		/// A nullable result separates an empty read from a found row; when several rows match,
		/// only the first one is used.
		/// </summary>
		private static Identity? GetVariableIdentity(VariableDataSet variableDs)
		{
			if (variableDs.Variable.Count == 0)
			{
				return null;
			}
			return (Identity)variableDs.Variable[0].VariableIdentity;
		}

		/// <summary>
		/// The three type checks share one pattern: an empty Variable table gives false, and
		/// otherwise only the first row's VariableTypeId is tested.
		/// </summary>
		private static bool CanVariableContainsPickLists(VariableDataSet variableDs)
		{
			if (variableDs.Variable.Count == 0)
			{
				return false;
			}
			var variableTypeId = variableDs.Variable[0].VariableTypeId;
			// Whether a type is categorical is decided by VariableType.IsCategorical, and only
			// those types load pick-list elements.
			return VariableType.GetByInt(variableTypeId).IsCategorical();
		}

		private static bool CanVariableContainMissingValues(VariableDataSet variableDs)
		{
			if (variableDs.Variable.Count == 0)
			{
				return false;
			}
			var variableTypeId = variableDs.Variable[0].VariableTypeId;
			// Only the exact Numeric type qualifies here; NumericCalculation is a separate type,
			// and both callers catch it earlier in their else-if chain.
			return VariableType.GetByInt(variableTypeId) == VariableType.Numeric;
		}

		private static bool IsNumericCalculationVariable(VariableDataSet variableDs)
		{
			if (variableDs.Variable.Count == 0)
			{
				return false;
			}
			var variableTypeId = variableDs.Variable[0].VariableTypeId;
			return VariableType.GetByInt(variableTypeId) == VariableType.NumericCalculation;
		}
		#endregion
	}
}
