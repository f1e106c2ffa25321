/*
 * Loads what a data set export needs from the database, in two phases. GetInitializationData opens
 * the connection from SqlConnectionFactory and wraps it in a data context with change tracking
 * off. Through that context it loads the data set, column metadata, calculation variables grouped
 * by output variable, intervals and the sites the user may see, plus interval variable groups when
 * the export is collapsed. GetExportData and GetRawEncounterExportData each run one stored
 * procedure that must return three result sets in a fixed order. Private readers turn each set's
 * rows into lists and dictionaries, which are assigned onto the caller's cross-tab object only
 * after reading ends. Each public method opens the connection itself and closes it in a finally
 * block, so a failing query still releases it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Linq;
using CymeVik.Business.Data.Core;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.DataSets;
using CymeVik.Business.DataSets.Export;
using CymeVik.Business.Security;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Core;

namespace CymeVik.Business.Data.Dao.DataSets
{
    /// <summary>
    /// The DataSetExportDAO is the Data Access Object used to perform the query
    /// operations needed to export DataSet business objects.
    /// </summary>
    public static class DataSetExportDAO
    {
        /// <summary>
        /// All queries here share one open connection and one data context, and each result is
        /// materialized before the context is disposed. isCollapsed only decides whether
        /// IntervalVariableGroups is filled; otherwise it keeps whatever the
        /// ExportMetaDataInitializationData constructor gives it.
        /// </summary>
        public static ExportMetaDataInitializationData GetInitializationData(int userId, int dataSetId, bool isCollapsed,
            UserRoleEnum role)
        {
            ExportMetaDataInitializationData initData = new ExportMetaDataInitializationData();

            SqlConnection connection = SqlConnectionFactory.Instance.Connection;
            // The connection is opened before the context is created and is closed in the finally
            // block rather than by the context, so an exception in any query below still closes
            // it.
            connection.Open();

            try
            {
                using (DataSetDataContext context = GetDataContextForSelect(connection))
                {
                    initData.DataSet = DataSetDAO.GetDataSetObject(context, dataSetId);

                    // ToList runs the query now, while the connection is open; a deferred query
                    // enumerated after the finally block would run against a closed connection.
                    initData.ColumnMetaData =
                        context.DataSetExportMetaDataColumnDataSelect(dataSetId).ToList();

                    // Grouping by DataSetOutputVariableId lets each calculated output variable
                    // fetch its constituent variables with one lookup; asking for an id with no
                    // rows returns an empty sequence, not an error.
                    initData.CalculationConstituantVariables =
                        context.DataSetExportMetaDataCalculationVariablesSelect(dataSetId).ToLookup(
                            cv => cv.DataSetOutputVariableId);
                    initData.IntervalsToExecuteFor =
                        context.DataSetExportMetaDataIntervalsSelect(dataSetId).ToList();

                    // The compiled GetSitesQuery filters sites by user, data set and role, orders
                    // them by SiteId and projects each row to a SiteShort.
                    initData.Sites =
                        CompiledQueryExecutor.Execute(context, Query.GetSitesQuery, userId, dataSetId, role).ToList();

                    if (isCollapsed)
                    {
                        initData.IntervalVariableGroups =
                            GetIntervalVariableGroups(context, dataSetId);
                    }
                }
            }
            finally
            {
                connection.Close();
            }

            return initData;
        }


        /// <summary>
        /// Runs dbo.DataSetExportDataGenerator, which must return three result sets in this order:
        /// subject information, subject-interval rows, then subject data values. Everything is read
        /// into local collections, and crossTabData is only updated after the reader finishes, so
        /// any exception leaves its four properties as they were.
        /// </summary>
        public static void GetExportData(int userId, DataSetCrossTabData crossTabData, int? filterId, UserRoleEnum role)
        {
            bool includeStatus = crossTabData.MetaData.DoesIncludeStatusInformation;

            bool includeEncounter = crossTabData.MetaData.DoesIncludeEncounterInformation;

            // The capacities are only starting sizes; the collections grow past them as needed.
            IDictionary<int, SubjectInformationValue> subjectInformationDictionary =
                new Dictionary<int, SubjectInformationValue>(512);
            IList<int> subjectIdList = new List<int>(512);
            // Each value is stored as both key and value, so the dictionary acts as a set from
            // which an equal probe value retrieves the stored instance; equality is whatever
            // Equals and GetHashCode the value type defines.
            IDictionary<SubjectIntervalDataValue, SubjectIntervalDataValue> subjectIntervalData =
                new Dictionary<SubjectIntervalDataValue, SubjectIntervalDataValue>(2063);
            IDictionary<SubjectDataValue, SubjectDataValue> subjectData =
                new Dictionary<SubjectDataValue, SubjectDataValue>(2063);

            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.DataSetExportDataGenerator");
            // The export procedure can run long, so it uses the long timeout from settings instead
            // of the command default.
            command.CommandTimeout = ApplicationContext.CymeVikSettings.LongQueryTimeoutSeconds;
            command.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId));
            command.Parameters.Add(SqlUtil.CreateIntParam("DataSetId", crossTabData.DataSetId));
            // The cast gives both branches of the conditional the type SqlInt32; a missing filter
            // id is sent as SQL NULL.
            command.Parameters.Add(SqlUtil.CreateIntParam("FilterId", filterId.HasValue ? (SqlInt32)filterId.Value : SqlInt32.Null));
            // The two metadata flags are sent as tinyint parameters, so the procedure decides
            // whether status and encounter columns are produced.
            command.Parameters.Add(SqlUtil.CreateTinyIntParam("IncludeStatus", includeStatus));
            command.Parameters.Add(SqlUtil.CreateTinyIntParam("IncludeEncounterInfo", includeEncounter));
            command.Parameters.Add(SqlUtil.CreateIntParam("RoleId", role.IntValue));

            SqlConnection connection = SqlConnectionFactory.Instance.Connection;
            command.Connection = connection;
            connection.Open();

            try
            {
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    // ExecuteReader leaves the reader on the first result set, so subject
                    // information is read with no NextResult call.
                    ReadSubjectInformation(reader, subjectIdList, subjectInformationDictionary);

                    // NextResult returns false when the procedure produced fewer result sets; the
                    // exception below still passes through the finally block, which closes the
                    // connection.
                    if (reader.NextResult())
                    {
                        ReadSubjectIntervalData(reader, subjectIntervalData);
                    }
                    else
                    {
                        throw new Exception(
                            "Could not find Second ResultSet for DataSetId: " + crossTabData.DataSetId);
                    }

                    if (reader.NextResult())
                    {
                        ReadSubjectData(reader, subjectData);
                    }
                    else
                    {
                        throw new Exception("Could not find Third ResultSet for DataSetId: " +
                                            crossTabData.DataSetId);
                    }
                }
            }
            finally
            {
                connection.Close();
            }

            // These four assignments run only when all three result sets were read.
            crossTabData.SubjectData = subjectData;
            crossTabData.SubjectIdList = subjectIdList;
            crossTabData.SubjectInformationDictionary = subjectInformationDictionary;
            crossTabData.SubjectIntervalData = subjectIntervalData;
        }

        /// <summary>
        /// Reads every row of the first result set. Dictionary.Add throws on a repeated SubjectId,
        /// so the procedure must return each subject once. subjectIdList keeps the subjects in row
        /// order, which the dictionary does not.
        /// </summary>
        private static void ReadSubjectInformation(
            SqlDataReader reader, ICollection<int> subjectIdList,
            IDictionary<int, SubjectInformationValue> subjectInformationDictionary)
        {
            while (reader.Read())
            {
                int subjectId = SqlUtil.ReadIntValue(reader, "SubjectId");
                string refId = SqlUtil.ReadStringValue(reader, "ReferenceId",false);
                string psId = SqlUtil.ReadStringValue(reader, "ProjectSpecificId",false);
                int siteId = SqlUtil.ReadIntValue(reader, "SiteId");
                DateTime? screeningDate = SqlUtil.ReadNullableDateTimeValue(reader, "ScreeningDate");
                DateTime? enrollDate = SqlUtil.ReadNullableDateTimeValue(reader, "EnrollmentDate");
                int enrollStatusId = SqlUtil.ReadIntValue(reader, "EnrollmentStatusId");
                string lastName = SqlUtil.ReadStringValue(reader, "LastName",false);
                string firstName = SqlUtil.ReadStringValue(reader, "FirstName",false);
                string middleInitial = SqlUtil.ReadStringValue(reader, "MiddleInitial", false);
                string treatmentCode = SqlUtil.ReadStringValue(reader, "SubjectTreatmentCode", false);
                string treatmentCode2 = SqlUtil.ReadStringValue(reader, "TreatmentCode", false);
                string treatmentDisplay = SqlUtil.ReadStringValue(reader, "TreatmentDisplayName", false);
                string treatmentName = SqlUtil.ReadStringValue(reader, "TreatmentName", false);
                DateTime? baseLineDate = SqlUtil.ReadNullableDateTimeValue(reader, "BaselineDate");
                DateTime? firstScreeningEncounterDate = SqlUtil.ReadNullableDateTimeValue(reader, "FirstScreeningEncounterDate");
                long? firstScreeningSecondsFromBaseline = SqlUtil.ReadNullableLongValue(reader, "FirstScreeningSecondsFromBaseline");
                DateTime? deathDate = SqlUtil.ReadNullableDateTimeValue(reader, "DeathDate");
                DateTime? discDate = SqlUtil.ReadNullableDateTimeValue(reader, "DiscontinuationDate");
                long? screeningStatusSetSecondsFromBaseline = SqlUtil.ReadNullableLongValue(reader, "ScreeningStatusSetSecondsFromBaseline");
                int? screeningStatusId = SqlUtil.ReadNullableIntValue(reader, "ScreeningStatusId");
                SubjectInformationValue value =
                    new SubjectInformationValue(subjectId, refId, psId, siteId, screeningDate, enrollDate,
                                                enrollStatusId, lastName, firstName, middleInitial,
                                                treatmentCode, treatmentCode2, treatmentDisplay, treatmentName,
                                                baseLineDate, firstScreeningEncounterDate, firstScreeningSecondsFromBaseline,
                                                deathDate, discDate, screeningStatusSetSecondsFromBaseline, screeningStatusId);
                // Because Add runs first, a duplicate id throws before the list is appended, so
                // the list and dictionary never disagree about which subjects were read.
                subjectInformationDictionary.Add(subjectId, value);
                subjectIdList.Add(subjectId);
            }
        }

        /// <summary>
        /// Reads one entry per subject and interval row; two rows that compare equal under
        /// SubjectIntervalDataValue equality make Add throw.
        /// </summary>
        private static void ReadSubjectIntervalData(SqlDataReader reader, IDictionary<SubjectIntervalDataValue, SubjectIntervalDataValue> subjectIntervalData)
        {
            while (reader.Read())
            {
                int subjectId = SqlUtil.ReadIntValue(reader, "SubjectId");
                int intervalId = SqlUtil.ReadIntValue(reader, "IntervalId");
                DateTime? encounterDate = SqlUtil.ReadNullableDateTimeValue(reader, "EncounterDate");
                int? completionStatusId = SqlUtil.ReadNullableIntValue(reader, "DataCompletionStatusId");
                SubjectIntervalDataValue value = new SubjectIntervalDataValue(subjectId, intervalId, encounterDate, completionStatusId);
                subjectIntervalData.Add(value, value);
            }
        }

        /// <summary>
        /// Reads the data value rows of the third result set, keyed by subject, entity, entity type
        /// and interval through SubjectDataValue. EntityTypeId is cast straight to
        /// DataSetExportableEntityType; an enum cast does not check that the number is a defined
        /// member.
        /// </summary>
        private static void ReadSubjectData(SqlDataReader reader, IDictionary<SubjectDataValue, SubjectDataValue> subjectData)
        {
            while (reader.Read())
            {
                int subjectId = SqlUtil.ReadIntValue(reader, "SubjectId");
                int entityId = SqlUtil.ReadIntValue(reader, "EntityId");
                int entityTypeId = SqlUtil.ReadIntValue(reader, "EntityTypeId");
                int intervalId = SqlUtil.ReadIntValue(reader, "IntervalId");
                string dataPoint = SqlUtil.ReadStringValue(reader, "VariableValue", false);
                SubjectDataValue value = new SubjectDataValue(subjectId, entityId, (DataSetExportableEntityType)entityTypeId, intervalId, dataPoint);
                subjectData.Add(value, value);
            }
        }

        /// <summary>
        /// crossTabData must be a RawEncounterDataSetCrossTabData; otherwise the cast below throws
        /// InvalidCastException before any database work. Unlike GetExportData, this takes no role
        /// or status and encounter flags. It always sends the DATASET_MANAGEMENT role, and it
        /// collects encounters in a list rather than a keyed dictionary.
        /// </summary>
        public static void GetRawEncounterExportData(int userId, DataSetCrossTabData crossTabData, int? filterId)
        {
            var rCrossTabData = (RawEncounterDataSetCrossTabData)crossTabData;

            IDictionary<int, SubjectInformationValue> subjectInformationDictionary =
                new Dictionary<int, SubjectInformationValue>(512);
            IList<int> subjectIdList = new List<int>(512);
            // A plain list keeps encounter rows in the procedure's order and allows repeated
            // values.
            IList<RawSubjectEncounterDataValue> subjectEncounterData = new List<RawSubjectEncounterDataValue>();
            IDictionary<RawSubjectDataValue, RawSubjectDataValue> subjectData = new Dictionary<RawSubjectDataValue, RawSubjectDataValue>(2048);

            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.DataSetExportRawEncounterDataGenerator");
            command.CommandTimeout = ApplicationContext.CymeVikSettings.LongQueryTimeoutSeconds;
            command.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId));
            command.Parameters.Add(SqlUtil.CreateIntParam("DataSetId", rCrossTabData.DataSetId));
            command.Parameters.Add(SqlUtil.CreateIntParam("FilterId", filterId.HasValue ? (SqlInt32)filterId.Value : SqlInt32.Null));
            // The role id is fixed here rather than taken from the caller.
            command.Parameters.Add(SqlUtil.CreateIntParam("RoleId", UserRoleEnum.DATASET_MANAGEMENT.IntValue));

            SqlConnection connection = SqlConnectionFactory.Instance.Connection;
            command.Connection = connection;
            connection.Open();

            try
            {
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    // The three reads follow the same order and failure rules as in GetExportData,
                    // with the second set holding encounters and the third raw data values.
                    ReadRawSubjectInformation(reader, subjectIdList, subjectInformationDictionary);

                    if (reader.NextResult())
                    {
                        ReadRawSubjectEncounterData(reader, subjectEncounterData);
                    }
                    else
                    {
                        throw new Exception("Could not find Second ResultSet for DataSetId: " + rCrossTabData.DataSetId);
                    }

                    if (reader.NextResult())
                    {
                        ReadRawSubjectData(reader, subjectData);
                    }
                    else
                    {
                        throw new Exception("Could not find Third ResultSet for DataSetId: " + rCrossTabData.DataSetId);
                    }

                }
            }
            finally
            {
                connection.Close();
            }

            // As in GetExportData, the cross-tab object is only updated after all three sets were
            // read.
            rCrossTabData.RawSubjectData = subjectData;
            rCrossTabData.SubjectIdList = subjectIdList;
            rCrossTabData.SubjectInformationDictionary = subjectInformationDictionary;
            rCrossTabData.SubjectEncounterList = subjectEncounterData;
        }


        /// <summary>
        /// Reads fewer columns than ReadSubjectInformation and calls the shorter
        /// SubjectInformationValue constructor. Enrollment status is filled with int.MinValue, and
        /// the baseline, death, discontinuation and screening fields are left to that overload.
        /// Duplicate SubjectIds throw, as in the non-raw reader.
        /// </summary>
        private static void ReadRawSubjectInformation(
            SqlDataReader reader, ICollection<int> subjectIdList,
            IDictionary<int, SubjectInformationValue> subjectInformationDictionary)
        {
            while (reader.Read())
            {
                int subjectId = SqlUtil.ReadIntValue(reader, "SubjectId");
                string refId = SqlUtil.ReadStringValue(reader, "ReferenceId", false);
                string psId = SqlUtil.ReadStringValue(reader, "ProjectSpecificId", false);
                int siteId = SqlUtil.ReadIntValue(reader, "SiteId");
                DateTime? screeningDate = SqlUtil.ReadNullableDateTimeValue(reader, "ScreeningDate");
                DateTime? enrollDate = SqlUtil.ReadNullableDateTimeValue(reader, "EnrollmentDate");
                string lastName = SqlUtil.ReadStringValue(reader, "LastName", false);
                string firstName = SqlUtil.ReadStringValue(reader, "FirstName", false);
                string middleInitial = SqlUtil.ReadStringValue(reader, "MiddleInitial", false);
                string treatmentCode = SqlUtil.ReadStringValue(reader, "SubjectTreatmentCode", false);
                string treatmentCode2 = SqlUtil.ReadStringValue(reader, "TreatmentCode", false);
                string treatmentDisplay = SqlUtil.ReadStringValue(reader, "TreatmentDisplayName", false);
                string treatmentName = SqlUtil.ReadStringValue(reader, "TreatmentName", false);
                SubjectInformationValue value =
                    new SubjectInformationValue(subjectId, refId, psId, siteId, screeningDate, enrollDate,
                                                int.MinValue, lastName, firstName, middleInitial,
                                                treatmentCode, treatmentCode2, treatmentDisplay, treatmentName);
                subjectInformationDictionary.Add(subjectId, value);
                subjectIdList.Add(subjectId);
            }
        }

        private static void ReadRawSubjectEncounterData(SqlDataReader reader, ICollection<RawSubjectEncounterDataValue> subjectEncounterData)
        {
            while (reader.Read())
            {
                int subjectId = SqlUtil.ReadIntValue(reader, "SubjectId");
                int intervalId = SqlUtil.ReadIntValue(reader, "IntervalId");
                int encounterId = SqlUtil.ReadIntValue(reader, "EncounterId");
                // Value needs a non-null EncounterDate; a null in that column throws here and
                // aborts the whole export.
                DateTime encounterDate = SqlUtil.ReadSqlDateTimeValue(reader, "EncounterDate").Value;
                RawSubjectEncounterDataValue value = new RawSubjectEncounterDataValue(subjectId, intervalId, encounterId, encounterDate);
                subjectEncounterData.Add(value);
            }
        }

        /// <summary>
        /// Matches ReadSubjectData except that rows are keyed by EncounterId instead of IntervalId;
        /// an equal RawSubjectDataValue read twice makes Add throw.
        /// </summary>
        private static void ReadRawSubjectData(SqlDataReader reader, IDictionary<RawSubjectDataValue, RawSubjectDataValue> subjectData)
        {
            while (reader.Read())
            {
                int subjectId = SqlUtil.ReadIntValue(reader, "SubjectId");
                int entityId = SqlUtil.ReadIntValue(reader, "EntityId");
                int entityTypeId = SqlUtil.ReadIntValue(reader, "EntityTypeId");
                int encounterId = SqlUtil.ReadIntValue(reader, "EncounterId");
                string dataPoint = SqlUtil.ReadStringValue(reader, "VariableValue", false);
                RawSubjectDataValue value = new RawSubjectDataValue(subjectId, entityId, (DataSetExportableEntityType)entityTypeId, encounterId, dataPoint);
                subjectData.Add(value, value);
            }
        }
        
        /// <summary>
        /// With ObjectTrackingEnabled false, loaded entities are not tracked for changes and the
        /// context cannot submit changes. That suits these read-only queries.
        /// </summary>
        private static DataSetDataContext GetDataContextForSelect(SqlConnection connection)
        {
            return new DataSetDataContext(connection) {ObjectTrackingEnabled = false};
        }

        /// <summary>
        /// Runs the compiled query and copies its rows into a HashSet. Rows that compare equal
        /// under IntervalVariableGroupMetaData equality are stored once, and the set gives no
        /// ordering guarantee, so the query's orderby does not carry through.
        /// </summary>
        private static HashSet<IntervalVariableGroupMetaData> GetIntervalVariableGroups(DataSetDataContext context, int dataSetId)
        {
            HashSet<IntervalVariableGroupMetaData> set = new HashSet<IntervalVariableGroupMetaData>();

            IQueryable<IntervalVariableGroupMetaData> query = CompiledQueryExecutor.Execute(context, Query.GetIntervalVariableGroupQuery, dataSetId);

            foreach (IntervalVariableGroupMetaData data in query)
            {
                set.Add(data);
            }

            return set;
        }

        #region Private type
        /// <summary>
        /// A Site subclass filled with only id, code and name, used as the projection target of
        /// GetSitesQuery; every other Site member keeps its default.
        /// </summary>
        private sealed class SiteShort : Site
        {
            public SiteShort(int siteId, string siteCode, string siteName)
            {
                SiteId = siteId;
                SiteCode = siteCode;
                SiteName = siteName;
            }
        }

        /// <summary>
        /// Holds the LINQ expression trees that CompiledQueryExecutor.Execute runs with a context
        /// and the listed parameters.
        /// </summary>
        private static class Query
        {
            /// <summary>
            /// Joins the data set's variable group map to its variable groups and their category
            /// maps, and keeps only INTERVAL and TEMPORAL_INTERVAL categories. It yields one item
            /// per matching group and category pair, ordered by VariableGroupId.
            /// </summary>
            internal static readonly System.Linq.Expressions.Expression<Func<DataSetDataContext, int, IQueryable<IntervalVariableGroupMetaData>>> GetIntervalVariableGroupQuery =
                (DataSetDataContext context, int dataSetId) =>
                 from vgds in context.VariableGroupDataSetMaps.Where(vgds => vgds.DataSetId == dataSetId)
                 join vg in context.VariableGroups on vgds.VariableGroupId equals vg.VariableGroupId
                 join vgcm in context.VariableGroupCategoryMaps on vg.VariableGroupId equals vgcm.VariableGroupId
                 where vgcm.VariableGroupCategoryId == (int)VariableGroupCategory.INTERVAL || vgcm.VariableGroupCategoryId == (int)VariableGroupCategory.TEMPORAL_INTERVAL
                 orderby vg.VariableGroupId
                 select new IntervalVariableGroupMetaData(vg.Name, vgcm.VariableGroupCategoryId);

            /// <summary>
            /// Calls UserSitesForDataSetSelect with the data set, user and role's integer value,
            /// and returns the sites sorted by SiteId as SiteShort instances typed as Site.
            /// </summary>
            internal static readonly System.Linq.Expressions.Expression<Func<DataSetDataContext, int, int, UserRoleEnum, IQueryable<Site>>> GetSitesQuery =
                (DataSetDataContext context, int userId, int dataSetId, UserRoleEnum role) =>
                    from s in context.UserSitesForDataSetSelect(dataSetId, userId, role.IntValue)
                    orderby s.SiteId
                    select new SiteShort(s.SiteId, s.SiteCode, s.SiteName);
        }
        #endregion

    }
}
