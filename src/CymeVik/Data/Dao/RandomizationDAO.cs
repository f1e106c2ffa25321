/*
 * Reads and writes a project's randomization settings through stored procedures. SelectData fills
 * the Randomization table of a RandomizationDataSet, and UpdateData writes that table back with
 * one adapter. Two further calls run inside a caller's SqlContext. One reads the settings a
 * subject randomization needs through a procedure whose name says it also increments a count. The
 * other asks the database to validate a subject's status for a randomization action.
 */
#region Imports

using System.Data.SqlClient;

using CymeVik.Business.Randomizers;
using CymeVik.Data.Core;
using CymeVik.Data.Xsd;

#endregion

namespace CymeVik.Data.Dao
{
	/// <summary>
	/// A static class for performing basic data access operations on the Randomization table.
	/// </summary>
	public static class RandomizationDAO
	{
    	#region Public Methods

        /// <summary>
        /// Fills the caller's data set rather than a new one and returns that same instance. The
        /// connection may be closed, since Fill opens and closes a closed connection by itself.
        /// </summary>
        public static RandomizationDataSet SelectData(SqlConnection connection, int projectId, RandomizationDataSet dataSet)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.RandomizationSelect");
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
            command.Connection = connection;

            var dataAdapter = new SqlDataAdapter { SelectCommand = command };
            dataAdapter.Fill(dataSet.Randomization);

            return dataSet;
        }

        /// <summary>
        /// Executes the select-and-increment procedure in the context's transaction and maps the
        /// first result row into SubjectRandomizationData, casting the method ids to their enums.
        /// </summary>
        internal static SubjectRandomizationData SelectDataForSubjectRandomizationAndChangeCount(SqlContext context, int projectId, bool isUnrandomize)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.RandomizationForSubjectRandomizationSelectAndIncrement");
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
            command.Parameters.Add(SqlUtil.CreateBitParam("IsUnrandomize", isUnrandomize));

            context.InitializeCommand(command);

            using (var reader = command.ExecuteReader())
            {
                // Only the first row is read; any further rows are ignored.
                if (reader.Read())
                {
                    return new SubjectRandomizationData(
                        (BlindingMethod) SqlUtil.ReadIntValue(reader, "BlindingMethodId"),
                        SqlUtil.ReadStringValue(reader, "BlockSizeList", true),
                        SqlUtil.ReadBit(reader, "IsSiteSpecific"),
                        SqlUtil.ReadIntValue(reader, "NextRandomizationSequence"),
                        (RandomizationMethod) SqlUtil.ReadIntValue(reader, "RandomizationMethodId"),
                        SqlUtil.ReadNullableIntValue(reader, "RandomizationSeed"),
                        SqlUtil.ReadStringValue(reader, "RandomizationIdTemplate", true),
                        SqlUtil.ReadStringValue(reader, "TemplatePrefixList", true));
                }
            }

            // Reached when the procedure returns no row, so callers must handle null.
            return null;
        }

        /// <summary>
        /// Runs dbo.RandomizationValidateSubjectStatus for one subject, sending the action's Code
        /// as a char parameter. The method returns nothing and catches nothing, so any outcome from
        /// the procedure can only reach the caller as an exception from ExecuteNonQuery.
        /// </summary>
        public static void ValidateSubjectStatus(SqlContext context, RandomizationActionEnum action, int projectId, int subjectId)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.RandomizationValidateSubjectStatus");
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
            command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId));
            command.Parameters.Add(SqlUtil.CreateCharParam("Action", action.Code));

            context.InitializeCommand(command);

            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Sends added, modified and deleted Randomization rows to their procedures in one adapter
        /// pass, inside the context's transaction.
        /// </summary>
        public static void UpdateData(SqlContext context, RandomizationDataSet updateDataSet)
        {
            new SqlDataAdapter {
                InsertCommand = RandomizationDAO.CreateInsertCommand(context),
                UpdateCommand = RandomizationDAO.CreateUpdateCommand(context),
                DeleteCommand = RandomizationDAO.CreateDeleteCommand(context),
            }.Update(updateDataSet.Randomization);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Insert and update carry the same ten parameters; the three list and template strings are
        /// limited to 256 characters each.
        /// </summary>
        private static SqlCommand CreateInsertCommand(SqlContext context)
		{
			var command = SqlUtil.CreateSqlCommand("dbo.RandomizationInsert");
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("BlindingMethodId", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("RandomizationMethodId", false));
            command.Parameters.Add(SqlUtil.CreateBitParam("IsSiteSpecific", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("RandomizationSeed", false));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("RandomizationIdTemplate", 256, false));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("TemplatePrefixList", 256, false));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("BlockSizeList", 256, false));
            command.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", false));
            command.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", true));
			context.InitializeCommand(command);
			return command;
		}

        private static SqlCommand CreateUpdateCommand(SqlContext context)
		{
			var command = SqlUtil.CreateSqlCommand("dbo.RandomizationUpdate");
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("BlindingMethodId", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("RandomizationMethodId", false));
            command.Parameters.Add(SqlUtil.CreateBitParam("IsSiteSpecific", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("RandomizationSeed", false));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("RandomizationIdTemplate", 256, false));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("TemplatePrefixList", 256, false));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("BlockSizeList", 256, false));
            command.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", false));
            command.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", true));
			context.InitializeCommand(command);
			return command;
		}

		/// <summary>
		/// Deletion is keyed by ProjectId alone, so a deleted row removes the randomization
		/// settings by project.
		/// </summary>
		private static SqlCommand CreateDeleteCommand(SqlContext context)
		{
			var command = SqlUtil.CreateSqlCommand("dbo.RandomizationDelete");
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", false));
			context.InitializeCommand(command);
			return command;
		}

        #endregion
	}
}
