/*
 * Loads the data needed to export a data set, either as metadata through LINQ to SQL queries or as
 * row data from stored procedures. GetInitializationData and GetSitesAsync build the metadata and
 * site lists. GetExportData and GetRawEncounterExportData each run one stored procedure that
 * returns three result sets in a fixed order: subject details, then interval or encounter rows,
 * then variable values. Each result set is buffered into collections by a matching Read method,
 * and the connection is closed before the collections are handed to the cross-tab object's
 * Populate method.
 */
namespace CymeVik.Business.Data.Dao.DataSets
{
	using System;
	using System.Collections.Generic;
	using System.Data.SqlClient;
	using System.Linq;
	using System.Linq.Expressions;
	using System.Threading.Tasks;
	using CymeVik.Business.Data.Core;
	using CymeVik.Business.Data.DataContexts;
	using CymeVik.Business.DataSets.Export;
	using CymeVik.Business.Intervals;
	using CymeVik.Business.Security;
	using CymeVik.Common.Core.Enums;
	using UserRole = CymeVik.Common.Core.Enums.UserRole;
	using CymeVik.Data.Core;

	public static class DataSetExportDAO
	{
		/// <summary>
		/// Returns the sites of the data set's project on which the user holds the given role at
		/// project-site level, as built by GetSitesQuery.
		/// </summary>
		public static async Task<IList<Site>> GetSitesAsync(int userId, int dataSetId, UserRole role)
		{
			using (DataSetDataContext context = GetDataContextForSelect())
			{
				// The connection is opened before the compiled query runs. The result is turned
				// into a list while still inside the using block, so the rows are read before the
				// context is disposed.
				await context.Connection.OpenAsync();
				var func = CompiledQueryFactory.Get(context.LoadOptions, LinqQuery.GetSitesQuery);
				var result = func.BeginInvoke(context, userId, dataSetId, role, null, null);
				// FromAsync wraps the delegate's Begin/End pair in a Task, so the caller can await
				// the query.
				return (await Task.Factory.FromAsync(result, func.EndInvoke)).ToList();
			}
		}

		/// <summary>
		/// Gathers all export metadata for one data set through a single connection. The connection
		/// is opened here and closed in the finally block even when a query throws.
		/// </summary>
		public static ExportMetaDataInitializationData GetInitializationData(
			int userId,
			int dataSetId,
			bool? collapseIntervals,
			UserRole role)
		{
			var metaDataInitializationData = new ExportMetaDataInitializationData();

			var connection = SqlConnectionFactory.Instance.Connection;
			connection.Open();

			try
			{
				using (var context = GetDataContextForSelect(connection))
				{
					// The data set must be loaded first, because the collapse check below falls
					// back to its CollapseIntervals flag.
					metaDataInitializationData.DataSet = DataSetDAO.GetDataSetObject(context, dataSetId);

					metaDataInitializationData.ColumnMetaData = context.DataSetExportMetaDataColumnDataSelect(dataSetId)
						.ToList();

					// ToLookup groups the constituent variables by output variable id. Looking up
					// an id that has no rows gives an empty sequence rather than an exception.
					metaDataInitializationData.CalculationConstituentVariables = context
						.DataSetExportMetaDataCalculationVariablesSelect(dataSetId)
						.ToLookup(cv => cv.DataSetOutputVariableId);

					metaDataInitializationData.IntervalsToExecuteFor = context
						.DataSetExportMetaDataIntervalsSelect(dataSetId)
						.ToList();

					metaDataInitializationData.Sites = CompiledQueryExecutor
						.Execute(context, LinqQuery.GetSitesQuery, userId, dataSetId, role)
						.ToList();

					// A non-null collapseIntervals argument overrides the data set's own setting.
					// Interval variable groups are loaded only when collapsing applies and
					// HasNonFixedInterval is false. Otherwise IntervalVariableGroups is left as
					// the new object set it.
					if ((collapseIntervals ?? metaDataInitializationData.DataSet.CollapseIntervals)
						&& !metaDataInitializationData.HasNonFixedInterval)
					{
						metaDataInitializationData.IntervalVariableGroups = GetIntervalVariableGroups(context, dataSetId);
					}
				}
			}
			finally
			{
				connection.Close();
			}

			return metaDataInitializationData;
		}

