using CymeVik.Business.Encounters;
using CymeVik.Business.IntervalsNS;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Utils;
using CymeVik.Data.Core;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace CymeVik.Business.Data.Dao.Encounters
{
    /// <summary>
    /// Datastore access object for Encounter.
    /// </summary>
    public static class EncounterDAO
    {
        /// <summary>
        /// Determines if an encounter is allowed to be created.
        /// </summary>
        /// <param name="projectId">Id of the project the encounter should be added to.</param>
        /// <param name="subjectId">Id of the subject the encounter will be added for.</param>
        /// <param name="intervalId">Id of the interval the encounter will be created from.</param>
        /// <param name="context">An instance of SqlContext used to access the database.</param>
        /// <returns>The reason the encounter cannot be created, or null if the encounter can be created.</returns>
        public static string CanCreateEncounter(int projectId, int subjectId, int intervalId, SqlContext context)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.CanEncounterBeCreated");

            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
            command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId));
            command.Parameters.Add(SqlUtil.CreateIntParam("IntervalId", intervalId));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("FailReason", 80, null, true));

            using var sqlContext = new SqlContext(context);
            try
            {
                sqlContext.InitializeCommand(command);
                command.ExecuteNonQuery();

                // A null FailReason means the encounter may be created; any text is the reason it
                // may not, at most 80 characters.
                return SqlUtil.GetStringFromOutputParameter(command, "FailReason");
            }
            catch (Exception ex)
            {
                sqlContext.HandleException(ex);
            }
            // Only reached if HandleException does not rethrow; callers then see null, which reads
            // as "may be created".
            return null;
        }

        /// <summary>
        /// Deletes the encounter and normalizes the subject accordingly.
        /// </summary>
        /// <param name="userId">Id of the user performing the deletion.</param>
        /// <param name="encounterId">Encounter's identifier.</param>
        /// <param name="changeReason">Reason for deletion, null if none.</param>
        /// <param name="rollback">True if the deleted encounter should be removed from the system (so the interval associated with the encounter being deleted is available for usage again) and false if the deleted encounter should stay in the system and the interval associated with it be made unavailable for usage.</param>
        /// <param name="context">An instance of SqlContext used to access the database.</param>
        /// <returns>An object containing the subject id, if there was a screening encounter deleted, and a boolean indicating if there was a previous screening encounter that could be marked screened.</returns>
        public static ScreeningStatusRecalculationInformation Delete(int userId, int encounterId, string changeReason, bool rollback, SqlContext context)
        {
            return DeleteEncounter(userId, encounterId, changeReason, rollback, context);
        }

        /// <summary>
        /// Finds the date of the baseline encounter for a subject. If there is no baseline encounter it will find the date of the first screening encounter. Also determines the time difference in seconds between the baseline date and the current date.
        /// </summary>
        /// <param name="projectId">Id of the subject's project.</param>
        /// <param name="subjectId">Id of the subject.</param>
        /// <param name="context">An instance of SqlContext used to access the database.</param>
        /// <returns>The baseline date and seconds difference if a baseline or screening encounter exists, null otherwise and whether the date returned is a first screening date.</returns>
        public static (DateTime? encounterDate, long? secondsFromBaseline, bool isFirstScreeningDate) GetBaselineDateOrFirstScreeningDate(int projectId, int subjectId, SqlContext context)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.BaselineDateOrFirstScreeningDateSelect");

            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
            command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId));
            command.Parameters.Add(SqlUtil.CreateNullableDateTimeParam("EncounterDate", null, true));
            // The output is seeded with the type's default. A DBNull result is only reported as
            // null if GetLongFromOutputParameter maps it that way.
            command.Parameters.Add(SqlUtil.CreateBigIntParam("SecondsFromBaseline", default, true));
            command.Parameters.Add(SqlUtil.CreateBitParam("IsFirstScreeningDate", false, true));

            using var sqlContext = new SqlContext(context);
            try
            {
                sqlContext.InitializeCommand(command);
                command.ExecuteNonQuery();

                return (SqlUtil.GetNullableDateTimeFromOutputParameter(command, "EncounterDate"),
                    SqlUtil.GetLongFromOutputParameter(command, "SecondsFromBaseline"),
                    SqlUtil.GetBoolFromOutputParameter(command, "IsFirstScreeningDate"));
            }
            catch (Exception ex)
            {
                sqlContext.HandleException(ex);
            }

            // Only reached if HandleException does not rethrow; the tuple then looks the same as
            // "no baseline or screening encounter found".
            return (null, null, false);
        }

        /// <summary>
        /// Gets the specified encounter of a subject for data entry.
        /// </summary>
        /// <param name="projectId">Id of the subject's project.</param>
        /// <param name="subjectId">Id of the subject.</param>
        /// <param name="encounterId">Encounter identifier.</param>
        /// <param name="context">An instance of SqlContext used to access the database.</param>
        /// <returns>An encounter object containing the encounter's data, or null if it was not found.</returns>
        public static DataEntryEncounter Get(int projectId, int subjectId, int encounterId, SqlContext context)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.EncounterForDataEntrySelect");

            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
            command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId));
            command.Parameters.Add(SqlUtil.CreateIntParam("EncounterId", encounterId));

            using var sqlContext = new SqlContext(context);
            // There is no try/catch here, unlike CanCreateEncounter, so database errors go
            // straight to the caller instead of through HandleException.
            sqlContext.InitializeCommand(command);
            using var reader = command.ExecuteReader();
            return reader.Read() ? ReadEncounter(reader) : null;
        }

        /// <summary>
        /// Fetches the encounter requested that has details about eligibility and intervals relating to the encounter.
        /// </summary>
        /// <param name="projectId">Id of the encounter's project.</param>
        /// <param name="intervalId">Id of the encounter's interval. If null, intervals relating to the encounter are not returned.</param>
        /// <param name="subjectId">Id of the encounter's subject.</param>
        /// <param name="encounterId">Encounter's identifier.</param>
        /// <param name="context">An instance of SqlContext used to access the database.</param>
        /// <returns>An object containing encounter details.</returns>
        public static EncounterDetails GetDetails(int projectId, int? intervalId, int subjectId, int? encounterId, SqlContext context)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.EncounterDetailsForDataEntrySelect");

            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
            command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("IntervalId", intervalId));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("EncounterId", encounterId));

            using var sqlContext = new SqlContext(context);
            sqlContext.InitializeCommand(command);
            using var reader = command.ExecuteReader();
            var details = ReadEncounterDetails(reader);
            // If the first result set has no row, the method returns null right away and any later
            // result sets are never read.
            if (details == null)
            {
                return null;
            }
            // The first result set holds the encounter details. The interval ids are read only if
            // the procedure sends a second result set, which the intervalId comment says is
            // skipped when intervalId is null; in that case ReconciliationIntervalIds is left
            // unassigned rather than set to an empty list.
            return reader.NextResult() ? ReadReconciledIntervals(reader, details) : details;
        }

        /// <summary>
        /// Determines if the subject's data entry data for a given encounter is locked, not modifiable.
        /// </summary>
        /// <param name="projectId">Id of the project the subject belongs to.</param>
        /// <param name="subjectId">Id of the subject.</param>
        /// <param name="encounterId">Id of the encounter, should be null only when called by the subject app for new encounters.</param>
        /// <param name="customEntityDefinitionId">Id of the data entry form.</param>
        /// <param name="customEntityRevisionId">Id of data entry data.</param>
        /// <param name="intersectedEncounterId">Id of the encounter that was chosen lower on the record path, so that this encounter's lock status should reflect the chosen one's instead.</param>
        /// <param name="context">An instance of SqlContext used to access the database.</param>
        /// <returns>The lock information returned by the datastore, or null if none.</returns>
        public static string IsLocked(int projectId, int subjectId, int? encounterId, int? customEntityDefinitionId, int? customEntityRevisionId, int? intersectedEncounterId, SqlContext context)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.EncounterIsLockedSelect");

            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
            command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("EncounterId", encounterId));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("CustomEntityDefinitionId", customEntityDefinitionId));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("CustomEntityRevisionId", customEntityRevisionId));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("IntersectedEncounterId", intersectedEncounterId));

            using var sqlContext = new SqlContext(context);
            sqlContext.InitializeCommand(command);
            var ret = command.ExecuteScalar();
            // ExecuteScalar reads the first column of the first row. A DBNull value means not
            // locked and gives null. If there are no rows at all, ExecuteScalar returns null,
            // which also gives null here.
            return ret == DBNull.Value ? null : (string)ret;
        }

        /// <summary>
        /// Inserts/updates info about an encounter in the datastore.
        /// </summary>
        /// <param name="updateUserId">Id of the user performing the insert.</param>
        /// <param name="entity">Encounter object that contains data to be added or changed.</param>
        /// <param name="changeReason">Reason for the data change, null if none.</param>
        /// <param name="context">An instance of SqlContext used to access the database.</param>
        /// <remarks>This is the only supported way to insert & update an encounter.</remarks>
        public static void Save(int updateUserId, DataEntryEncounter entity, string changeReason, SqlContext context)
        {
            // Inserts take priority over updates. An entity that is neither new nor modified is
            // skipped, so no database call is made.
            if (entity.IsInsert)
            {
                Insert(updateUserId, entity, context);
            }
            else if (entity.IsModified)
            {
                Update(updateUserId, entity, changeReason, context);
            }
        }

        /// <summary>
        /// Analyzes whether the data is complete for an encounter and updates its data completion status accordingly, awarding any reward points it might be eligible for.
        /// </summary>
        /// <param name="projectId">Id of the subject's project.</param>
        /// <param name="intervalId">Id of the encounter's interval.</param>
        /// <param name="subjectId">Id of the subject.</param>
        /// <param name="encounterId">Id of the encounter.</param>
        /// <param name="revisionId">Id of the encounter's latest data entry revision.</param>
        /// <param name="context">An instance of SqlContext used to access the database.</param>
        /// <returns>The encounter's resulting data completion status.</returns>
        internal static DataCompletionStatus UpdateDataCompletionStatusAndRewardPoints(int projectId, int intervalId, int subjectId, int encounterId, int? revisionId, SqlContext context)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.EncounterSetDataCompletionStatusAndRewardPoints");

            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
            command.Parameters.Add(SqlUtil.CreateIntParam("IntervalId", intervalId));
            command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId));
            command.Parameters.Add(SqlUtil.CreateIntParam("EncounterId", encounterId));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("CustomEntityRevisionId", revisionId));
            // Output parameter seeded with 2 before the call; the procedure's value replaces it,
            // and that value is cast to DataCompletionStatus without checking, so any number the
            // procedure returns becomes an enum value even when it has no named member.
            command.Parameters.Add(SqlUtil.CreateIntParam("DataCompletionStatusId", 2, true));

            // Unlike the other methods, this one uses the caller's context directly rather than
            // wrapping it in a new SqlContext, and it has no try/catch, so any database error goes
            // straight to the caller.
            context.InitializeCommand(command);
            command.ExecuteNonQuery();

            return (DataCompletionStatus)SqlUtil.GetIntFromOutputParameter(command, "DataCompletionStatusId");
        }

        /// <summary>
        /// Validates an encounter date change by checking that editing the encounter date will not cause an encounter date conflict (when there is already an encounter during the specified interval for this encounter's new encounter date).
        /// </summary>
        /// <param name="encounter">Data object containing the encounter's new encounter date to validate and enough info to look up what other encounter it may conflict with.</param>
        /// <param name="isNewEncounter">True if the encounter is being created, false if it is being edited.</param>
        /// <param name="intervalType">Type of interval this encounter references (fixed or anytime).</param>
        /// <param name="context">An instance of SqlContext used to access the database.</param>
        /// <returns>The resulting error, naming the conflicting interval and its encounter date, or null if there is no error.</returns>
        public static CymeVikError ValidateEncounterDateChange(DataEntryEncounter encounter, bool isNewEncounter, IntervalType intervalType, SqlContext context)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.EncounterDateValidation");

            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", encounter.ProjectId));
            command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", encounter.SubjectId));
            command.Parameters.Add(SqlUtil.CreateIntParam("IntervalId", encounter.IntervalId));
            command.Parameters.Add(SqlUtil.CreateIntParam("EncounterId", encounter.EncounterId));
            command.Parameters.Add(SqlUtil.CreateDateTimeParam("EncounterDate", encounter.EncounterDate));
            command.Parameters.Add(SqlUtil.CreateBitParam("IsNewEncounter", isNewEncounter));
            command.Parameters.Add(SqlUtil.CreateBitParam("IsFixedInterval", intervalType == IntervalType.Fixed));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("FailReason", 80, null, true));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("ConflictingIntervalName", 80, null, true));
            command.Parameters.Add(SqlUtil.CreateNullableDateTimeParam("ConflictingEncounterDate", null, true));

            using var sqlContext = new SqlContext(context);
            sqlContext.InitializeCommand(command);
            command.ExecuteNonQuery();

            var failReason = SqlUtil.GetStringFromOutputParameter(command, "FailReason");
            var conflictingIntervalName = SqlUtil.GetStringFromOutputParameter(command, "ConflictingIntervalName");
            var conflictingEncounterDate = SqlUtil.GetNullableDateTimeFromOutputParameter(command, "ConflictingEncounterDate");

            return CreateError(failReason, conflictingIntervalName, conflictingEncounterDate);
        }

        #region Support

        private static CymeVikError CreateError(string failReason, string conflictingIntervalName, DateTime? conflictingEncounterDate)
        {
            // A null fail reason from the procedure means the new date fits between the
            // neighbouring encounters.
            if (failReason == null)
            {
                return null;
            }

            // Formatted before the reason is checked, so this also runs when the reason is
            // unknown; a null conflicting date is passed straight to FormatToShortDate.
            var formattedConflictingEncounterDate = DateUtils.FormatToShortDate(conflictingEncounterDate);
            if (failReason == "BeforePriorEncounter" || failReason == "AfterSubsequentEncounter")
            {
                return ErrorDefinition.Encounter.EncounterDateChangeCausesRevisionConflict.ToError(conflictingIntervalName, formattedConflictingEncounterDate);
            }
            // Only the two known reasons map to a user-facing error; any other non-null reason
            // throws, so a new reason added to the procedure must also be handled here or every
            // date edit that triggers it will fail with an exception.
            throw new Exception($"SP EncounterDateValidation returned an unknown Fail Reason: {failReason}");
        }

        private static ScreeningStatusRecalculationInformation DeleteEncounter(int userId, int encounterId, string changeReason, bool rollback, SqlContext context)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.EncounterDelete");

            command.Parameters.Add(SqlUtil.CreateIntParam("EncounterId", encounterId));
            command.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId));
            // An empty change reason is stored as NULL, so "" and null are treated the same.
            // Update passes its changeReason through unchanged, so there "" is sent as an empty
            // string.
            command.Parameters.Add(SqlUtil.CreateVarcharParam("ChangeReason", 3000, changeReason == "" ? null : changeReason));
            command.Parameters.Add(SqlUtil.CreateBitParam("Rollback", rollback));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("SubjectId", default(int?), true));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("ScreeningEncounterId", default(int?), true));
            command.Parameters.Add(SqlUtil.CreateBitParam("HasFollowUpEncounter", false, true));
            command.Parameters.Add(SqlUtil.CreateBitParam("ShouldReturnInfo", false, true));

            using var sqlContext = new SqlContext(context);
            try
            {
                sqlContext.InitializeCommand(command);
                command.ExecuteNonQuery();

                // The procedure sets ShouldReturnInfo only when screening status needs
                // recalculating; otherwise the other outputs are ignored and null is returned,
                // which callers must treat as "nothing to recalculate" rather than as a failure.
                if (SqlUtil.GetBoolFromOutputParameter(command, "ShouldReturnInfo"))
                {
                    // SubjectId is declared nullable but read as a plain int, which relies on the
                    // procedure always filling it whenever ShouldReturnInfo is set.
                    var subjectId = SqlUtil.GetIntFromOutputParameter(command, "SubjectId");
                    var screeningEncounterId = SqlUtil.GetNullableIntFromOutputParameter(command, "ScreeningEncounterId");
                    var hasFollowUpEncounter = SqlUtil.GetBoolFromOutputParameter(command, "HasFollowUpEncounter");

                    return new ScreeningStatusRecalculationInformation(subjectId, hasFollowUpEncounter, screeningEncounterId);
                }
            }
            catch (Exception ex)
            {
                sqlContext.HandleException(ex);
            }

            // Reached both when no recalculation is needed and when HandleException returns
            // without rethrowing, so a null result does not prove the delete succeeded.
            return null;
        }

        internal static DataEntryEncounter ReadEncounter(SqlDataReader reader)
        {
            return new DataEntryEncounter()
            {
                EncounterId = SqlUtil.ReadIntValue(reader, "EncounterId"),
                ProjectId = SqlUtil.ReadIntValue(reader, "ProjectId"),
                SubjectId = SqlUtil.ReadIntValue(reader, "SubjectId"),
                IntervalId = SqlUtil.ReadIntValue(reader, "IntervalId"),
                OpenEffectiveDate = SqlUtil.ReadNullableDateTimeValue(reader, "OpenEffectiveDate"),
                CloseEffectiveDate = SqlUtil.ReadNullableDateTimeValue(reader, "CloseEffectiveDate"),
                CreatedOnEncounterId = SqlUtil.ReadNullableIntValue(reader, "CreatedOnEncounterId"),
                CreateDate = SqlUtil.ReadDateTimeValue(reader, "CreateDate"),
                DataCompletionStatus = (DataCompletionStatus)SqlUtil.ReadIntValue(reader, "DataCompletionStatusId"),
                EncounterDate = SqlUtil.ReadDateTimeValue(reader, "EncounterDate"),
                EncounterDateDouble = SqlUtil.ReadNullableDateTimeValue(reader, "EncounterDateDouble"),
                EnrollmentStatus = (EnrollmentStatus)SqlUtil.ReadIntValue(reader, "EnrollmentStatusId"),
                IsDeleted = SqlUtil.ReadBit(reader, "IsDeleted"),
                Locked = SqlUtil.ReadBit(reader, "Locked"),
                SecondsFromBaseline = SqlUtil.ReadNullableLongValue(reader, "SecondsFromBaseline"),
                SequenceNumber = SqlUtil.ReadIntValue(reader, "SequenceNumber"),
                LastAllowableSubjectEditTime = SqlUtil.ReadNullableDateTimeValue(reader, "LastAllowableSubjectEditTime"),
                LastUpdateDate = SqlUtil.ReadDateTimeValue(reader, "LastUpdateDate")
            };
        }

        /// <summary>
        /// Reads only the first row of the current result set and leaves the reader on it; the
        /// caller moves on to the next result set.
        /// </summary>
        private static EncounterDetails ReadEncounterDetails(SqlDataReader reader)
        {
            if (!reader.Read())
            {
                return null;
            }

            var encounterDetails = new EncounterDetails();

            encounterDetails.DeterminesScreeningStatus = SqlUtil.ReadBit(reader, "DeterminesScreeningStatus");
            encounterDetails.EncounterSubjectCreateDays = SqlUtil.ReadIntValue(reader, "EncounterSubjectCreateDays");
            // The create and edit rules may be NULL in the database, but the view rule is read as
            // non-nullable and needs a value in every row.
            encounterDetails.EncounterSubjectCreateRule = (SubjectEncounterRule?)SqlUtil.ReadNullableIntValue(reader, "EncounterSubjectCreateRuleId");
            encounterDetails.EncounterSubjectEditHours = SqlUtil.ReadIntValue(reader, "EncounterSubjectEditHours");
            encounterDetails.EncounterSubjectEditRule = (SubjectEncounterRule?)SqlUtil.ReadNullableIntValue(reader, "EncounterSubjectEditRuleId");
            encounterDetails.EncounterSubjectViewHours = SqlUtil.ReadIntValue(reader, "EncounterSubjectViewHours");
            encounterDetails.EncounterSubjectViewRule = (SubjectEncounterRule)SqlUtil.ReadIntValue(reader, "EncounterSubjectViewRuleId");
            encounterDetails.ForAnonymousDataEntry = SqlUtil.ReadBit(reader, "ForAnonymousDataEntry");
            encounterDetails.HasFollowUpEncounter = SqlUtil.ReadBit(reader, "HasFollowUpEncounter");
            encounterDetails.HasLaterEncounterThatDeterminesScreeningStatus = SqlUtil.ReadBit(reader, "HasLaterEncounterThatDeterminesScreeningStatus");
            encounterDetails.HistoryTrackingType = (HistoryTrackingType)SqlUtil.ReadIntValue(reader, "HistoryTrackingTypeId");
            encounterDetails.IntervalId = SqlUtil.ReadIntValue(reader, "IntervalId");
            encounterDetails.IntervalType = (IntervalType)SqlUtil.ReadIntValue(reader, "IntervalTypeId");
            encounterDetails.IntervalName = SqlUtil.ReadStringValue(reader, "IntervalName", true);
            encounterDetails.IntervalUsageType = (IntervalUsageType)SqlUtil.ReadIntValue(reader, "IntervalUsageTypeId");
            encounterDetails.IsActive = SqlUtil.ReadBit(reader, "IsActive");
            encounterDetails.IsBaseline = SqlUtil.ReadBit(reader, "IsBaseline");
            encounterDetails.IncludeInFollowupSchedule = SqlUtil.ReadBit(reader, "IncludeInFollowupSchedule");
            encounterDetails.Locked = SqlUtil.ReadBit(reader, "Locked");
            encounterDetails.IsDeleted = SqlUtil.ReadBit(reader, "IsDeleted");
            encounterDetails.MaxSecondsBeforeInterval = SqlUtil.ReadLongValue(reader, "MaxSecondsBeforeInterval");
            encounterDetails.MaxSecondsAfterInterval = SqlUtil.ReadLongValue(reader, "MaxSecondsAfterInterval");
            encounterDetails.SecondsFromBaseline = SqlUtil.ReadLongValue(reader, "SecondsFromBaseline");

            return encounterDetails;
        }

        private static EncounterDetails ReadReconciledIntervals(SqlDataReader reader, EncounterDetails details)
        {
            // A new list is created each time, so the ids from this result set replace any list
            // the details object already had.
            details.ReconciliationIntervalIds = new List<int>();
            while (reader.Read())
            {
                details.ReconciliationIntervalIds.Add(SqlUtil.ReadIntValue(reader, "IntervalId"));
            }

            return details;
        }

        private static void Insert(int updateUserId, DataEntryEncounter entity, SqlContext context)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.EncounterInsert");

            // EncounterId is in/out: whatever the entity holds goes in, and the id the database
            // assigns comes back out.
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("EncounterId", entity.EncounterId, true));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("CreatedOnEncounterId", entity.CreatedOnEncounterId));
            // Placeholder value; the procedure assigns the real sequence number and returns it.
            command.Parameters.Add(SqlUtil.CreateIntParam("SequenceNumber", 0, true));
            command.Parameters.Add(SqlUtil.CreateNullableDateTimeParam("CreateDate", default(DateTime?), true));
            command.Parameters.Add(SqlUtil.CreateNullableDateTimeParam("LastUpdateDate", default(DateTime?), true));
            SetCommonParameters(updateUserId, command, entity);

            using var sqlContext = new SqlContext(context);
            try
            {
                sqlContext.InitializeCommand(command);
                command.ExecuteNonQuery();

                // The database assigns the id, sequence number and both timestamps, so they are
                // copied back onto the entity only after the procedure succeeds; if
                // HandleException swallows the error, the entity keeps its earlier values and
                // still looks unsaved.
                entity.EncounterId = SqlUtil.GetIntFromOutputParameter(command, "EncounterId");
                entity.SequenceNumber = SqlUtil.GetIntFromOutputParameter(command, "SequenceNumber");
                entity.CreateDate = SqlUtil.GetDateTimeFromOutputParameter(command, "CreateDate");
                entity.LastUpdateDate = SqlUtil.GetDateTimeFromOutputParameter(command, "LastUpdateDate");
            }
            catch (Exception ex)
            {
                sqlContext.HandleException(ex);
            }
        }

        private static void Update(int updateUserId, DataEntryEncounter entity, string changeReason, SqlContext context)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.EncounterUpdate");

            command.Parameters.Add(SqlUtil.CreateIntParam("EncounterId", entity.EncounterId));
            command.Parameters.Add(SqlUtil.CreateNullableDateTimeParam("EncounterDateDouble", entity.EncounterDateDouble));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("ChangeReason", 3000, changeReason));
            // LastUpdateDate is sent in and read back out. The procedure receives the value the
            // entity was loaded with and returns the new one, which is then stored on the entity
            // so the next save sends the current value.
            command.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", entity.LastUpdateDate, true));
            SetCommonParameters(updateUserId, command, entity);

            using var sqlContext = new SqlContext(context);
            try
            {
                sqlContext.InitializeCommand(command);
                command.ExecuteNonQuery();

                // Refresh the entity's LastUpdateDate so a second Update on the same object sends
                // the value the database now holds rather than the one it replaced.
                entity.LastUpdateDate = SqlUtil.GetDateTimeFromOutputParameter(command, "LastUpdateDate");
            }
            catch (Exception ex)
            {
                sqlContext.HandleException(ex);
            }
        }

        /// <summary>
        /// Parameters that Insert and Update both send. updateUserId is saved as LastUpdateUserId
        /// for both inserts and updates.
        /// </summary>
        private static void SetCommonParameters(int updateUserId, SqlCommand command, DataEntryEncounter entity)
        {
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", entity.ProjectId));
            command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", entity.SubjectId));
            command.Parameters.Add(SqlUtil.CreateIntParam("IntervalId", entity.IntervalId));
            command.Parameters.Add(SqlUtil.CreateIntParam("EnrollmentStatusId", (int)entity.EnrollmentStatus));
            command.Parameters.Add(SqlUtil.CreateDateTimeParam("EncounterDate", entity.EncounterDate));
            command.Parameters.Add(SqlUtil.CreateNullableDateTimeParam("OpenEffectiveDate", entity.OpenEffectiveDate));
            command.Parameters.Add(SqlUtil.CreateNullableDateTimeParam("CloseEffectiveDate", entity.CloseEffectiveDate));
            command.Parameters.Add(SqlUtil.CreateNullableDateTimeParam("LastAllowableSubjectEditTime", entity.LastAllowableSubjectEditTime));
            command.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", updateUserId));
        }

        #endregion Support
    }
}
