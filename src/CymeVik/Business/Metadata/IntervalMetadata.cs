/*
 * Describes an interval record as PropertyMetadata descriptors in public readonly fields, and adds
 * nothing beyond what MetadataBase<object> supplies. Each descriptor pairs a property name with a
 * flag, an optional size and a CLR type. Non-string properties pass null for the size. The fields
 * are initialized per instance, so each IntervalMetadata holds its own descriptor objects.
 */
using CymeVik.Common.Core.Entities;
using System;

namespace CymeVik.Business.Metadata
{
    public class IntervalMetadata : MetadataBase<object>
    {
        /// <summary>
        /// IntervalId passes false for the flag. So do EncounterSubjectCreateRuleId,
        /// EncounterSubjectEditRuleId, SubjectDataEntryInstructionTemplate, Background, Foreground
        /// and LastUpdateDate. EncounterSubjectViewRuleId, unlike the other two rule ids, passes
        /// true.
        /// </summary>
        public readonly PropertyMetadata IntervalId = new PropertyMetadata("IntervalId", false, null, typeof(int));
        public readonly PropertyMetadata ProjectId = new PropertyMetadata("ProjectId", true, null, typeof(int));
        public readonly PropertyMetadata IntervalName = new PropertyMetadata("IntervalName", true, 80, typeof(string));
        public readonly PropertyMetadata IntervalTypeId = new PropertyMetadata("IntervalTypeId", true, null, typeof(int));
        public readonly PropertyMetadata HistoryTrackingTypeId = new PropertyMetadata("HistoryTrackingTypeId", true, null, typeof(int));
        public readonly PropertyMetadata IsActive = new PropertyMetadata("IsActive", true, null, typeof(bool));
        public readonly PropertyMetadata IsBaseline = new PropertyMetadata("IsBaseline", true, null, typeof(bool));
        public readonly PropertyMetadata Closable = new PropertyMetadata("Closable", true, null, typeof(bool));
        public readonly PropertyMetadata DeterminesScreeningStatus = new PropertyMetadata("DeterminesScreeningStatus", true, null, typeof(bool));
        public readonly PropertyMetadata IsFirstScreeningInterval = new PropertyMetadata("IsFirstScreeningInterval", true, null, typeof(bool));
        public readonly PropertyMetadata IncludeInFollowupSchedule = new PropertyMetadata("IncludeInFollowupSchedule", true, null, typeof(bool));
        public readonly PropertyMetadata Lockable = new PropertyMetadata("Lockable", true, null, typeof(bool));
        public readonly PropertyMetadata ForAnonymousDataEntry = new PropertyMetadata("ForAnonymousDataEntry", true, null, typeof(bool));
        public readonly PropertyMetadata SendEncounterDueNotifications = new PropertyMetadata("SendEncounterDueNotifications", true, null, typeof(bool));
        public readonly PropertyMetadata IntervalUsageTypeId = new PropertyMetadata("IntervalUsageTypeId", true, null, typeof(int));
        /// <summary>
        /// DisplayOrder is typed System.Double, so its values are not limited to whole numbers like
        /// the int-typed properties around it.
        /// </summary>
        public readonly PropertyMetadata DisplayOrder = new PropertyMetadata("DisplayOrder", true, null, typeof(Double));
        /// <summary>
        /// Baseline offsets appear in two forms. One is a unit string of size 80 paired with an int
        /// count: FromBaselineTimeUnit with TimeUnitsFromBaseline, and MaxBeforeAfterTimeUnit with
        /// the two MaxTimeUnits fields. The other is a long seconds count: SecondsFromBaseline and
        /// the two MaxSeconds fields.
        /// </summary>
        public readonly PropertyMetadata FromBaselineTimeUnit = new PropertyMetadata("FromBaselineTimeUnit", true, 80, typeof(string));
        public readonly PropertyMetadata TimeUnitsFromBaseline = new PropertyMetadata("TimeUnitsFromBaseline", true, null, typeof(int));
        public readonly PropertyMetadata MaxBeforeAfterTimeUnit = new PropertyMetadata("MaxBeforeAfterTimeUnit", true, 80, typeof(string));
        public readonly PropertyMetadata MaxTimeUnitsBeforeInterval = new PropertyMetadata("MaxTimeUnitsBeforeInterval", true, null, typeof(int));
        public readonly PropertyMetadata MaxTimeUnitsAfterInterval = new PropertyMetadata("MaxTimeUnitsAfterInterval", true, null, typeof(int));
        /// <summary>
        /// The seconds fields are long, so their type admits counts beyond the int range. An int
        /// tops out at 2147483647 seconds, roughly 68 years.
        /// </summary>
        public readonly PropertyMetadata SecondsFromBaseline = new PropertyMetadata("SecondsFromBaseline", true, null, typeof(long));
        public readonly PropertyMetadata MaxSecondsBeforeInterval = new PropertyMetadata("MaxSecondsBeforeInterval", true, null, typeof(long));
        public readonly PropertyMetadata MaxSecondsAfterInterval = new PropertyMetadata("MaxSecondsAfterInterval", true, null, typeof(long));
        public readonly PropertyMetadata IntervalExpressionChangeDate = new PropertyMetadata("IntervalExpressionChangeDate", true, null, typeof(DateTime));
        /// <summary>
        /// The EncounterSubject settings come in pairs, an int count and an int rule id, for
        /// create, edit and view. All three counts pass true for the flag.
        /// </summary>
        public readonly PropertyMetadata EncounterSubjectCreateDays = new PropertyMetadata("EncounterSubjectCreateDays", true, null, typeof(int));
        public readonly PropertyMetadata EncounterSubjectCreateRuleId = new PropertyMetadata("EncounterSubjectCreateRuleId", false, null, typeof(int));
        public readonly PropertyMetadata EncounterSubjectEditHours = new PropertyMetadata("EncounterSubjectEditHours", true, null, typeof(int));
        public readonly PropertyMetadata EncounterSubjectEditRuleId = new PropertyMetadata("EncounterSubjectEditRuleId", false, null, typeof(int));
        public readonly PropertyMetadata EncounterSubjectViewHours = new PropertyMetadata("EncounterSubjectViewHours", true, null, typeof(int));
        public readonly PropertyMetadata EncounterSubjectViewRuleId = new PropertyMetadata("EncounterSubjectViewRuleId", true, null, typeof(int));
        /// <summary>
        /// SubjectDataEntryInstructionTemplate gets int.MaxValue (2147483647) as its size. The
        /// name, time-unit, Background and Foreground strings each get 80.
        /// </summary>
        public readonly PropertyMetadata SubjectDataEntryInstructionTemplate = new PropertyMetadata("SubjectDataEntryInstructionTemplate", false, 2147483647, typeof(string));
        public readonly PropertyMetadata Background = new PropertyMetadata("Background", false, 80, typeof(string));
        public readonly PropertyMetadata Foreground = new PropertyMetadata("Foreground", false, 80, typeof(string));
        public readonly PropertyMetadata GlobalId = new PropertyMetadata("GlobalId", true, null, typeof(Guid));
        public readonly PropertyMetadata LastUpdateUserId = new PropertyMetadata("LastUpdateUserId", true, null, typeof(int));
        public readonly PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", false, null, typeof(DateTime));
    }
}