		/// <summary>
		/// Fills crossTabData with subject, interval and value data for a normal export. Status and
		/// encounter parameters follow the metadata flags, and site visibility is checked against
		/// the caller's role.
		/// </summary>
		public static void GetExportData(int userId, DataSetCrossTabData crossTabData, int? filterId, UserRole role)
		{
			// These capacities only presize the collections. Larger exports still work, because
			// the collections grow as needed.
			const int initialCapacity = 512;
			bool includeStatus = crossTabData.MetaData.DoesIncludeStatusInformation;
			bool includeEncounterInfo = crossTabData.MetaData.DoesIncludeEncounterInformation;
			IDictionary<int, SubjectInformationValue> subjectInformation =
				new Dictionary<int, SubjectInformationValue>(initialCapacity);
			IList<int> subjectIdList = new List<int>(initialCapacity);
			IDictionary<SubjectIntervalDataValue, SubjectIntervalDataValue> subjectIntervalData =
				new Dictionary<SubjectIntervalDataValue, SubjectIntervalDataValue>(2063);
			IDictionary<SubjectDataKey, string> subjectData = new Dictionary<SubjectDataKey, string>(2063);

			var command = SqlUtil.CreateSqlCommand("dbo.DataSetExportDataGenerator", null, null);
			// The timeout is in seconds, so the procedure may run for up to 15 minutes.
			command.CommandTimeout = 900;
			command.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId));
			command.Parameters.Add(SqlUtil.CreateIntParam("DataSetId", crossTabData.DataSetId));
			command.Parameters.Add(SqlUtil.CreateNullableIntParam("FilterId", filterId));
			command.Parameters.Add(SqlUtil.CreateBitParam("IncludeStatus", includeStatus));
			command.Parameters.Add(SqlUtil.CreateBitParam("IncludeEncounterInfo", includeEncounterInfo));
			command.Parameters.Add(SqlUtil.CreateIntParam("RoleId", role.RoleId));
			command.Parameters.Add(
				SqlUtil.CreateIntParam("ViewTreatmentRoleId", UserRole.ViewSubjectsTreatment.RoleId));
			var connection = SqlConnectionFactory.Instance.Connection;
			command.Connection = connection;

			connection.Open();

