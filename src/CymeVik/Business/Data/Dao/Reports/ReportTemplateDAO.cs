/*
 * Loads, saves and deletes report templates through the SubjectReportTemplate commands. Save opens
 * a context and lets SaveInternal choose Insert or Update from the entity's IsInsert and
 * IsModified flags. It then replaces the template's interval variable groups and aliases through
 * SubjectReportDAO. Insert and Update share SetCommonParameters for the columns they both write,
 * and they read the generated id or last update date back from output parameters. Get maps one row
 * into a ReportTemplate, including its layout and both sets of template content, or returns null.
 */
using CymeVik.Business.Data.Dao.SubjectReports;
using CymeVik.Business.Reports;
using CymeVik.Data.Core;
using System;
using System.Data.SqlClient;

namespace CymeVik.Business.Data.Dao.Reports
{
    /// <summary>
    /// Provides methods to get, save and remove <see cref="ReportTemplate" /> objects.
    /// </summary>
    public static class ReportTemplateDAO
    {
        #region Public Methods (3)

        // Public Methods (3) 

        /// <summary>
        /// Deletes the SubjectReportTemplate.
        /// </summary>
        public static void Delete(int subjectReportTemplateId)
        {
            // Delete uses its own context and runs one command with the id as input. It does not
            // check how many rows were affected.
            using (SqlContext context = new SqlContext())
            {
                SqlCommand command = SqlUtil.CreateSqlCommand("dbo.SubjectReportTemplateDelete");
                // The last CreateIntParam argument is false for plain inputs and true where the
                // value is read back afterwards, as Insert does with the id.
                command.Parameters.Add(SqlUtil.CreateIntParam("SubjectReportTemplateId", subjectReportTemplateId, false));

                context.InitializeCommand(command);
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Gets the SubjectReportTemplate with the specified id.
        /// </summary>
        public static ReportTemplate Get(int subjectReportTemplateId, SqlContext context)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.SubjectReportTemplateSelect");
            command.Parameters.Add(SqlUtil.CreateIntParam("SubjectReportTemplateId", subjectReportTemplateId, false));

            using (SqlContext ctx = new SqlContext(context, false))
            {
                ctx.InitializeCommand(command);
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    // Only the first row is read. With no row the method returns null, so callers
                    // must check for it.
                    if (reader.Read())
                    {
                        ReportTemplate entity = new ReportTemplate();

                        entity.Id = SqlUtil.ReadIntValue(reader, "SubjectReportTemplateId");
                        entity.CustomerId = SqlUtil.ReadIntValue(reader, "CustomerId");
                        entity.ProjectId = SqlUtil.ReadIntValue(reader, "ProjectId");
                        entity.Name = SqlUtil.ReadStringValue(reader, "DisplayName", true);
                        entity.Description = SqlUtil.ReadStringValue(reader, "Description", true);
                        entity.AvailableToSubjects = SqlUtil.ReadBit(reader, "AvailableToSubjects");
                        // The stored ids are cast straight to the enums, so an id with no matching
                        // member still yields an enum value without error.
                        entity.Layout.PageSize = (PageSize)SqlUtil.ReadIntValue(reader, "PageSizeId");
                        entity.Layout.PageOrientation = (PageOrientation)SqlUtil.ReadIntValue(reader, "PageOrientationId");
                        entity.Layout.MarginTop = SqlUtil.ReadStringValue(reader, "MarginTop", true);
                        entity.Layout.MarginBottom = SqlUtil.ReadStringValue(reader, "MarginBottom", true);
                        entity.Layout.MarginLeft = SqlUtil.ReadStringValue(reader, "MarginLeft", true);
                        entity.Layout.MarginRight = SqlUtil.ReadStringValue(reader, "MarginRight", true);
                        entity.Layout.HeaderHeight = SqlUtil.ReadStringValue(reader, "HeaderHeight", true);
                        entity.Layout.FooterHeight = SqlUtil.ReadStringValue(reader, "FooterHeight", true);
                        entity.Script = SqlUtil.ReadStringValue(reader, "Script", true);
						string headerTemplate = SqlUtil.ReadStringValue(reader, "HeaderTemplate", true);
						string template = SqlUtil.ReadStringValue(reader, "Template", true);
						string footerTemplate = SqlUtil.ReadStringValue(reader, "FooterTemplate", true);
						entity.Template = new ReportTemplateContent(headerTemplate, template, footerTemplate);
						//may be null
						string executableHeader = SqlUtil.ReadStringValue(reader, "ExecutableHeaderTemplate", true);
						string executableBody = SqlUtil.ReadStringValue(reader, "ExecutableTemplate", true);
						string executableFooter = SqlUtil.ReadStringValue(reader, "ExecutableFooterTemplate", true);
						// Executable content is set only when its body has text. An empty or null
						// body leaves ExecutableTemplate as ReportTemplate initializes it, even if
						// a header or footer was stored.
						if (!string.IsNullOrEmpty(executableBody))
						{
						    entity.ExecutableTemplate = new ReportTemplateExecutableContent(executableHeader, executableBody, executableFooter);
						}
                        entity.LastUpdateDate = SqlUtil.ReadDateTimeValue(reader, "LastUpdateDate");

                        // Reset runs only after every property is assigned, the same way Insert
                        // and Update end, so the loaded values are in place when it runs.
                        entity.Reset();

                        return entity;
                    }
                    else
                    {
                        return null;
                    }
                }
            }
        }

