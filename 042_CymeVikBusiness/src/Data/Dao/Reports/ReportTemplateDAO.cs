/*
 * Reads, writes and deletes report templates through the SubjectReportTemplate stored procedures.
 * Get maps one row onto a ReportTemplate: its layout, script and plain template parts, plus
 * executable parts when an executable body exists. Save runs inside its own SqlContext. It first
 * writes the template row through SaveInternal, which inserts or updates as the entity's state
 * requires. It then replaces the template's interval-variable-group and alias child rows through
 * SubjectReportDAO. Insert and Update share one parameter builder and read server-assigned values
 * back from output parameters before resetting the entity.
 */
using System;
using System.Data.SqlClient;
using CymeVik.Business.Core;
using CymeVik.Business.Core.DataAccess;
using CymeVik.Business.Data.Core;
using CymeVik.Business.Data.Dao.Core;
using CymeVik.Business.Data.Dao.SubjectReports;
using CymeVik.Business.Reports;
using CymeVik.Data.Core;

namespace CymeVik.Business.Data.Dao.Reports
{
   /// <summary>
   /// Static and stateless; each method builds its own SqlCommand.
   /// </summary>
   public static class ReportTemplateDAO
	{
	#region Public Methods

	/// <summary>
	/// Delete
	/// </summary>
	public static void Delete(Int32 subjectReportTemplateId)
	{
		SqlCommand command = SqlUtil.CreateSqlCommand("dbo.SubjectReportTemplateDelete");
		command.Parameters.Add(SqlUtil.CreateIntParam("SubjectReportTemplateId", subjectReportTemplateId, false));

		// Delete opens its own context rather than taking one from the caller.
		using (SqlContext context = new SqlContext())
		{
			context.IntializeCommand(command);
			command.ExecuteNonQuery();
		}
	}

	/// <summary>
	/// Get
	/// </summary>
   public static ReportTemplate Get(Int32 subjectReportTemplateId, SqlContext context)
	{
		SqlCommand command = SqlUtil.CreateSqlCommand("dbo.SubjectReportTemplateSelect");
		command.Parameters.Add(SqlUtil.CreateIntParam("SubjectReportTemplateId", subjectReportTemplateId, false));

		// Runs through a child context built from the caller's context, so the read shares
		// whatever the caller has already opened.
		using (SqlContext subContext = new SqlContext(context))
		{
			subContext.IntializeCommand(command);

			using (SqlDataReader reader = command.ExecuteReader())
			{
				// Only the first row is mapped; when no row matches the id, the method returns
				// null.
				if (reader.Read())
				{
               ReportTemplate result = new ReportTemplate();

					result.Id = SqlUtil.ReadIntValue(reader, "SubjectReportTemplateId");
					result.CustomerId = SqlUtil.ReadIntValue(reader, "CustomerId");
					result.ProjectId = SqlUtil.ReadIntValue(reader, "ProjectId");
					result.Name = SqlUtil.ReadStringValue(reader, "DisplayName", true);
					result.Description = SqlUtil.ReadStringValue(reader, "Description", true);
					result.AvailableToSubjects = SqlUtil.ReadBit(reader, "AvailableToSubjects");

					result.Layout.PageSize = (PageSize)SqlUtil.ReadIntValue(reader, "PageSizeId");
					result.Layout.PageOrientation = (PageOrientation)SqlUtil.ReadIntValue(reader, "PageOrientationId");
					result.Layout.MarginTop = SqlUtil.ReadStringValue(reader, "MarginTop", true);
					result.Layout.MarginBottom = SqlUtil.ReadStringValue(reader, "MarginBottom", true);
					result.Layout.MarginLeft = SqlUtil.ReadStringValue(reader, "MarginLeft", true);
					result.Layout.MarginRight = SqlUtil.ReadStringValue(reader, "MarginRight", true);
					result.Layout.HeaderHeight = SqlUtil.ReadStringValue(reader, "HeaderHeight", true);
					result.Layout.FooterHeight = SqlUtil.ReadStringValue(reader, "FooterHeight", true);

					result.Script = SqlUtil.ReadStringValue(reader, "Script", true);

					string header = SqlUtil.ReadStringValue(reader, "HeaderTemplate", true);
					string body = SqlUtil.ReadStringValue(reader, "Template", true);
					string footer = SqlUtil.ReadStringValue(reader, "FooterTemplate", true);

					result.Template = new ReportTemplateContent(header, body, footer);

					string executableHeader = SqlUtil.ReadStringValue(reader, "ExecutableHeaderTemplate", true);
					string executableBody = SqlUtil.ReadStringValue(reader, "ExecutableTemplate", true);
					string executableFooter = SqlUtil.ReadStringValue(reader, "ExecutableFooterTemplate", true);

					// An empty or null executable body leaves ExecutableTemplate unassigned by
					// this method, whatever the other two executable parts hold.
					if (!string.IsNullOrEmpty(executableBody))
						result.ExecutableTemplate = new ReportTemplateExecutableContent(executableHeader, executableBody, executableFooter);

					result.LastUpdateDate = SqlUtil.ReadDateTimeValue(reader, "LastUpdateDate");

					// Called after every property is set, as Insert and Update also do after
					// writing.
					result.Reset();
					return result;
				}

				return null;
			}
		}
	}