			try
			{
				// Disposing the reader in the using block happens before the finally block closes
				// the connection.
				using (SqlDataReader reader = command.ExecuteReader())
				{
					ReadSubjectInformation(reader, subjectIdList, subjectInformation);

					// NextResult returns true for a result set that exists but has no rows. Only a
					// missing result set throws here, which stops the export before anything is
					// populated.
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
						throw new Exception("Could not find Third ResultSet for DataSetId: " + crossTabData.DataSetId);
					}
				}
			}
			finally
			{
				connection.Close();
			}

			// Runs after the connection is closed, so population works only on the in-memory
			// collections.
			crossTabData.PopulateNormal(subjectData, subjectIdList, subjectInformation, subjectIntervalData);
		}

		/// <summary>
		/// Reads the first result set, one row per subject. Subject ids go into both the list and
		/// the dictionary, and they are added in the same order the rows arrive.
		/// </summary>
		private static void ReadSubjectInformation(
			SqlDataReader reader,
			ICollection<int> subjectIdList,
			IDictionary<int, SubjectInformationValue> subjectInformationDictionary)
		{
			while (reader.Read())
			{
				int subjectId = SqlUtil.ReadIntValue(reader, "SubjectId");
				string referenceId = SqlUtil.ReadStringValue(reader, "ReferenceId");
				string projectSpecificId = SqlUtil.ReadStringValue(reader, "ProjectSpecificId");
				int siteId = SqlUtil.ReadIntValue(reader, "SiteId");
				DateTime? screeningDate = SqlUtil.ReadNullableDateTimeValue(reader, "ScreeningDate");
				DateTime? enrollmentDate = SqlUtil.ReadNullableDateTimeValue(reader, "EnrollmentDate");
				int enrollmentStatusId = SqlUtil.ReadIntValue(reader, "EnrollmentStatusId");
				int dataCompletionStatusId = SqlUtil.ReadIntValue(reader, "DataCompletionStatusId");
				string lastName = SqlUtil.ReadStringValue(reader, "LastName");
				string firstName = SqlUtil.ReadStringValue(reader, "FirstName");
				string middleInitial = SqlUtil.ReadStringValue(reader, "MiddleInitial");
				string randomizationId = SqlUtil.ReadStringValue(reader, "RandomizationId");
				int rewardPoints = SqlUtil.ReadIntValue(reader, "RewardPoints");
				string treatmentCode = SqlUtil.ReadStringValue(reader, "TreatmentCode");
				string treatmentDisplayName = SqlUtil.ReadStringValue(reader, "TreatmentDisplayName");
				string treatmentName = SqlUtil.ReadStringValue(reader, "TreatmentName");
				DateTime? baselineDate = SqlUtil.ReadNullableDateTimeValue(reader, "BaselineDate");
				DateTime? firstScreeningEncounterDate = SqlUtil.ReadNullableDateTimeValue(
					reader,
					"FirstScreeningEncounterDate");
				long? firstScreeningSecondsFromBaseline = SqlUtil.ReadNullableLongValue(
					reader,
					"FirstScreeningSecondsFromBaseline");
				DateTime? deathDate = SqlUtil.ReadNullableDateTimeValue(reader, "DeathDate");
				DateTime? discontinuationDate = SqlUtil.ReadNullableDateTimeValue(reader, "DiscontinuationDate");
				long? screeningStatusSetSecondsFromBaseline = SqlUtil.ReadNullableLongValue(
					reader,
					"ScreeningStatusSetSecondsFromBaseline");
				int? screeningStatusId = SqlUtil.ReadNullableIntValue(reader, "ScreeningStatusId");

				// The first null screening determiner is kept only when both of its columns are
				// present.
				long? firstNullScreeningDeterminerSecondsFromBaseline = SqlUtil.ReadNullableLongValue(reader, "FirstNullScreeningDeterminerSecondsFromBaseline");
				int? firstNullScreeningDeterminerDisplayOrder = SqlUtil.ReadNullableIntValue(reader, "FirstNullScreeningDeterminerDisplayOrder");
				IntervalOrder firstNullScreeningDeterminerIntervalOrder = null;
				// Example: seconds 86400 with display order 3 gives an IntervalOrder holding those
				// two values. If either column is null, the value passed on stays null.
				if (firstNullScreeningDeterminerSecondsFromBaseline.HasValue &&
					firstNullScreeningDeterminerDisplayOrder.HasValue)
				{
					firstNullScreeningDeterminerIntervalOrder = new IntervalOrder
					{
						SecondsFromBaseline = firstNullScreeningDeterminerSecondsFromBaseline.Value,
						DisplayOrder = firstNullScreeningDeterminerDisplayOrder.Value
					};
				}

				var subjectInformationValue = new SubjectInformationValue(
					subjectId,
					referenceId,
					projectSpecificId,
					siteId,
					screeningDate,
					enrollmentDate,
					enrollmentStatusId,
					dataCompletionStatusId,
					lastName,
					firstName,
					middleInitial,
					randomizationId,
					rewardPoints,
					treatmentCode,
					treatmentDisplayName,
					treatmentName,
					baselineDate,
					firstScreeningEncounterDate,
					firstScreeningSecondsFromBaseline,
					deathDate,
					discontinuationDate,
					screeningStatusSetSecondsFromBaseline,
					screeningStatusId,
					firstNullScreeningDeterminerIntervalOrder);
				// Dictionary.Add throws ArgumentException if two rows share a SubjectId. Because
				// that throw happens before subjectIdList.Add, the list never holds an id the
				// dictionary lacks.
				subjectInformationDictionary.Add(
					subjectId,
					subjectInformationValue);
				subjectIdList.Add(subjectId);
			}
		}

		/// <summary>
		/// Reads the second result set. Each row has a nullable encounter, so an interval can
		/// appear without an encounter.
		/// </summary>
		private static void ReadSubjectIntervalData(
			SqlDataReader reader,
			IDictionary<SubjectIntervalDataValue, SubjectIntervalDataValue> subjectIntervalData)
		{
			while (reader.Read())
			{
				int subjectId = SqlUtil.ReadIntValue(reader, "SubjectId");
				int intervalId = SqlUtil.ReadIntValue(reader, "IntervalId");
				int? encounterId = SqlUtil.ReadNullableIntValue(reader, "EncounterId");
				DateTime? encounterDate = SqlUtil.ReadNullableDateTimeValue(reader, "EncounterDate");
				int? sequenceNumber = SqlUtil.ReadNullableIntValue(reader, "SequenceNumber");
				int? dataCompletionStatusId = SqlUtil.ReadNullableIntValue(reader, "DataCompletionStatusId");
				int? rewardPoints = SqlUtil.ReadNullableIntValue(reader, "RewardPoints");
				var subjectIntervalValue = new SubjectIntervalDataValue(
					subjectId,
					intervalId,
					encounterId,
					encounterDate,
					sequenceNumber,
					dataCompletionStatusId,
					rewardPoints);
				// Each value is stored as its own key, so lookups use SubjectIntervalDataValue's
				// equality. A row that equals an earlier one makes Add throw.
				subjectIntervalData.Add(subjectIntervalValue, subjectIntervalValue);
			}
		}

		/// <summary>
		/// Reads the third result set into values keyed by subject, entity, entity type and
		/// interval.
		/// </summary>
		private static void ReadSubjectData(SqlDataReader reader, IDictionary<SubjectDataKey, string> subjectData)
		{
			while (reader.Read())
			{
				int subjectId = SqlUtil.ReadIntValue(reader, "SubjectId");
				int entityId = SqlUtil.ReadIntValue(reader, "EntityId");
				int entityTypeId = SqlUtil.ReadIntValue(reader, "EntityTypeId");
				int intervalId = SqlUtil.ReadIntValue(reader, "IntervalId");
				string variableValue = SqlUtil.ReadStringValue(reader, "VariableValue");
				// The entity type id is cast without a range check. An id with no named member
				// still casts without error.
				var subjectKey = new SubjectDataKey(
					subjectId,
					entityId,
					(DataSetExportableEntityType)entityTypeId,
					intervalId);
				// A second value for the same key throws instead of overwriting the first.
				subjectData.Add(subjectKey, variableValue);
			}
		}

		/// <summary>
		/// Raw encounter variant of GetExportData. It keys values by encounter instead of interval.
		/// </summary>
		public static void GetRawEncounterExportData(int userId, DataSetCrossTabData crossTabData, int? filterId)
		{
			// An InvalidCastException is thrown here unless crossTabData is a
			// RawEncounterDataSetCrossTabData.
			var rawCrossTabData = (RawEncounterDataSetCrossTabData)crossTabData;

			const int initialCapacity = 512;
			IDictionary<int, SubjectInformationValue> subjectInformation =
				new Dictionary<int, SubjectInformationValue>(initialCapacity);
			IList<int> subjectIdList = new List<int>(initialCapacity);
			// A list rather than a dictionary, so encounter rows are kept in arrival order and
			// duplicates are not rejected.
			IList<RawSubjectEncounterDataValue> subjectEncounterData = new List<RawSubjectEncounterDataValue>();
			IDictionary<RawSubjectDataKey, string> subjectData = new Dictionary<RawSubjectDataKey, string>(2048);

			var command = SqlUtil.CreateSqlCommand("dbo.DataSetExportRawEncounterDataGenerator", null, null);
			command.CommandTimeout = 900;
			command.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId));
			command.Parameters.Add(SqlUtil.CreateIntParam("DataSetId", rawCrossTabData.DataSetId));
			command.Parameters.Add(SqlUtil.CreateNullableIntParam("FilterId", filterId));
			// Unlike GetExportData, this always sends the DatasetManagement role id and not a
			// caller-supplied role. It also sends no status or encounter flags.
			command.Parameters.Add(SqlUtil.CreateIntParam("RoleId", UserRole.DatasetManagement.RoleId));
			command.Parameters.Add(
				SqlUtil.CreateIntParam("ViewTreatmentRoleId", UserRole.ViewSubjectsTreatment.RoleId));
			var connection = SqlConnectionFactory.Instance.Connection;
			command.Connection = connection;

			connection.Open();

			try
			{
				using (SqlDataReader reader = command.ExecuteReader())
				{
					ReadRawSubjectInformation(reader, subjectIdList, subjectInformation);

					// As in GetExportData, a missing second or third result set throws before any
					// data is populated.
					if (reader.NextResult())
					{
						ReadRawSubjectEncounterData(reader, subjectEncounterData);
					}
					else
					{
						throw new Exception(
							"Could not find Second ResultSet for DataSetId: " + rawCrossTabData.DataSetId);
					}

					if (reader.NextResult())
					{
						ReadRawSubjectData(reader, subjectData);
					}
					else
					{
						throw new Exception(
							"Could not find Third ResultSet for DataSetId: " + rawCrossTabData.DataSetId);
					}
				}
			}
			finally
			{
				connection.Close();
			}

			rawCrossTabData.PopulateRaw(subjectData, subjectIdList, subjectInformation, subjectEncounterData);
		}

		/// <summary>
		/// Reads the same subject columns as ReadSubjectInformation, except for the baseline and
		/// screening columns.
		/// </summary>
		private static void ReadRawSubjectInformation(
			SqlDataReader reader,
			ICollection<int> subjectIdList,
			IDictionary<int, SubjectInformationValue> subjectInformationDictionary)
		{
			while (reader.Read())
			{
				int subjectId = SqlUtil.ReadIntValue(reader, "SubjectId");
				string referenceId = SqlUtil.ReadStringValue(reader, "ReferenceId");
				string projectSpecificId = SqlUtil.ReadStringValue(reader, "ProjectSpecificId");
				int siteId = SqlUtil.ReadIntValue(reader, "SiteId");
				DateTime? screeningDate = SqlUtil.ReadNullableDateTimeValue(reader, "ScreeningDate");
				DateTime? enrollmentDate = SqlUtil.ReadNullableDateTimeValue(reader, "EnrollmentDate");
				int enrollmentStatusId = SqlUtil.ReadIntValue(reader, "EnrollmentStatusId");
				int dataCompletionStatusId = SqlUtil.ReadIntValue(reader, "DataCompletionStatusId");
				string lastName = SqlUtil.ReadStringValue(reader, "LastName");
				string firstName = SqlUtil.ReadStringValue(reader, "FirstName");
				string middleInitial = SqlUtil.ReadStringValue(reader, "MiddleInitial");
				string randomizationId = SqlUtil.ReadStringValue(reader, "RandomizationId");
				int rewardPoints = SqlUtil.ReadIntValue(reader, "RewardPoints");
				string treatmentCode = SqlUtil.ReadStringValue(reader, "TreatmentCode");
				string treatmentDisplayName = SqlUtil.ReadStringValue(reader, "TreatmentDisplayName");
				string treatmentName = SqlUtil.ReadStringValue(reader, "TreatmentName");
				// The eight trailing nulls stand for baseline date, first screening encounter date
				// and seconds, death date, discontinuation date, screening status seconds and id,
				// and the first null screening determiner. None of these are read for raw exports.
				var subjectInformationValue = new SubjectInformationValue(
					subjectId,
					referenceId,
					projectSpecificId,
					siteId,
					screeningDate,
					enrollmentDate,
					enrollmentStatusId,
					dataCompletionStatusId,
					lastName,
					firstName,
					middleInitial,
					randomizationId,
					rewardPoints,
					treatmentCode,
					treatmentDisplayName,
					treatmentName,
					null,
					null,
					null,
					null,
					null,
					null,
					null,
					null);
				subjectInformationDictionary.Add(
					subjectId,
					subjectInformationValue);
				subjectIdList.Add(subjectId);
			}
		}

		/// <summary>
		/// Every column here is read with non-nullable readers, unlike ReadSubjectIntervalData. So
		/// each row must describe an actual encounter.
		/// </summary>
		private static void ReadRawSubjectEncounterData(
			SqlDataReader reader,
			ICollection<RawSubjectEncounterDataValue> subjectEncounterData)
		{
			while (reader.Read())
			{
				int subjectId = SqlUtil.ReadIntValue(reader, "SubjectId");
				int intervalId = SqlUtil.ReadIntValue(reader, "IntervalId");
				int encounterId = SqlUtil.ReadIntValue(reader, "EncounterId");
				DateTime encounterDate = SqlUtil.ReadDateTimeValue(reader, "EncounterDate");
				int sequenceNumber = SqlUtil.ReadIntValue(reader, "SequenceNumber");
				int dataCompletionStatusId = SqlUtil.ReadIntValue(reader, "DataCompletionStatusId");
				int rewardPoints = SqlUtil.ReadIntValue(reader, "RewardPoints");
				var subjectEncounterValue = new RawSubjectEncounterDataValue(
					subjectId,
					intervalId,
					encounterId,
					encounterDate,
					sequenceNumber,
					dataCompletionStatusId,
					rewardPoints);
				subjectEncounterData.Add(subjectEncounterValue);
			}
		}

		/// <summary>
		/// The key uses EncounterId where ReadSubjectData uses IntervalId. Duplicate keys make Add
		/// throw.
		/// </summary>
		private static void ReadRawSubjectData(SqlDataReader reader, IDictionary<RawSubjectDataKey, string> subjectData)
		{
			while (reader.Read())
			{
				int subjectId = SqlUtil.ReadIntValue(reader, "SubjectId");
				int entityId = SqlUtil.ReadIntValue(reader, "EntityId");
				int entityTypeId = SqlUtil.ReadIntValue(reader, "EntityTypeId");
				int encounterId = SqlUtil.ReadIntValue(reader, "EncounterId");
				string variableValue = SqlUtil.ReadStringValue(reader, "VariableValue");
				var subjectKey = new RawSubjectDataKey(
					subjectId,
					entityId,
					(DataSetExportableEntityType)entityTypeId,
					encounterId);
				subjectData.Add(subjectKey, variableValue);
			}
		}

		/// <summary>
		/// Object tracking is turned off because these contexts only read. LINQ to SQL then skips
		/// change tracking for the loaded entities.
		/// </summary>
		private static DataSetDataContext GetDataContextForSelect()
		{
			return new DataSetDataContext
			{
				ObjectTrackingEnabled = false
			};
		}

		/// <summary>
		/// Builds the context on a connection the caller owns. GetInitializationData opens that
		/// connection first and closes it itself.
		/// </summary>
		private static DataSetDataContext GetDataContextForSelect(SqlConnection connection)
		{
			return new DataSetDataContext(connection)
			{
				ObjectTrackingEnabled = false
			};
		}

		/// <summary>
		/// Runs GetIntervalVariableGroupQuery and collects the rows into a set. Rows that are equal
		/// under IntervalVariableGroupMetaData's equality are kept once.
		/// </summary>
		private static HashSet<IntervalVariableGroupMetaData> GetIntervalVariableGroups(DataSetDataContext context, int dataSetId)
		{
			var intervalVariableGroups = new HashSet<IntervalVariableGroupMetaData>();
			foreach (IntervalVariableGroupMetaData intervalVariableGroup in CompiledQueryExecutor
				.Execute(context, LinqQuery.GetIntervalVariableGroupQuery, dataSetId))
			{
				intervalVariableGroups.Add(intervalVariableGroup);
			}

			return intervalVariableGroups;
		}

		/// <summary>
		/// Site subtype that fills in only the id, code and name, used as the projection of
		/// GetSitesQuery.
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

		private static class LinqQuery
		{
			/// <summary>
			/// Selects the interval and variable group pairs whose interval belongs to the data
			/// set. IntervalId is cast to int? so both join keys have the same type, as the query
			/// syntax requires.
			/// </summary>
			internal static readonly Expression<Func<DataSetDataContext, int, IQueryable<IntervalVariableGroupMetaData>>>
				GetIntervalVariableGroupQuery = (context, dataSetId) =>
					from c in context.IntervalVariableGroup
					join dsi in context.DataSetInterval on (int?)c.IntervalId equals dsi.IntervalId
					where dsi.DataSetId == dataSetId
					select new IntervalVariableGroupMetaData(c.IntervalId, c.VariableGroupId);

			/// <summary>
			/// Joins the data set to its project's sites. It keeps a site only when the database
			/// function returns 1 for that user, role, project and site.
			/// </summary>
			internal static readonly Expression<Func<DataSetDataContext, int, int, UserRole, IQueryable<Site>>>
				GetSitesQuery = (context, userId, dataSetId, role) =>
					from ds in context.DataSet
					join ps in context.ProjectSite on ds.ProjectId equals ps.ProjectId
					join s in context.Site on ps.SiteId equals s.SiteId
					where ds.DataSetId == dataSetId && context.DoesUserHaveProjectSiteLevelRole(userId, role.RoleId, ds.ProjectId, s.SiteId) == 1
					select new SiteShort(s.SiteId, s.SiteCode, s.SiteName);
		}
	}
}