		/// <summary>
		/// Saves the <see cref="T:ReportTemplate" />.
		/// </summary>
		public static void Save(int lastUpdateUserId, ReportTemplate entity)
        {
            // Read before SaveInternal because Insert resets the entity. The child-data step below
            // needs to know whether the template existed before this save.
            bool isNew = entity.IsInsert;

            ReportTemplateReferences refs = entity.References;

            using (SqlContext context = new SqlContext(true))
            {
                try
                {
                    // For a new template this assigns entity.Id, which the child inserts below
                    // rely on.
                    SaveInternal(context, lastUpdateUserId, entity);

                    //Delete existing child data
                    if (!isNew)
                    {
                        // Existing child rows are removed and rewritten from refs, so after a
                        // successful save the stored set matches refs. This also happens when the
                        // template row was unchanged and SaveInternal wrote nothing.
                        SubjectReportDAO.DeleteSubjectReportTemplateChildData(context, entity.Id);
                    }

                    SubjectReportDAO.InsertIntervalVariableGroups(context, entity.Id, refs.IntervalVariableGroups);
                    SubjectReportDAO.InsertAliases(context, entity.Id, refs.Aliases);
                }
                catch (Exception exc)
                {
                    // A failure in either the template write or the child writes is handed to the
                    // context rather than rethrown here.
                    context.HandleException(exc);
                }
            }
        }

        #endregion Public Methods

        #region Internal Methods (1)

        // Internal Methods (1) 

        /// <summary>
        /// Performs the internal save functionality for SubjectReportTemplate.
        /// </summary>
        internal static void SaveInternal(SqlContext context, int lastUpdateUserId, ReportTemplate entity)
        {
            // Checked first because Insert and Update both wrap this context.
            if (context == null)
            {
                throw new Exception("Assert context (type SqlContext) is not null");
            }

            // IsInsert is tested first, so a new entity is inserted even if it is also marked
            // modified. An entity with neither flag is not written.
            if (entity.IsInsert)
            {
                Insert(context, lastUpdateUserId, entity);
            }
            else if (entity.IsModified)
            {
                Update(context, lastUpdateUserId, entity);
            }
        }

        #endregion Internal Methods

        #region Data Access Methods (3)

        // Private Methods (3) 

        /// <summary>
        /// Inserts the SubjectReportTemplate.
        /// </summary>
        private static void Insert(SqlContext context, int lastUpdateUserId, ReportTemplate entity)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.SubjectReportTemplateInsert");
            // Passed as an output parameter. After execution, the returned value replaces
            // entity.Id.
            command.Parameters.Add(SqlUtil.CreateIntParam("SubjectReportTemplateId", entity.Id, true));
            // May be null going in. It is replaced by the returned value.
            command.Parameters.Add(SqlUtil.CreateNullableDateTimeParam("LastUpdateDate", entity.LastUpdateDate, true));
            SetCommonParameters(entity, lastUpdateUserId, command);

