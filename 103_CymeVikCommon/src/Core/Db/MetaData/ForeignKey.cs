/*
 * Loads a foreign key's referenced unique constraint name, update rule and delete rule from
 * INFORMATION_SCHEMA.REFERENTIAL_CONSTRAINTS when it is constructed, and compares them with
 * another foreign key. The constructor runs one query through the inherited _executor and fills
 * three read-only fields. GetDifference first defers to the base Constraint comparison, then
 * reports only the first mismatch it finds, or null when everything matches.
 */
using System;
using System.Data;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Common.Core.Db.MetaData
{
	public class ForeignKey : Constraint
	{
		private readonly string _primaryKeyName;
		private readonly string _updateRule;
		private readonly string _deleteRule;
		
		public ForeignKey(SqlExecutor executor, string name) : base(executor, ConstraintType.FOREIGN_KEY, name)
		{
			// Single quotes are doubled so that a name like FK_A'B stays inside the SQL string
			// literal. A null Name becomes an empty string.
			string escapedName = (Name ?? string.Empty).Replace("'", "''");
			string sql = "SELECT UNIQUE_CONSTRAINT_NAME, UPDATE_RULE, DELETE_RULE FROM INFORMATION_SCHEMA.REFERENTIAL_CONSTRAINTS WHERE CONSTRAINT_NAME='" + escapedName + "'";
			DataSet result = _executor.Select(sql);

			// there should be only 1 data row - since we're selecting by name which should be unique
			// there can be multiple columns in a FK, but same update/delete rules would apply for both
			if (result.Tables[0].Rows.Count == 0)
			{
				// A key absent from the view fails here, so no ForeignKey is ever built with unset
				// rules.
				throw new CodeException("No data for foreign key " + Name);
			}

			var row = result.Tables[0].Rows[0];
			_primaryKeyName = (string) row["UNIQUE_CONSTRAINT_NAME"];
			_updateRule = (string) row["UPDATE_RULE"];
			_deleteRule = (string) row["DELETE_RULE"];
		}

		public override string  GetDifference(object otherForeignKeyObject)
		{
			// Any argument that isn't a ForeignKey throws InvalidCastException before any
			// comparison is made.
			var otherForeignKey = (ForeignKey) otherForeignKeyObject;
			
			string superDifference = base.GetDifference(otherForeignKey);
			if (superDifference != null)
			{
				return superDifference;
			}

			// Checks run in a fixed order: referenced key, then update rule, then delete rule. A
			// key that differs in both rules reports only the update rule.
			if (_primaryKeyName != otherForeignKey._primaryKeyName)
			{
				string message = "\n* FK doesn't refer to the same PK ({0} vs. {1}) for FKs {2} and {3}";
				return String.Format(message, _primaryKeyName, otherForeignKey._primaryKeyName, Name, otherForeignKey.Name);
			}

			if (_updateRule != otherForeignKey._updateRule)
			{
				string message = "\n* FK 'Update Rules' don't match ({0} vs. {1}) for FKs {2} and {3}";
				return String.Format(message, _updateRule, otherForeignKey._updateRule, Name, otherForeignKey.Name);
			}

			if (_deleteRule != otherForeignKey._deleteRule)
			{
				string message = "\n* FK 'Delete Rules' don't match ({0} vs. {1}) for FKs {2} and {3}";
				return String.Format(message, _deleteRule, otherForeignKey._deleteRule, Name, otherForeignKey.Name);
			}

			return null;
		}
	}
}
