/*
 * Manages subgroups and their block size history. SelectOrCreateSubGroup returns a subject's
 * subgroup id, and SelectBlockSizeHistory lists that subgroup's history rows.
 * AddBlockSizeHistoryRecord inserts a row and writes the new id back into the object passed in.
 * Each method runs its procedure on the caller's SqlContext and neither opens nor disposes it.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using CymeVik.Business.Randomizers;
using CymeVik.Data.Core;

namespace CymeVik.Data.Dao {
    public static class SubGroupDAO {

        /// <summary>
        /// Finding or creating the subgroup happens inside one procedure, so the caller makes a
        /// single call either way. The id comes back through the SubGroupId output parameter, which
        /// is seeded with 0 and can only be read after ExecuteNonQuery has finished.
        /// </summary>
        public static int SelectOrCreateSubGroup(SqlContext context, int projectId, int subjectId, int siteId, bool isSiteSpecific) {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.SubGroupForSubjectSelectOrCreate");
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
            command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId));
            command.Parameters.Add(SqlUtil.CreateIntParam("SiteId", siteId));
            command.Parameters.Add(SqlUtil.CreateBitParam("IsSiteSpecific", isSiteSpecific));
            command.Parameters.Add(SqlUtil.CreateIntParam("SubGroupId", 0, isOutput: true));
            context.InitializeCommand(command);

            command.ExecuteNonQuery();
            int subGroupId = SqlUtil.GetIntFromOutputParameter(command, "SubGroupId");
            return subGroupId;
        }


        /// <summary>
        /// Every history object gets the subGroupId argument rather than a value read from the row.
        /// The list keeps the procedure's row order, and no rows gives an empty list.
        /// </summary>
        public static List<SubGroupBlockSizeHistory> SelectBlockSizeHistory(SqlContext context, int subGroupId) {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.SubGroupBlockSizeHistoryListSelect");
            command.Parameters.Add(SqlUtil.CreateIntParam("SubGroupId", subGroupId));
            context.InitializeCommand(command);

            List<SubGroupBlockSizeHistory> blockSizeHistoryList = new List<SubGroupBlockSizeHistory>();
            using (SqlDataReader reader = command.ExecuteReader()) {
                while (reader.Read()) {
                    int subGroupBlockSizeHistoryId = SqlUtil.ReadIntValue(reader, "SubGroupBlockSizeHistoryId");
                    int blockSize = SqlUtil.ReadIntValue(reader, "BlockSize");
                    int sequenceNumber = SqlUtil.ReadIntValue(reader, "SequenceNumber");
                    SubGroupBlockSizeHistory blockSizeHistory = new SubGroupBlockSizeHistory(subGroupBlockSizeHistoryId, subGroupId, blockSize, sequenceNumber);
                    blockSizeHistoryList.Add(blockSizeHistory);
                }
            }
            return blockSizeHistoryList;
        }


        /// <summary>
        /// The SubGroupBlockSizeHistoryId output parameter is created without a value. After the
        /// insert, the returned id overwrites that field on blockSizeHistory, so the caller's
        /// object changes as a side effect.
        /// </summary>
        public static void AddBlockSizeHistoryRecord(SqlContext context, SubGroupBlockSizeHistory blockSizeHistory) {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.SubGroupBlockSizeHistoryInsert");
            command.Parameters.Add(SqlUtil.CreateIntParam("SubGroupBlockSizeHistoryId", isOutput: true));
            command.Parameters.Add(SqlUtil.CreateIntParam("SubGroupId", blockSizeHistory.SubGroupId));
            command.Parameters.Add(SqlUtil.CreateIntParam("BlockSize", blockSizeHistory.BlockSize));
            command.Parameters.Add(SqlUtil.CreateIntParam("SequenceNumber", blockSizeHistory.SequenceNumber));
            context.InitializeCommand(command);

            command.ExecuteNonQuery();
            int subGroupBlockSizeHistoryId = SqlUtil.GetIntFromOutputParameter(command, "SubGroupBlockSizeHistoryId");
            blockSizeHistory.SubGroupBlockSizeHistoryId = subGroupBlockSizeHistoryId;
        }
    }
}
