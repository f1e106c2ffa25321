/*
 * Converts an interval definition into a flat model for data entry clients, covering scheduling
 * targets and windows, subject create/edit/view rules, instructions and optional scripts. Several
 * names are shortened from the business object's, such as IsActive to Active and
 * TimeUnitsFromBaseline to Target. The usage type is reduced to a single Screening flag. Script
 * expressions are wrapped in ScriptModel only when present, so absent ones stay null.
 */
using System;
using System.Collections.Generic;
using CymeVik.Business.Intervals;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Web.Services.Models.DataEntry
{
    public class IntervalModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public bool Active { get; set; }
        public bool AnonymousDataEntry { get; set; }
        public bool Baseline { get; set; }
        public bool DeterminesScreeningStatus { get; set; }
        public bool Fixed { get; set; }
        public bool IncludeInFollowupSchedule { get; set; }
        public bool Screening { get; set; }
        /// <summary>
        /// Taken from TimeUnitsFromBaseline and counted in TargetTimeUnit, while RangeBefore and
        /// RangeAfter use RangeTimeUnit, so the two units can differ.
        /// </summary>
        public int Target { get; set; }
        public IntervalTimeUnit TargetTimeUnit { get; set; }
        public int RangeBefore { get; set; }
        public int RangeAfter { get; set; }
        public IntervalTimeUnit RangeTimeUnit { get; set; }
        public string SubjectDataEntryInstructionTemplate { get; set; }
        public int CreateDays { get; set; }
        /// <summary>
        /// CreateRule and EditRule are nullable, whereas ViewRule always holds a value.
        /// </summary>
        public SubjectEncounterRule? CreateRule { get; set; }
        public int EditHours { get; set; }
        public SubjectEncounterRule? EditRule { get; set; }
        public int ViewHours { get; set; }
        public SubjectEncounterRule ViewRule { get; set; }
        /// <summary>
        /// The constructor never sets this, so it stays null unless a caller assigns it.
        /// </summary>
        public IEnumerable<int> VariableGroupIds { get; set; }
        public ScriptModel IntervalExpression { get; set; }
        public ScriptModel ScreeningExpression { get; set; }
        public DateTime? LastUpdateDate { get; set; }

        #region Special constructors

        public IntervalModel()
        {
        }

        public IntervalModel(Interval interval)
        {
            Id = interval.IntervalId;
            Name = interval.IntervalName;
            Active = interval.IsActive;
            AnonymousDataEntry = interval.ForAnonymousDataEntry;
            Baseline = interval.IsBaseline;
            DeterminesScreeningStatus = interval.DeterminesScreeningStatus;
            Fixed = interval.IsIntervalFixed;
            TargetTimeUnit = interval.TargetTimeUnit;
            Target = interval.TimeUnitsFromBaseline;
            RangeTimeUnit = interval.RangeTimeUnit;
            RangeBefore = interval.RangeBefore;
            RangeAfter = interval.RangeAfter;
            IncludeInFollowupSchedule = interval.IncludeInFollowupSchedule;
            // Any usage type other than Screening maps to false.
            Screening = interval.IntervalUsageType == IntervalUsageType.Screening;
            SubjectDataEntryInstructionTemplate = interval.SubjectDataEntryInstructionTemplate;
            CreateDays = interval.EncounterSubjectCreateDays;
            CreateRule = interval.EncounterSubjectCreateRule;
            EditHours = interval.EncounterSubjectEditHours;
            EditRule = interval.EncounterSubjectEditRule;
            ViewHours = interval.EncounterSubjectViewHours;
            ViewRule = interval.EncounterSubjectViewRule;

            // Null checks keep a missing expression as a null model rather than building a
            // ScriptModel from null.
            if (interval.IntervalExpression != null)
            {
                IntervalExpression = new ScriptModel(interval.IntervalExpression);
            }

            if (interval.ScreeningExpression != null)
            {
                ScreeningExpression = new ScriptModel(interval.ScreeningExpression);
            }

            LastUpdateDate = interval.LastUpdateDate;
        }

        #endregion
    }
}
