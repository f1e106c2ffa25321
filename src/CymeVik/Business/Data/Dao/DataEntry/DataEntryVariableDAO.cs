/*
 * Loads variable definitions for data entry from two stored procedures: one returns a single
 * variable by id and optional revision, and the other returns a list filtered by customer,
 * project, current-revision flag, optional interval and active flag. Both methods build the
 * command, open a SqlContext from the caller's context, run a reader and pass each row to
 * ReadVariableDataFromReader. Because both procedures share that one mapper, each must return
 * every column it names, with matching column names. The result is a flat definition object filled
 * from a single row, with no further queries per variable.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Core;

namespace CymeVik.Business.Data.Dao.DataEntry
{
	// This DAO returns a special DataEntryVariableDefinition. It's used to make a Variable List ItemTemplate repeater as fast as possible.
	public static class DataEntryVariableDAO
	{
		/// <summary>
		/// Reads only the first row the procedure returns and ignores any others. A null revision
		/// is sent as a database null, so the procedure chooses which revision to return.
		/// </summary>
		internal static DataEntryVariableDefinition GetVariable(int variableId, int? revision, SqlContext context)
		{
			SqlCommand command = SqlUtil.CreateSqlCommand("dbo.VariableForDataEntrySelect");
			command.Parameters.Add(SqlUtil.CreateIntParam("VariableId", variableId));
			command.Parameters.Add(SqlUtil.CreateNullableIntParam("Revision", revision));

			// ReSharper disable once UseUsingDeclaration
			using (SqlContext sql = new SqlContext(context, false))
			{
				sql.InitializeCommand(command);

				using (SqlDataReader reader = command.ExecuteReader())
				{
					if (reader.Read())
					{
						// Returning from inside both using blocks still disposes the reader and
						// the SqlContext before the caller gets the definition.
						return ReadVariableDataFromReader(reader);
					}
				}
			}

			// Reached only when the reader returned no row, so callers must handle a null result.
			return null;
		}

		/// <summary>
		/// Each row becomes one definition, kept in the order the procedure returns them; no rows
		/// gives an empty list, never null. A null intervalId is sent as a database null, and the
		/// two bools are sent as bit parameters.
		/// </summary>
		internal static List<DataEntryVariableDefinition> GetVariables(int customerId, int projectId, bool currentRevisionOnly, int? intervalId, bool activeOnly, SqlContext context)
		{
			SqlCommand command = SqlUtil.CreateSqlCommand("dbo.VariableForDataEntryListSelect");
			command.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", customerId));
			command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
			command.Parameters.Add(SqlUtil.CreateBitParam("CurrentRevisionOnly", currentRevisionOnly));
			command.Parameters.Add(SqlUtil.CreateNullableIntParam("IntervalId", intervalId));
			command.Parameters.Add(SqlUtil.CreateBitParam("ActiveOnly", activeOnly));

			// ReSharper disable once UseUsingDeclaration
			using (SqlContext sql = new SqlContext(context, false))
			{
				sql.InitializeCommand(command);

				List<DataEntryVariableDefinition> variables = new List<DataEntryVariableDefinition>();

				using (SqlDataReader reader = command.ExecuteReader())
				{
					while (reader.Read())
					{
						DataEntryVariableDefinition variable = ReadVariableDataFromReader(reader);

						variables.Add(variable);
					}

					// Every row has already been read into the list, so closing the reader when
					// this returns loses nothing.
					return variables;
				}
			}
		}

		/// <summary>
		/// Maps the reader's current row, so the caller must already have called Read and gotten
		/// true. Several properties take columns with other names: Code comes from DataExportName,
		/// External from IsExternal, Category from CategoryId and RequiredType from RequiredTypeId.
		/// Layout sizes such as widths, indent and decimal points are nullable ints, so a database
		/// null stays null instead of becoming zero.
		/// </summary>
		private static DataEntryVariableDefinition ReadVariableDataFromReader(SqlDataReader reader)
		{
			// Category and RequiredType are plain enum casts, so a column value with no matching
			// member gives an undefined enum value without an error. VariableType is looked up
			// through GetByInt instead, and VariableIdentity is cast from int to the Identity
			// type.
			return new DataEntryVariableDefinition
			{
				VariableIdentity = (CymeVik.Common.Core.DataTypes.Identity)SqlUtil.ReadIntValue(reader, "VariableIdentity"),
				VariableId = SqlUtil.ReadIntValue(reader, "VariableId"),
				Revision = SqlUtil.ReadIntValue(reader, "Revision"),
				AllowDoubleDataEntry = SqlUtil.ReadBit(reader, "AllowDoubleDataEntry"),
				AnswerControlSuffix = SqlUtil.ReadStringValue(reader, "AnswerControlSuffix", true),
				AnswerWidth = SqlUtil.ReadNullableIntValue(reader, "AnswerWidth"),
				Code = SqlUtil.ReadStringValue(reader, "DataExportName", true),
				Category = (VariableGroupCategory)SqlUtil.ReadIntValue(reader, "CategoryId"),
				CssClass = SqlUtil.ReadStringValue(reader, "CssClass", true),
				SmallCssClass = SqlUtil.ReadStringValue(reader, "SmallCssClass", true),
				MediumCssClass = SqlUtil.ReadStringValue(reader, "MediumCssClass", true),
				LargeCssClass = SqlUtil.ReadStringValue(reader, "LargeCssClass", true),
				ExtraLargeCssClass = SqlUtil.ReadStringValue(reader, "ExtraLargeCssClass", true),
				DataEntryPrompt = SqlUtil.ReadStringValue(reader, "DataEntryPrompt", true),
				DecimalPoints = SqlUtil.ReadNullableIntValue(reader, "DecimalPoints"),
				DefaultValue = SqlUtil.ReadStringValue(reader, "DefaultValue", true),
				Description = SqlUtil.ReadStringValue(reader, "Description", true),
				DisplayOrder = SqlUtil.ReadIntValue(reader, "DisplayOrder"),
				DisplayRequiredFieldIndicator = SqlUtil.ReadBit(reader, "DisplayRequiredFieldIndicator"),
				External = SqlUtil.ReadBit(reader, "IsExternal"),
				FieldSize = SqlUtil.ReadNullableIntValue(reader, "FieldSize"),
				Help = SqlUtil.ReadStringValue(reader, "Help", true),
				Hint = SqlUtil.ReadStringValue(reader, "Hint", true),
				IncludeInMatrix = SqlUtil.ReadBit(reader, "IncludeInMatrix"),
				IncludeMissingValuesForExpression = SqlUtil.ReadBit(reader, "IncludeMissingValuesForExpression"),
				IndentLevel = SqlUtil.ReadNullableIntValue(reader, "IndentLevel"),
				Instructions = SqlUtil.ReadStringValue(reader, "Instructions", true),
				InputMask = SqlUtil.ReadStringValue(reader, "InputMask", true),
				IsActive = SqlUtil.ReadBit(reader, "IsActive"),
				IsDeathDate = SqlUtil.ReadBit(reader, "IsDeathDate"),
				IsDiscontinuationDate = SqlUtil.ReadBit(reader, "IsDiscontinuationDate"),
				IsExportable = SqlUtil.ReadBit(reader, "IsExportable"),
				LastUpdateDate = SqlUtil.ReadDateTimeValue(reader, "LastUpdateDate"),
				LayoutTemplateTypeId = SqlUtil.ReadIntValue(reader, "LayoutTemplateTypeId"),
				LayoutTemplate = SqlUtil.ReadStringValue(reader, "LayoutTemplate", true),
				LeftColumnWidth = SqlUtil.ReadNullableIntValue(reader, "LeftColumnWidth"),
				MatrixFormat = SqlUtil.ReadBit(reader, "MatrixFormat"),
				MinValue = SqlUtil.ReadStringValue(reader, "MinValue", true),
				MaxValue = SqlUtil.ReadStringValue(reader, "MaxValue", true),
				Multiline = SqlUtil.ReadBit(reader, "Multiline"),
				NotNumbered = SqlUtil.ReadBit(reader, "NotNumbered"),
				NumberOfTextLines = SqlUtil.ReadNullableIntValue(reader, "NumberOfTextLines"),
				PageBreakAfter = SqlUtil.ReadBit(reader, "PageBreakAfter"),
				PageBreakBefore = SqlUtil.ReadBit(reader, "PageBreakBefore"),
				PlaceholderText = SqlUtil.ReadStringValue(reader, "PlaceholderText", true),
				PromptWidth = SqlUtil.ReadNullableIntValue(reader, "PromptWidth"),
				RequiredType = (RequiredType)SqlUtil.ReadIntValue(reader, "RequiredTypeId"),
				RightColumnWidth = SqlUtil.ReadNullableIntValue(reader, "RightColumnWidth"),
				SubjectSearchParameter = SqlUtil.ReadBit(reader, "SubjectSearchParameter"),
				TrackHistory = SqlUtil.ReadBit(reader, "TrackHistory"),
				VariableGroupIdentity = SqlUtil.ReadIntValue(reader, "VariableGroupIdentity"),
				VariableGroupId = SqlUtil.ReadIntValue(reader, "VariableGroupId"),
				VariableName = SqlUtil.ReadStringValue(reader, "VariableName", true),
				VariableType = VariableType.GetByInt(SqlUtil.ReadIntValue(reader, "VariableTypeId"))
			};
		}
	}
}
