/*
 * Reads and writes data set records by running stored procedures. Each method builds a SqlCommand,
 * adds parameters through SqlUtil, and then either fills a typed table with a SqlDataAdapter, runs
 * a non-query, or reads rows with a SqlDataReader. Methods that take a SqlConnection never open it
 * themselves, so a caller can share one connection across several fills. Delete, Copy and the two
 * output generators take a connection from SqlConnectionFactory and close it in a finally block.
 * Each output generator reads three result sets in a fixed order into lists and hashtables, and
 * only then hands them to the cross-tab object.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using CymeVik.Business.DataSets.Export;
using CymeVik.Common.Core.Configuration;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Data.Core;
using CymeVik.Data.Xsd;

namespace CymeVik.Data.Dao
{
	public sealed class DataSetDAO
	{
        /// <summary>
        /// Private, so no instance can be created; every member of the class is static and is
        /// called on the type.
        /// </summary>
        private DataSetDAO()
        {
        }

        /// <summary>
        /// Fills the DataSet table of a new typed data set with the project's rows. No Open call is
        /// needed: SqlDataAdapter.Fill opens a closed connection and closes it again afterwards. A
        /// project with no data sets gives back an empty table rather than null.
        /// </summary>
        public static DataSetDataSet SelectListData(int projectId)
        {
            SqlCommand selectQuery = SqlUtil.CreateSqlCommand("dbo.DataSetListSelect");

            selectQuery.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId, false));

            SqlDataAdapter adapter = new SqlDataAdapter();
            
            adapter.SelectCommand = selectQuery;
            adapter.SelectCommand.Connection = SqlConnectionFactory.Instance.Connection;

            DataSetDataSet dataSet = new DataSetDataSet();

            // Fill targets the typed table by name, so rows land in the DataSet table rather than
            // in a new table named Table. By default, any returned column that the typed table
            // lacks is added to it.
            adapter.Fill(dataSet, dataSet.DataSet.TableName);

            return dataSet;
        }

		/// <summary>
		/// Same shape as SelectListData, but for a single data set id and on a connection the
		/// caller owns. Fill leaves the connection in the state it found it, so an already open
		/// connection stays open for the caller's next query.
		/// </summary>
		public static DataSetDataSet SelectData(
            SqlConnection connection, int dataSetId)
		{
            SqlCommand selectQuery = SqlUtil.CreateSqlCommand("dbo.DataSetSelect");

            selectQuery.Parameters.Add(SqlUtil.CreateIntParam("DataSetId", dataSetId, false));
			SqlDataAdapter adapter = new SqlDataAdapter();
            
            adapter.SelectCommand = selectQuery;
            adapter.SelectCommand.Connection = connection;

            DataSetDataSet dataSet = new DataSetDataSet();

            adapter.Fill(dataSet, dataSet.DataSet.TableName);

			return dataSet;
		}

		/// <summary>
		/// Deletes one data set through DataSetDelete. The finally block closes the connection
		/// whether the call succeeds, raises a SqlException, or fails in another way. Only a
		/// SqlException goes to SqlUtil.HandleSqlException; other exceptions propagate once the
		/// connection is closed.
		/// </summary>
		public static void Delete(int dataSetId)
		{
			SqlConnection connection = SqlConnectionFactory.Instance.Connection;
            SqlCommand deleteCommand = CreateDeleteCommand(connection, dataSetId);

			try
			{
				connection.Open();

				deleteCommand.ExecuteNonQuery();
			}
			catch(SqlException sqlEx)
			{
                SqlUtil.HandleSqlException(sqlEx);
			}
			finally
			{
				connection.Close();
			}
		}

        /// <summary>
        /// Runs DataSetCopy on the given source id and records lastUpdateUserId as the user making
        /// the change. Nothing is returned, so any id created for the copy stays in the database.
        /// The open, execute and close steps follow the same pattern as Delete.
        /// </summary>
        public static void Copy(int dataSetIdToCopy, int lastUpdateUserId)
        {
            SqlCommand copyCommand = SqlUtil.CreateSqlCommand("dbo.DataSetCopy");
            
            copyCommand.Parameters.Add(SqlUtil.CreateIntParam("DataSetIdToCopy", dataSetIdToCopy, false));
            copyCommand.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", lastUpdateUserId, false));

            SqlConnection connection = SqlConnectionFactory.Instance.Connection;

            copyCommand.Connection = connection;

            try
            {
                connection.Open();

                copyCommand.ExecuteNonQuery();
            }
            catch(SqlException sqlEx)
            {
                SqlUtil.HandleSqlException(sqlEx);
            }
            finally
            {
                connection.Close();
            }

        }

		/// <summary>
		/// Writes changed rows of the DataSet table back to the database. Update runs DataSetInsert
		/// for each Added row and DataSetUpdate for each Modified row, and it opens the caller's
		/// connection if that connection is closed. No DeleteCommand is set, so the table must hold
		/// no Deleted rows, or Update throws InvalidOperationException. By default, each row that
		/// is written successfully has its changes accepted.
		/// </summary>
		public static void UpdateData(SqlConnection connection, DataSetDataSet updateDataSet)
		{
			SqlDataAdapter adapter = new SqlDataAdapter();

			adapter.InsertCommand = CreateInsertCommand(connection);
			adapter.UpdateCommand = CreateUpdateCommand(connection);

			try
			{
				// Only a SqlException is routed to the helper. Other failures, such as a
				// DBConcurrencyException when a row affects no records, propagate to the caller.
				adapter.Update(updateDataSet, updateDataSet.DataSet.TableName);
			}
			catch (SqlException sqlEx)
			{
                SqlUtil.HandleSqlException(sqlEx);
			}
        }

		/// <summary>
		/// Builds the command that UpdateData runs once for each Added row. Unlike the select and
		/// delete builders, no parameter gets a value here, so each value has to come from the row
		/// being written. The parameter names must match those declared by DataSetInsert.
		/// </summary>
		private static SqlCommand CreateInsertCommand(SqlConnection connection)
		{
            SqlCommand insertCommand = SqlUtil.CreateSqlCommand("dbo.DataSetInsert");

			// DataSetId and LastUpdateDate are the only parameters created with true as the last
			// argument. The update builder below differs from this one only in passing false for
			// DataSetId.
			insertCommand.Parameters.Add(SqlUtil.CreateIntParam("DataSetId", true));
            insertCommand.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", false));
            insertCommand.Parameters.Add(SqlUtil.CreateIntParam("FilterId", false));
            insertCommand.Parameters.Add(SqlUtil.CreateIntParam("OutputIntervalGroupId", false));
            insertCommand.Parameters.Add(SqlUtil.CreateVarcharParam("DataSetName", 80, false));
            insertCommand.Parameters.Add(SqlUtil.CreateTinyIntParam("IncludeOnlyEnrolledSubjects", false));
			insertCommand.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", false));
			insertCommand.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", true));
            
			insertCommand.Connection = connection;

			return insertCommand;
		}

		/// <summary>
		/// Builds the command that UpdateData runs for each Modified row. Its parameter list
		/// mirrors the insert command, including the length of 80 for DataSetName.
		/// </summary>
		private static SqlCommand CreateUpdateCommand(SqlConnection connection)
		{
			SqlCommand updateCommand = SqlUtil.CreateSqlCommand("dbo.DataSetUpdate");

            updateCommand.Parameters.Add(SqlUtil.CreateIntParam("DataSetId", false));
			updateCommand.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", false));
			updateCommand.Parameters.Add(SqlUtil.CreateIntParam("FilterId", false));
			updateCommand.Parameters.Add(SqlUtil.CreateIntParam("OutputIntervalGroupId", false));
            updateCommand.Parameters.Add(SqlUtil.CreateVarcharParam("DataSetName", 80, false));
            updateCommand.Parameters.Add(SqlUtil.CreateTinyIntParam("IncludeOnlyEnrolledSubjects", false));
			updateCommand.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", false));
			updateCommand.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", true));

			updateCommand.Connection = connection;

			return updateCommand;
		}

		/// <summary>
		/// Binds the id when the command is built, unlike the insert and update builders, because
		/// Delete runs this command once for a single known data set.
		/// </summary>
		private static SqlCommand CreateDeleteCommand(SqlConnection connection, int dataSetId)
		{
            SqlCommand deleteCommand = SqlUtil.CreateSqlCommand("dbo.DataSetDelete");

			deleteCommand.Parameters.Add(SqlUtil.CreateIntParam("DataSetId", dataSetId, false));
            deleteCommand.Connection = connection;
            
			return deleteCommand;
		}

        /// <summary>
        /// Fills the SiteMetaData table of metaData.MetaDataDS. Besides the user and data set ids,
        /// it sends the integer value of UserRoleEnum.DATASET_MANAGEMENT as RoleId, the same role
        /// that both output generators pass. Fill appends rows, so calling it twice on one metadata
        /// object adds the rows again unless the table has a primary key to merge on.
        /// </summary>
        public static void SelectOutputMetaDataSite(
            SqlConnection connection, int userId, int dataSetId,
            DataSetOutputMetaData metaData)
        {
            SqlCommand selectSiteInfoCommand =
                SqlUtil.CreateSqlCommand("dbo.DataSetOutputMetaDataSiteSelect");
            selectSiteInfoCommand.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId, false));
            selectSiteInfoCommand.Parameters.Add(SqlUtil.CreateIntParam("DataSetId", dataSetId, false));

            selectSiteInfoCommand.Parameters.Add(SqlUtil.CreateIntParam(
                "RoleId", UserRoleEnum.DATASET_MANAGEMENT.IntValue, false));

            SqlDataAdapter siteInfoAdapter = new SqlDataAdapter();
            siteInfoAdapter.SelectCommand = selectSiteInfoCommand;
            siteInfoAdapter.SelectCommand.Connection = connection;

            siteInfoAdapter.Fill(metaData.MetaDataDS, metaData.MetaDataDS.SiteMetaData.TableName);
        }


        /// <summary>
        /// Fills the VariableMedicationMetaData table on the caller's connection. Like the
        /// interval, output-variable, input-variable and data-set-interval loaders below, it needs
        /// only the data set id and leaves the connection in the state it found it.
        /// </summary>
        public static void SelectOutputMetaDataVariable(
            SqlConnection connection, int dataSetId, 
            DataSetOutputMetaData metaData)
        {
            SqlCommand selectVariableCommand =
                SqlUtil.CreateSqlCommand("dbo.DataSetOutputMetaDataVariableMedicationSelect");
            selectVariableCommand.Parameters.Add(SqlUtil.CreateIntParam("DataSetId", dataSetId, false));
            
            SqlDataAdapter variableAdapter = new SqlDataAdapter();
            variableAdapter.SelectCommand = selectVariableCommand;
            variableAdapter.SelectCommand.Connection = connection;

            variableAdapter.Fill(metaData.MetaDataDS, metaData.MetaDataDS.VariableMedicationMetaData.TableName);
        }

        /// <summary>
        /// Loads the interval metadata into its own table in the same MetaDataDS.
        /// </summary>
        public static void SelectOutputMetaDataInterval(
            SqlConnection connection, int dataSetId,
            DataSetOutputMetaData metaData)
        {
            SqlCommand selectIntervalCommand =
                SqlUtil.CreateSqlCommand("dbo.DataSetOutputMetaDataIntervalSelect");
            selectIntervalCommand.Parameters.Add(SqlUtil.CreateIntParam("DataSetId", dataSetId, false));

            SqlDataAdapter intervalAdapter = new SqlDataAdapter();
            intervalAdapter.SelectCommand = selectIntervalCommand;
            intervalAdapter.SelectCommand.Connection = connection;

            intervalAdapter.Fill(metaData.MetaDataDS, metaData.MetaDataDS.IntervalMetaData.TableName);
        }

        /// <summary>
        /// Each of these loaders writes to a different table of one shared MetaDataDS, so the
        /// caller collects all the metadata for a data set in a single object.
        /// </summary>
        public static void SelectOutputMetaDataOutputVariable(
            SqlConnection connection, int dataSetId,
            DataSetOutputMetaData metaData)
        {
            SqlCommand selectOutputVariableCommand =
                SqlUtil.CreateSqlCommand("dbo.DataSetOutputMetaDataOutputVariableSelect");
            selectOutputVariableCommand.Parameters.Add(SqlUtil.CreateIntParam("DataSetId", dataSetId, false));

            SqlDataAdapter outputVariableAdapter = new SqlDataAdapter();
            outputVariableAdapter.SelectCommand = selectOutputVariableCommand;
            outputVariableAdapter.SelectCommand.Connection = connection;

            outputVariableAdapter.Fill(metaData.MetaDataDS, metaData.MetaDataDS.DataSetOutputVariable.TableName);
        }

        /// <summary>
        /// Fills DataSetInputVariable, keyed only by the data set id.
        /// </summary>
        public static void SelectOutputMetaDataInputVariable(
            SqlConnection connection, int dataSetId, 
            DataSetOutputMetaData metaData)
        {
            SqlCommand selectInputVariableCommand =
                SqlUtil.CreateSqlCommand("dbo.DataSetOutputMetaDataInputVariableSelect");
            selectInputVariableCommand.Parameters.Add(SqlUtil.CreateIntParam("DataSetId", dataSetId, false));

            SqlDataAdapter inputVariableAdapter = new SqlDataAdapter();
            inputVariableAdapter.SelectCommand = selectInputVariableCommand;
            inputVariableAdapter.SelectCommand.Connection = connection;

            inputVariableAdapter.Fill(metaData.MetaDataDS, metaData.MetaDataDS.DataSetInputVariable.TableName);
        }

        /// <summary>
        /// Fills DataSetInterval, keyed only by the data set id.
        /// </summary>
        public static void SelectOutputMetaDataDataSetInterval(
            SqlConnection connection, int dataSetId, 
            DataSetOutputMetaData metaData)
        {
            SqlCommand selectDataSetIntervalCommand =
                SqlUtil.CreateSqlCommand("dbo.DataSetOutputMetaDataDataSetIntervalSelect");
            selectDataSetIntervalCommand.Parameters.Add(SqlUtil.CreateIntParam("DataSetId", dataSetId, false));

            SqlDataAdapter dataSetIntervalAdapter = new SqlDataAdapter();
            dataSetIntervalAdapter.SelectCommand = selectDataSetIntervalCommand;
            dataSetIntervalAdapter.SelectCommand.Connection = connection;

            dataSetIntervalAdapter.Fill(metaData.MetaDataDS, metaData.MetaDataDS.DataSetInterval.TableName);
        }

        /// <summary>
        /// Runs DataSetOutputDataGenerator and reads its three result sets in order: subject
        /// information into a list, then subject interval data and subject data into hashtables.
        /// The two include flags are read from crossTabData.MetaData, so the metadata must be set
        /// before this method is called. The collections are assigned only after all three sets are
        /// read, so on any exception crossTabData keeps what it held before.
        /// </summary>
        public static void SelectOutputData(int userId, DataSetCrossTabData crossTabData)
        {
            bool doIncludeStatus = crossTabData.MetaData.DoesIncludeStatusInformation;
            bool doIncludeEncounterInfo = crossTabData.MetaData.DoesIncludeEncounterInformation;

            // These capacities only presize the collections; they put no limit on how many rows
            // can be read.
            IList subjectInfoList = new ArrayList(512);
            IDictionary subjectIntervalDataMap = new Hashtable(2063);
            IDictionary subjectDataMap = new Hashtable(2063);

            SqlCommand generateOutputDataCommand =
                SqlUtil.CreateSqlCommand("dbo.DataSetOutputDataGenerator");
            // The command timeout, in seconds, comes from the LongQueryCommandTimeout
            // configuration value instead of the ADO.NET default of 30; a value of zero would mean
            // no limit.
            generateOutputDataCommand.CommandTimeout = CymeVikWebConfigPropertiesFactory.GetApplicationInstance().LongQueryCommandTimeout;

            generateOutputDataCommand.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId, false));
            generateOutputDataCommand.Parameters.Add(SqlUtil.CreateIntParam("DataSetId", crossTabData.DataSetId, false));

            generateOutputDataCommand.Parameters.Add(SqlUtil.CreateIntParam("RoleId", UserRoleEnum.DATASET_MANAGEMENT.IntValue, false));

            generateOutputDataCommand.Parameters.Add(
                SqlUtil.CreateTinyIntParam("IncludeStatus", doIncludeStatus, false));
            generateOutputDataCommand.Parameters.Add(
                SqlUtil.CreateTinyIntParam("IncludeEncounterInfo", doIncludeEncounterInfo, false));

            SqlConnection sqlConnection = SqlConnectionFactory.Instance.Connection;

            generateOutputDataCommand.Connection = sqlConnection;

            // Open is called before the try block, so a failed Open never reaches the finally
            // block. Once the connection is open, the finally block closes it even when a read
            // fails or a result set is missing.
            sqlConnection.Open();
            try
            {
                // The using block disposes the reader before the finally block closes the
                // connection.
                using (SqlDataReader reader = generateOutputDataCommand.ExecuteReader())
                {
                    // Read in the Subject Information result set
                    ReadSubjectInformation(reader, subjectInfoList);

                    // NextResult moves to the next result set. A false result means the procedure
                    // returned fewer result sets than expected, which is treated as an error. A
                    // result set that is present but empty just reads no rows.
                    if (reader.NextResult())
                    {
                        // Read in the Subject Interval Data result set
                        ReadSubjectIntervalData(reader, subjectIntervalDataMap);
                    }
                    else
                    {
                        throw new CodeException("Could not find Second ResultSet for DataSetId: "
                            + crossTabData.DataSetId);
                    }

                    if (reader.NextResult())
                    {
                        // Read in the Subject Data result set
                        ReadSubjectData(reader, subjectDataMap);
                    }
                    else
                    {
                        throw new CodeException("Could not find Third ResultSet for DataSetId: "
                            + crossTabData.DataSetId);
                    }
                }
            }
            finally
            {
                sqlConnection.Close();
            }

            crossTabData.SubjectData = subjectDataMap;
            crossTabData.SubjectInformationList = subjectInfoList;
            crossTabData.SubjectIntervalData = subjectIntervalDataMap;
        }

        /// <summary>
        /// Reads every remaining row of the current result set into a SubjectInformationValue,
        /// keeping the order the procedure returns. The dates and screening fields are read as
        /// SqlDateTime, SqlInt64 and SqlInt32, types that can carry a database NULL, while the ids
        /// are plain ints.
        /// </summary>
        private static void ReadSubjectInformation(
            SqlDataReader reader, IList subjectInformationList)
        {
            while (reader.Read())
            {
                int subjectId = SqlUtil.ReadIntValue(reader, "SubjectId");
                string referenceId = SqlUtil.ReadStringValue(reader, "ReferenceId", false);
                string projectSpecificId = SqlUtil.ReadStringValue(reader, "ProjectSpecificId", false);
                int siteId = SqlUtil.ReadIntValue(reader, "SiteId");
                int enrollmentStatusId = SqlUtil.ReadIntValue(reader, "EnrollmentStatusId");
                string lastName = SqlUtil.ReadStringValue(reader, "LastName", false);
                string firstName = SqlUtil.ReadStringValue(reader, "FirstName", false);
                string middleInitial = SqlUtil.ReadStringValue(reader, "MiddleInitial", false);
                // The SubjectTreatmentCode column goes into subjectGroupCode, separate from the
                // TreatmentCode column read on the next line.
                string subjectGroupCode = SqlUtil.ReadStringValue(reader, "SubjectTreatmentCode", false);
                string treatmentCode = SqlUtil.ReadStringValue(reader, "TreatmentCode", false);
                string treatmentDisplayName = SqlUtil.ReadStringValue(reader, "TreatmentDisplayName", false);
                string treatmentName = SqlUtil.ReadStringValue(reader, "TreatmentName", false);
                SqlDateTime baselineDate = SqlUtil.ReadSqlDateTimeValue(reader, "BaselineDate");
                SqlDateTime derivedBaselineDate = SqlUtil.ReadSqlDateTimeValue(reader, "DerivedBaselineDate");
                SqlDateTime deathDate = SqlUtil.ReadSqlDateTimeValue(reader, "DeathDate");
                SqlDateTime discontinuationDate = SqlUtil.ReadSqlDateTimeValue(reader, "DiscontinuationDate");
                SqlInt64 screeningStatusSetSecondsFromBaseline = SqlUtil.ReadSqlInt64Value(reader, "ScreeningStatusSetSecondsFromBaseline");
                SqlInt32 screeningStatusId = SqlUtil.ReadSqlInt32Value(reader, "ScreeningStatusId");

                SubjectInformationValue subjectInfo = new SubjectInformationValue(
                    subjectId, referenceId, projectSpecificId, siteId, 
                    enrollmentStatusId, lastName, firstName, middleInitial, subjectGroupCode, treatmentCode,
                    treatmentDisplayName, treatmentName, baselineDate, derivedBaselineDate, deathDate,
                    discontinuationDate, screeningStatusSetSecondsFromBaseline, screeningStatusId);

                subjectInformationList.Add(subjectInfo);
            }
        }

        /// <summary>
        /// Keys each SubjectIntervalDataValue by itself, so any later lookup depends on how that
        /// type defines Equals and GetHashCode. If two rows produce equal keys, Hashtable.Add
        /// throws ArgumentException, which stops the whole read.
        /// </summary>
        private static void ReadSubjectIntervalData(
            SqlDataReader reader, IDictionary subjectIntervalData)
        {
            while (reader.Read())
            {
                int subjectId = SqlUtil.ReadIntValue(reader, "SubjectId");
                int intervalId = SqlUtil.ReadIntValue(reader, "IntervalId");
                SqlDateTime encounterDate = SqlUtil.ReadSqlDateTimeValue(reader, "EncounterDate");
                SqlInt32 dataCompletionStatusId = SqlUtil.ReadSqlInt32Value(reader, "DataCompletionStatusId");

                SubjectIntervalDataValue subjectIntervalDataValue = new SubjectIntervalDataValue(
                    subjectId, intervalId, encounterDate, dataCompletionStatusId);

                subjectIntervalData.Add(subjectIntervalDataValue, subjectIntervalDataValue);
            }
        }

        /// <summary>
        /// Uses the same self-keying as the interval data, with one value per subject, entity and
        /// interval row and the variable value kept as text. The entity type id is cast to
        /// EntityType without a check, so an id with no named member still produces an enum value.
        /// </summary>
        private static void ReadSubjectData(
            SqlDataReader reader, IDictionary subjectData)
        {
            while (reader.Read())
            {
                int subjectId = SqlUtil.ReadIntValue(reader, "SubjectId");
                int entityId = SqlUtil.ReadIntValue(reader, "EntityId");
                int entityTypeId = SqlUtil.ReadIntValue(reader, "EntityTypeId");
                int intervalId = SqlUtil.ReadIntValue(reader, "IntervalId");
                string variableValue = SqlUtil.ReadStringValue(reader, "VariableValue", false);
                SubjectDataValue subjectDataValue = new SubjectDataValue(
                    subjectId, entityId, (EntityType)entityTypeId, intervalId, variableValue);

                subjectData.Add(subjectDataValue, subjectDataValue);
            }
        }

        /// <summary>
        /// Raw encounter variant of SelectOutputData. crossTabData must be a
        /// RawEncounterDataSetCrossTabData, or the cast throws InvalidCastException before any
        /// query runs. It sends no include flags, reads encounters into a plain list instead of a
        /// map, and needs at least three result sets in order. As in SelectOutputData, the results
        /// are assigned only after every set is read.
        /// </summary>
        public static void SelectRawEncounterOutputData(int userId, DataSetCrossTabData crossTabData)
        {
            RawEncounterDataSetCrossTabData rawCrossTabData = (RawEncounterDataSetCrossTabData)crossTabData;

            IList subjectInfoList = new ArrayList(512);
            IList subjectEncounterList = new ArrayList(2048);
            IDictionary subjectDataMap = new Hashtable(2048);

            SqlCommand generateOutputDataCommand =
                SqlUtil.CreateSqlCommand("dbo.DataSetOutputRawEncounterDataGenerator");
            generateOutputDataCommand.CommandTimeout = CymeVikWebConfigPropertiesFactory.GetApplicationInstance().LongQueryCommandTimeout;

            generateOutputDataCommand.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId, false));
            generateOutputDataCommand.Parameters.Add(SqlUtil.CreateIntParam("DataSetId", rawCrossTabData.DataSetId, false));

            generateOutputDataCommand.Parameters.Add(SqlUtil.CreateIntParam("RoleId", UserRoleEnum.DATASET_MANAGEMENT.IntValue, false));

            SqlConnection sqlConnection = SqlConnectionFactory.Instance.Connection;

            generateOutputDataCommand.Connection = sqlConnection;

            sqlConnection.Open();
            try
            {
                using (SqlDataReader reader = generateOutputDataCommand.ExecuteReader())
                {
                    // Read in the Subject Information result set
                    ReadRawSubjectInformation(reader, subjectInfoList);

                    if (reader.NextResult())
                    {
                        // Read in the Subject Encounter Data result set
                        ReadRawSubjectEncounterData(reader, subjectEncounterList);
                    }
                    else
                    {
                        throw new CodeException("Could not find Second ResultSet for DataSetId: "
                            + rawCrossTabData.DataSetId);
                    }

                    if (reader.NextResult())
                    {
                        // Read in the Subject Data result set
                        ReadRawSubjectData(reader, subjectDataMap);
                    }
                    else
                    {
                        throw new CodeException("Could not find Third ResultSet for DataSetId: "
                            + rawCrossTabData.DataSetId);
                    }
                }
            }
            finally
            {
                sqlConnection.Close();
            }

            rawCrossTabData.SubjectData = subjectDataMap;
            rawCrossTabData.SubjectInformationList = subjectInfoList;
            rawCrossTabData.SubjectEncounterList = subjectEncounterList;
        }

        /// <summary>
        /// The raw subject rows carry fewer columns than the full set. Enrollment status is
        /// therefore set to int.MinValue, and the four dates and both screening fields to their SQL
        /// Null values, because this reader reads none of those columns.
        /// </summary>
        private static void ReadRawSubjectInformation(
            SqlDataReader reader, IList subjectInformationList)
        {
            while (reader.Read())
            {
                int subjectId = SqlUtil.ReadIntValue(reader, "SubjectId");
                string referenceId = SqlUtil.ReadStringValue(reader, "ReferenceId", false);
                string projectSpecificId = SqlUtil.ReadStringValue(reader, "ProjectSpecificId", false);
                int siteId = SqlUtil.ReadIntValue(reader, "SiteId");
                string lastName = SqlUtil.ReadStringValue(reader, "LastName", false);
                string firstName = SqlUtil.ReadStringValue(reader, "FirstName", false);
                string middleInitial = SqlUtil.ReadStringValue(reader, "MiddleInitial", false);
                string subjectGroupCode = SqlUtil.ReadStringValue(reader, "SubjectTreatmentCode", false);
                string treatmentCode = SqlUtil.ReadStringValue(reader, "TreatmentCode", false);
                string treatmentDisplayName = SqlUtil.ReadStringValue(reader, "TreatmentDisplayName", false);
                string treatmentName = SqlUtil.ReadStringValue(reader, "TreatmentName", false);
                
                SubjectInformationValue subjectInfo = new SubjectInformationValue(
                    subjectId, referenceId, projectSpecificId, siteId, 
                    int.MinValue, lastName, firstName, middleInitial, subjectGroupCode, treatmentCode,
                    treatmentDisplayName, treatmentName, SqlDateTime.Null, SqlDateTime.Null, SqlDateTime.Null,
                    SqlDateTime.Null, SqlInt64.Null, SqlInt32.Null);

                subjectInformationList.Add(subjectInfo);
            }
        }

        /// <summary>
        /// Appends one RawSubjectEncounterDataValue per row to a list, so duplicate rows are all
        /// kept. EncounterDate is unwrapped with .Value; if the helper returns a null SqlDateTime,
        /// .Value throws SqlNullValueException and the whole read stops.
        /// </summary>
        private static void ReadRawSubjectEncounterData(
            SqlDataReader reader, IList subjectEncounterData)
        {
            while (reader.Read())
            {
                int subjectId = SqlUtil.ReadIntValue(reader, "SubjectId");
                int intervalId = SqlUtil.ReadIntValue(reader, "IntervalId");
                int encounterId = SqlUtil.ReadIntValue(reader, "EncounterId");
                DateTime encounterDate = SqlUtil.ReadSqlDateTimeValue(reader, "EncounterDate").Value;
                
                RawSubjectEncounterDataValue subjectEncounterDataValue = new RawSubjectEncounterDataValue(
                    subjectId, intervalId, encounterId, encounterDate);

                subjectEncounterData.Add(subjectEncounterDataValue);
            }
        }

        /// <summary>
        /// Like ReadSubjectData, but each row names an EncounterId rather than an IntervalId. Each
        /// RawSubjectDataValue is its own key, so a second row producing an equal key makes
        /// Hashtable.Add throw.
        /// </summary>
        private static void ReadRawSubjectData(
            SqlDataReader reader, IDictionary subjectData)
        {
            while (reader.Read())
            {
                int subjectId = SqlUtil.ReadIntValue(reader, "SubjectId");
                int entityId = SqlUtil.ReadIntValue(reader, "EntityId");
                int entityTypeId = SqlUtil.ReadIntValue(reader, "EntityTypeId");
                int encounterId = SqlUtil.ReadIntValue(reader, "EncounterId");
                string variableValue = SqlUtil.ReadStringValue(reader, "VariableValue", false);
                RawSubjectDataValue subjectDataValue = new RawSubjectDataValue(
                    subjectId, entityId, (EntityType)entityTypeId, encounterId, variableValue);

                subjectData.Add(subjectDataValue, subjectDataValue);
            }
        }
	}
}