	/// <summary>
	/// Save
	/// </summary>
   public static void Save(Int32 lastUpdateUserId, ReportTemplate entity)
	{
		// Read before SaveInternal runs, because SaveInternal inserts or updates the entity and
		// then calls Reset on it. The branch below therefore reflects the state the entity had on
		// entry.
		bool isInsert = entity.IsInsert;
      ReportTemplateReferences references = entity.References;

		using (SqlContext context = new SqlContext(true))
		{
			try
			{
				// The template row is written first so that, on insert, entity.Id holds the new
				// key before any child rows are written with it.
				SaveInternal(context, lastUpdateUserId, entity);

				// On the update path, existing child rows are deleted before the current
				// references are inserted. This makes the stored children exactly match
				// references. It happens even when SaveInternal found the entity unmodified.
				if (!isInsert)
				{
					SubjectReportDAO.DeleteSubjectReportTemplateChildData(context, entity.Id);
				}

				SubjectReportDAO.InsertIntervalVariableGroups(context, entity.Id, references.IntervalVariableGroups);
				SubjectReportDAO.InsertAliases(context, entity.Id, references.Aliases);
			}

			catch (Exception ex)
			{
				// Any failure in the parent write or the child writes is handed to the context's
				// exception handling.
				context.HandleException(ex);
			}
		}
	}

	#endregion


	#region Internal Methods

	/// <summary>
	/// Can be called by other DAOs with a shared context; a null context is rejected with an
	/// exception.
	/// </summary>
	internal static void SaveInternal(SqlContext context, Int32 lastUpdateUserId, ReportTemplate entity)
	{
		if (context == null)
			throw new Exception("Assert context (type SqlContext) is not null");

		// An entity that is neither new nor modified produces no database call here.
		if (entity.IsInsert)
		{
			Insert(context, lastUpdateUserId, entity);
		}

		else if (entity.IsModified)
		{
			Update(context, lastUpdateUserId, entity);
		}
	}

	#endregion


	#region Private Methods

	/// <summary>
	/// Insert
	/// </summary>
	private static void Insert(SqlContext context, Int32 lastUpdateUserId, ReportTemplate entity)
	{
		SqlCommand command = SqlUtil.CreateSqlCommand("dbo.SubjectReportTemplateInsert");
		// Id and LastUpdateDate are passed with the flag set to true and are read back after
		// execution as output parameters.
		command.Parameters.Add(SqlUtil.CreateIntParam("SubjectReportTemplateId", entity.Id, true));
		command.Parameters.Add(SqlUtil.CreateNullableDateTimeParam("LastUpdateDate", entity.LastUpdateDate, true));

		SetCommonParameters(entity, lastUpdateUserId, command);

		using (SqlContext subContext = new SqlContext(context, true))
		{
			subContext.IntializeCommand(command);
			command.ExecuteNonQuery();

			// The new key and the stored timestamp replace the entity's values, so later saves go
			// through Update with a non-null LastUpdateDate.
			entity.Id = SqlUtil.GetIntFromOutputParameter(command, "SubjectReportTemplateId");
			entity.LastUpdateDate = SqlUtil.GetDateTimeFromOutputParameter(command, "LastUpdateDate");
		}

		// Reset follows the write-back so the entity reflects the stored row.
		entity.Reset();
	}

