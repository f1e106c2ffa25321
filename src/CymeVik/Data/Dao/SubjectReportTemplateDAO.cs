/*
 * Loads report template lists and the per-subject values a template needs, and deletes templates,
 * all through stored procedures. SelectSubjectReportTemplateDependentValues reads one reader with
 * several result sets in a fixed order: variables, then encounters, then medications. It passes
 * that reader to three private readers that fill a dictionary and two collections, which end up
 * wrapped in a SubjectReportData. The list select fills the template table through its
 * connection-taking overload, and optionally the interval table on the same SqlContext connection.
 * Methods that open a factory connection themselves close it in a finally block.
 */
using CymeVik.Business.ProjectsNS.ReportTemplates;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Core;
using CymeVik.Data.Xsd;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace CymeVik.Data.Dao
{
	public static class SubjectReportTemplateDAO
	{
		/// <summary>
		/// With the default includeIntervals of false, only the SubjectReportTemplate table is
		/// filled and the interval command built here is never run. With true, the interval table
		/// of the same data set is filled as well.
		/// </summary>
		public static SubjectReportTemplateDataSet SelectListData(int projectId, bool includeIntervals = false)
		{
			var selectCommand = SqlUtil.CreateSqlCommand("dbo.SubjectReportTemplateIntervalListSelect");
			selectCommand.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));

			using (var context = new SqlContext(false))
			{
				// This calls the overload that takes a connection, so both fills use the one
				// context connection.
				var dataSet = SelectListData(context.Connection, projectId);
				if (includeIntervals)
				{
					var da = new SqlDataAdapter();
					da.SelectCommand = selectCommand;
					da.SelectCommand.Connection = context.Connection;
					da.Fill(dataSet.SubjectReportTemplateInterval);
				}
				return dataSet;
			}
		}

		/// <summary>
		/// The procedure answers through the HasEncounterReport parameter rather than a result set,
		/// so the command runs with ExecuteNonQuery and the value is read back from the parameter
		/// afterwards.
		/// </summary>
		public static bool DoesProjectHaveEncounterSubjectReports(int projectId)
		{
			var selectCommand = SqlUtil.CreateSqlCommand("dbo.SubjectReportTemplateDoesProjectHaveEncounterReportSelect");
			selectCommand.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
			// GetBoolFromOutputParameter reads this parameter back by the same name, so the two
			// names must stay equal.
			selectCommand.Parameters.Add(SqlUtil.CreateBitParam("HasEncounterReport", false, true));

			var connection = SqlConnectionFactory.Instance.Connection;
			selectCommand.Connection = connection;

			try
			{
				connection.Open();
				selectCommand.ExecuteNonQuery();

				return SqlUtil.GetBoolFromOutputParameter(selectCommand, "HasEncounterReport");
			}
			finally
			{
				connection.Close();
			}
		}

		/// <summary>
		/// encounterId may be null and is sent as a nullable parameter. The result combines the
		/// variables keyed by id, the encounters and the medications for one subject and template.
		/// </summary>
		public static SubjectReportData SelectSubjectReportTemplateDependentValues(
			int projectId,
			int subjectId,
			int? encounterId,
			int subjectReportTemplateId)
		{
			var variables = new Dictionary<int, ReportVariable>();
			var encounters = new EncounterCollection();
			var medications = new MedicationCollection();

			var selectCommand = SqlUtil.CreateSqlCommand("dbo.SubjectReportTemplateAliasValuesSelect");
			selectCommand.Parameters.Add(SqlUtil.CreateIntParam("SubjectReportTemplateId", subjectReportTemplateId));
			selectCommand.Parameters.Add(SqlUtil.CreateNullableIntParam("EncounterId", encounterId));
			selectCommand.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
			selectCommand.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId));

			var connection = SqlConnectionFactory.Instance.Connection;
			selectCommand.Connection = connection;
			try
			{
				connection.Open();
				// Result sets must arrive in order: variables, encounters, medications. Each
				// NextResult moves to the next set, and a missing set throws, so no partial
				// SubjectReportData is returned.
				using (SqlDataReader reader = selectCommand.ExecuteReader())
				{
					ReadVariableData(reader, variables);

					if (reader.NextResult())
					{
						ReadEncounterCollectionValues(reader, encounters);
					}
					else
					{
						throw new Exception(
							"Reader did not have Encounter Collection Data");
					}

					if (reader.NextResult())
					{
						ReadMedicationValues(reader, medications);
					}
					else
					{
						throw new Exception(
							"Reader did not have Medication Collection Data");
					}
				}
				return new SubjectReportData(encounters, medications, variables);
			}
			finally
			{
				// This closes the factory connection even when reading fails or a result set is
				// missing.
				connection.Close();
			}
		}

		/// <summary>
		/// Public so a caller holding a connection can fill on it. Fill opens a closed connection
		/// itself and closes it again afterwards.
		/// </summary>
		public static SubjectReportTemplateDataSet SelectListData(SqlConnection connection, int projectId)
		{
			var selectCommand = SqlUtil.CreateSqlCommand("dbo.SubjectReportTemplateListSelect");
			selectCommand.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));

			var da = new SqlDataAdapter();
			da.SelectCommand = selectCommand;
			da.SelectCommand.Connection = connection;
			var dataSet = new SubjectReportTemplateDataSet();
			da.Fill(dataSet.SubjectReportTemplate);
			return dataSet;
		}

		/// <summary>
		/// Reads until the current result set ends. Entries are stored by VariableId, so a repeated
		/// id overwrites the earlier entry instead of throwing.
		/// </summary>
		private static void ReadVariableData(
			SqlDataReader reader,
			IDictionary<int, ReportVariable> variables)
		{
			while (reader.Read())
			{
				var variableId = SqlUtil.ReadIntValue(reader, "VariableId");
				var variableTypeInt = SqlUtil.ReadIntValue(reader, "VariableTypeId");
				var alias = SqlUtil.ReadStringValue(reader, "VariableName");
				var description = SqlUtil.ReadStringValue(reader, "Description");
				var value = SqlUtil.ReadStringValue(reader, "VariableValue");
				var documentId = SqlUtil.ReadNullableGuidValue(reader, "DocumentId");
				var displayName = SqlUtil.ReadStringValue(reader, "DisplayName");
				var isMissingValue = SqlUtil.ReadBit(reader, "IsMissingValue");

				var definition = new VariableDefinition(alias, description);
				// The final false marks each variable from this result set as not part of an
				// encounter.
				var valueObject = new VariableValue(VariableType.GetByInt(variableTypeInt), displayName, value, documentId, isMissingValue, false);
				variables[variableId] = new ReportVariable(variableId, definition, valueObject);
			}
		}

		private static void ReadEncounterCollectionValues(
			SqlDataReader reader,
			EncounterCollection encounterCollection)
		{
			// The ListDictionary keys encounters by boxed EncounterId. Its indexer returns null
			// for an unseen id, which is how the first row of each encounter is found, and it
			// keeps encounters in the order their ids first appear.
			var encounterCollectionDictionary = new System.Collections.Specialized.ListDictionary();
			while (reader.Read())
			{
				var encounterId = SqlUtil.ReadIntValue(reader, "EncounterId");
				var encounter = (Encounter) encounterCollectionDictionary[encounterId];
				// Date, baseline flag and interval type come only from an encounter's first row;
				// later rows add variables only. Example: rows with encounter ids 5, 5, 7 give two
				// encounters, with 5 holding two variables and 7 holding one.
				if (encounter == null)
				{
					var encounterDate = SqlUtil.ReadDateTimeValue(reader, "EncounterDate");
					var isBaseline = SqlUtil.ReadBit(reader, "IsBaseline");
					// The integer is cast straight to IntervalType, so an id outside the enum
					// still yields a value rather than an error.
					IntervalType intervalType = (IntervalType)SqlUtil.ReadIntValue(reader, "IntervalTypeId");

					encounter = new Encounter(
						encounterDate,
						isBaseline,
						intervalType,
						new Dictionary<int, ReportVariable>());
					encounterCollectionDictionary.Add(encounterId, encounter);
				}

				var variableId = SqlUtil.ReadIntValue(reader, "VariableId");
				var variableTypeInt = SqlUtil.ReadIntValue(reader, "VariableTypeId");
				var value = SqlUtil.ReadStringValue(reader, "VariableValue");
				var documentId = SqlUtil.ReadNullableGuidValue(reader, "DocumentId");
				// DisplayName is read with returnNull: true here but without it in
				// ReadVariableData, so the two readers can treat a NULL display name differently.
				var displayName = SqlUtil.ReadStringValue(reader, "DisplayName", returnNull: true);
				var isMissingValue = SqlUtil.ReadBit(reader, "IsMissingValue");
				var isPartOfEncounter = SqlUtil.ReadBit(reader, "IsPartOfEncounter");

				var variableValue = new VariableValue(
					VariableType.GetByInt(variableTypeInt),
					displayName,
					value,
					documentId, 
					isMissingValue,
					isPartOfEncounter);
				// Encounter variables carry a null definition and only a value, and a repeated
				// variable id within one encounter overwrites the earlier one.
				encounter.Variables[variableId] = new ReportVariable(variableId, null, variableValue);
				
			}
			// Encounters are added all at once after the loop, in first-appearance order.
			encounterCollection.Add(encounterCollectionDictionary.Values);
		}

		/// <summary>
		/// One Medication is built per row, in row order; EndDate and AdministrationRouteId are the
		/// two columns read as nullable.
		/// </summary>
		private static void ReadMedicationValues(
			SqlDataReader reader,
			MedicationCollection medications)
		{
			while (reader.Read())
			{
				int? administrationRouteId = SqlUtil.ReadNullableIntValue(reader, "AdministrationRouteId");
				string description = SqlUtil.ReadStringValue(reader, "Description");
				double dose = SqlUtil.ReadDoubleValue(reader, "Dose");
				DateTime? endDate = SqlUtil.ReadNullableDateTimeValue(reader, "EndDate");
				string genericName = SqlUtil.ReadStringValue(reader, "GenericName");
				DateTime beginDate = SqlUtil.ReadDateTimeValue(reader, "BeginDate");
				double timesPerDay = SqlUtil.ReadDoubleValue(reader, "TimesPerDay");
				string tradeName = SqlUtil.ReadStringValue(reader, "TradeName");
				string unitOfMeasure = SqlUtil.ReadStringValue(reader, "UnitOfMeasure");
				string indication = SqlUtil.ReadStringValue(reader, "Indication");
				string note = SqlUtil.ReadStringValue(reader, "Note");

				var medication = new Medication(tradeName, genericName, description, indication, beginDate, endDate, dose, unitOfMeasure, timesPerDay, administrationRouteId, note);
				medications.Add(medication);
			}
		}

		/// <summary>
		/// Only SqlException goes to the helper and other exceptions propagate, while the finally
		/// block closes the connection in every case.
		/// </summary>
		public static void Delete(int subjectReportTemplateId)
		{
			var connection = SqlConnectionFactory.Instance.Connection;
			var command = CreateDeleteCommand(connection, subjectReportTemplateId);

			try
			{
				connection.Open();
				command.ExecuteNonQuery();
			}
			catch (SqlException e)
			{
				SqlUtil.HandleSqlException(e);
			}
			finally
			{
				connection.Close();
			}
		}

		/// <summary>
		/// The command takes the caller's connection so that Delete can open and close it around
		/// execution.
		/// </summary>
		private static SqlCommand CreateDeleteCommand(SqlConnection connection, int subjectReportTemplateId)
		{
			var deleteCommand = SqlUtil.CreateSqlCommand("dbo.SubjectReportTemplateDelete");
			deleteCommand.Parameters.Add(SqlUtil.CreateIntParam("SubjectReportTemplateId", subjectReportTemplateId));
			deleteCommand.Connection = connection;
			return deleteCommand;
		}


	}
}