            using (SqlContext ctx = new SqlContext(context, true))
            {
                ctx.InitializeCommand(command);
                command.ExecuteNonQuery();

                entity.Id = SqlUtil.GetIntFromOutputParameter(command, "SubjectReportTemplateId");
                entity.LastUpdateDate = SqlUtil.GetDateTimeFromOutputParameter(command, "LastUpdateDate");
            }

            entity.Reset();
        }

        /// <summary>
        /// Updates the SubjectReportTemplate.
        /// </summary>
        private static void Update(SqlContext context, int lastUpdateUserId, ReportTemplate entity)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.SubjectReportTemplateUpdate");
            command.Parameters.Add(SqlUtil.CreateIntParam("SubjectReportTemplateId", entity.Id, false));
            // LastUpdateDate must have a value, because .Value throws on an empty Nullable. The
            // command receives the current date, and the date it returns replaces it.
            command.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", entity.LastUpdateDate.Value, true));
            SetCommonParameters(entity, lastUpdateUserId, command);

            using (SqlContext ctx = new SqlContext(context, true))
            {
                ctx.InitializeCommand(command);
                command.ExecuteNonQuery();
                entity.LastUpdateDate = SqlUtil.GetDateTimeFromOutputParameter(command, "LastUpdateDate");
            }

            entity.Reset();
        }

        /// <summary>
        /// Adds the parameters Insert and Update share, after their own id and date parameters.
        /// Both Template and ExecutableTemplate must be non-null, since their Header, Body and
        /// Footer are read directly.
        /// </summary>
        private static void SetCommonParameters(ReportTemplate entity, int lastUpdateUserId, SqlCommand command)
        {
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", entity.ProjectId, false));
            // Declared sizes are 120 for DisplayName, 500 for Description and 20 for each layout
            // string. Script and the template parts use varchar(max).
            command.Parameters.Add(SqlUtil.CreateVarcharParam("DisplayName", 120, entity.Name, false));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("Description", 500, entity.Description, false));
            command.Parameters.Add(SqlUtil.CreateBitParam("AvailableToSubjects", entity.AvailableToSubjects, false));
            // Written on every save, but Get does not read it back.
            command.Parameters.Add(SqlUtil.CreateBitParam("HasEncountersCollection", entity.HasEncounterCollection, false));
            command.Parameters.Add(SqlUtil.CreateIntParam("PageSizeId", (int)entity.Layout.PageSize, false));
            command.Parameters.Add(SqlUtil.CreateIntParam("PageOrientationId", (int)entity.Layout.PageOrientation, false));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("MarginTop", 20, entity.Layout.MarginTop, false));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("MarginBottom", 20, entity.Layout.MarginBottom, false));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("MarginLeft", 20, entity.Layout.MarginLeft, false));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("MarginRight", 20, entity.Layout.MarginRight, false));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("HeaderHeight", 20, entity.Layout.HeaderHeight, false));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("FooterHeight", 20, entity.Layout.FooterHeight, false));
            command.Parameters.Add(SqlUtil.CreateVarCharMaxParam("Script", entity.Script, false));
			command.Parameters.Add(SqlUtil.CreateVarCharMaxParam("HeaderTemplate", entity.Template.Header, false));
			command.Parameters.Add(SqlUtil.CreateVarCharMaxParam("ExecutableHeaderTemplate", entity.ExecutableTemplate.Header, false));
			command.Parameters.Add(SqlUtil.CreateVarCharMaxParam("Template", entity.Template.Body, false));
			command.Parameters.Add(SqlUtil.CreateVarCharMaxParam("ExecutableTemplate", entity.ExecutableTemplate.Body, false));
			command.Parameters.Add(SqlUtil.CreateVarCharMaxParam("FooterTemplate", entity.Template.Footer, false));
			command.Parameters.Add(SqlUtil.CreateVarCharMaxParam("ExecutableFooterTemplate", entity.ExecutableTemplate.Footer, false));
            command.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", lastUpdateUserId, false));
        }

        #endregion Data Access Methods
    }
}