	/// <summary>
	/// Update
	/// </summary>
	private static void Update(SqlContext context, Int32 lastUpdateUserId, ReportTemplate entity)
	{
		SqlCommand command = SqlUtil.CreateSqlCommand("dbo.SubjectReportTemplateUpdate");
		command.Parameters.Add(SqlUtil.CreateIntParam("SubjectReportTemplateId", entity.Id, false));
		// Uses LastUpdateDate.Value, so the entity must carry a date, as set by Get or Insert. A
		// null date throws before the command runs.
		command.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", entity.LastUpdateDate.Value, true));

		SetCommonParameters(entity, lastUpdateUserId, command);

		using (SqlContext subContext = new SqlContext(context, true))
		{
			subContext.IntializeCommand(command);
			command.ExecuteNonQuery();

			// Only the timestamp is read back; the id is sent but not returned.
			entity.LastUpdateDate = SqlUtil.GetDateTimeFromOutputParameter(command, "LastUpdateDate");
		}

		entity.Reset();
	}

	/// <summary>
	/// SetCommonParameters
	/// </summary>
   private static void SetCommonParameters(ReportTemplate entity, Int32 lastUpdateUserId, SqlCommand command)
	{
		// Adds the parameters that Insert and Update share. DisplayName is sized 120, Description
		// 500 and each layout measure 20; the script and template parts use varchar(max).
		command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", entity.ProjectId, false));
		command.Parameters.Add(SqlUtil.CreateVarcharParam("DisplayName", 120, entity.Name, false));
		command.Parameters.Add(SqlUtil.CreateVarcharParam("Description", 500, entity.Description, false));
		command.Parameters.Add(SqlUtil.CreateBitParam("AvailableToSubjects", entity.AvailableToSubjects, false));
		command.Parameters.Add(SqlUtil.CreateBitParam("HasEncountersCollection", entity.HasEncounterCollection, false));
		command.Parameters.Add(SqlUtil.CreateIntParam("PageSizeId", (Int32)entity.Layout.PageSize, false));
		command.Parameters.Add(SqlUtil.CreateIntParam("PageOrientationId", (Int32)entity.Layout.PageOrientation, false));
		command.Parameters.Add(SqlUtil.CreateVarcharParam("MarginTop", 20, entity.Layout.MarginTop, false));
		command.Parameters.Add(SqlUtil.CreateVarcharParam("MarginBottom", 20, entity.Layout.MarginBottom, false));
		command.Parameters.Add(SqlUtil.CreateVarcharParam("MarginLeft", 20, entity.Layout.MarginLeft, false));
		command.Parameters.Add(SqlUtil.CreateVarcharParam("MarginRight", 20, entity.Layout.MarginRight, false));
		command.Parameters.Add(SqlUtil.CreateVarcharParam("HeaderHeight", 20, entity.Layout.HeaderHeight, false));
		command.Parameters.Add(SqlUtil.CreateVarcharParam("FooterHeight", 20, entity.Layout.FooterHeight, false));
		command.Parameters.Add(SqlUtil.CreateVarCharMaxParam("Script", entity.Script, false));
		command.Parameters.Add(SqlUtil.CreateVarCharMaxParam("HeaderTemplate", entity.Template.Header, false));
		// Reads every part of ExecutableTemplate, so that object must be non-null whenever Insert
		// or Update is reached.
		command.Parameters.Add(SqlUtil.CreateVarCharMaxParam("ExecutableHeaderTemplate", entity.ExecutableTemplate.Header, false));
		command.Parameters.Add(SqlUtil.CreateVarCharMaxParam("Template", entity.Template.Body, false));
		command.Parameters.Add(SqlUtil.CreateVarCharMaxParam("ExecutableTemplate", entity.ExecutableTemplate.Body, false));
		command.Parameters.Add(SqlUtil.CreateVarCharMaxParam("FooterTemplate", entity.Template.Footer, false));
		command.Parameters.Add(SqlUtil.CreateVarCharMaxParam("ExecutableFooterTemplate", entity.ExecutableTemplate.Footer, false));
		command.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", lastUpdateUserId, false));
	}


	#endregion
	}
}
