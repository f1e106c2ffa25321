namespace CymeVik.Data.Dao
{
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using CymeVik.Business.Randomizers;
    using CymeVik.Data.Core;
    using CymeVik.Data.Xsd;

    /// <summary>
    /// Database retrieval and update code for TreatmentGroup
    /// </summary>
    public static class TreatmentGroupDAO
    {
        /// <summary>
        /// Select TreatmentGroup data based on input parameters and merge into dataSet.
        /// </summary>
        /// <param name="connection">connection to use</param>
        /// <param name="projectId">ProjectId</param>
        /// <param name="dataSet">data set to merge the retrieved data into</param>
        /// <returns>Updated dataSet.</returns>
        public static RandomizationDataSet SelectData(SqlConnection connection, int projectId, RandomizationDataSet dataSet)
        {
            var cmd = SqlUtil.CreateSqlCommand("dbo.TreatmentGroupListSelect");
            cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId, false));

            var da = new SqlDataAdapter();
            da.SelectCommand = cmd;
            da.SelectCommand.Connection = connection;

            // Rows are merged into the caller's data set, and that same instance is returned, so
            // the return value and the argument are one object.
            da.Fill(dataSet.TreatmentGroup);

            return dataSet;
        }

        /// <summary>
        /// Retrieves TreatmentGroup summary data for the specified subject subgroup.
        /// </summary>
        /// <param name="context">the SQL context</param>
        /// <param name="projectId">the project id</param>
        /// <param name="subGroupId">the id of the subgroup</param>
        /// <param name="siteId">The id of the site we are generating the treatment information for</param>
        /// <param name="isSiteSpecific">Whether or not the treatment group list we are generating is for a site specific subject sub group</param>
        /// <param name="treatmentGroupListOnly">Whether or not to return only treatment group data (don't need count for subjects)</param>
        /// <returns>IList that contains the TreatmentGroup summary data for the specified subject subgroup.</returns>
        public static IList<TreatmentGroupSummary> SelectSummaryData(
            SqlContext context,
            int projectId,
            int subGroupId,
            int siteId,
            bool isSiteSpecific,
            bool treatmentGroupListOnly)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.TreatmentGroupCountForSubjectSubGroupSelect");
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId, false));
            command.Parameters.Add(SqlUtil.CreateIntParam("SubGroupId", subGroupId, false));
            command.Parameters.Add(SqlUtil.CreateIntParam("SiteId", siteId, false));
            command.Parameters.Add(SqlUtil.CreateBitParam("IsSiteSpecific", isSiteSpecific, false));
            // With TreatmentGroupListOnly set, only the treatment groups themselves are needed and
            // the subject count is not required.
            command.Parameters.Add(SqlUtil.CreateBitParam("TreatmentGroupListOnly", treatmentGroupListOnly, false));

            // The command takes the context's connection and transaction, so the read sees changes
            // the caller has not yet committed.
            context.InitializeCommand(command);

            var treatmentGroupSummaries = new List<TreatmentGroupSummary>();
            using (var reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    var treatmentGroupSummary = new TreatmentGroupSummary(
                        SqlUtil.ReadIntValue(reader, "TreatmentGroupId"),
                        SqlUtil.ReadStringValue(reader, "TreatmentCode"),
                        SqlUtil.ReadStringValue(reader, "DisplayName"),
                        SqlUtil.ReadStringValue(reader, "TreatmentName"),
                        SqlUtil.ReadIntValue(reader, "TreatmentWeight"),
                        SqlUtil.ReadIntValue(reader, "Count"));

                    treatmentGroupSummaries.Add(treatmentGroupSummary);
                }
            }

            // The list is empty, never null, when no treatment groups match.
            return treatmentGroupSummaries;
        }

        /// <summary>
        /// Updates the TreatmentGroup table with the changes in the updateDataSet
        /// </summary>
        /// <param name="context">the context to use</param>
        /// <param name="updateDataSet">updated values to save</param>
        public static void UpdateData(SqlContext context, RandomizationDataSet updateDataSet)
        {
            var da = new SqlDataAdapter();

            da.InsertCommand = CreateInsertCommand(context);
            da.UpdateCommand = CreateUpdateCommand(context);
            da.DeleteCommand = CreateDeleteCommand(context);

            // Inserts, updates and deletes all go through the context, so they share its
            // connection and transaction.
            da.Update(updateDataSet.TreatmentGroup);
        }

        private static SqlCommand CreateInsertCommand(SqlContext context)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.TreatmentGroupInsert");
            // TreatmentGroupId is the parameter created with true on insert, unlike on update and
            // delete, where it picks the row.
            command.Parameters.Add(SqlUtil.CreateIntParam("TreatmentGroupId", true));
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", false));
            // TreatmentCode and TreatmentName allow 80 characters and DisplayName 120; longer
            // values are cut or refused at the parameter.
            command.Parameters.Add(SqlUtil.CreateVarcharParam("TreatmentCode", 80, false));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("DisplayName", 120, false));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("TreatmentName", 80, false));
            command.Parameters.Add(SqlUtil.CreateIntParam("TreatmentWeight", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", false));
            command.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", true));

            context.InitializeCommand(command);

            return command;
        }

        private static SqlCommand CreateUpdateCommand(SqlContext context)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.TreatmentGroupUpdate");
            command.Parameters.Add(SqlUtil.CreateIntParam("TreatmentGroupId", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", false));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("TreatmentCode", 80, false));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("DisplayName", 120, false));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("TreatmentName", 80, false));
            command.Parameters.Add(SqlUtil.CreateIntParam("TreatmentWeight", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", false));
            command.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", true));

            context.InitializeCommand(command);

            return command;
        }

        private static SqlCommand CreateDeleteCommand(SqlContext context)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.TreatmentGroupDelete");
            // Only the id is needed to delete a treatment group.
            command.Parameters.Add(SqlUtil.CreateIntParam("TreatmentGroupId", false));

            context.InitializeCommand(command);

            return command;
        }
    }
}
