/*
 * Flattens an Interval into the shape the portal API returns, renaming fields and deriving some
 * flags. Fixed comes from the interval's type id and Screening from its usage type. Target comes
 * from its time units from baseline, and the variable groups are reduced to their ids. The other
 * fields are copied across as they are.
 */
using CymeVik.Business.Intervals;
using CymeVik.Common.Core.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace CymeVik.Web.Services.Controllers.PortalApi.Models
{
    public class ApiIntervalModel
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
        /// Number of TargetTimeUnit units from the baseline, taken from TimeUnitsFromBaseline.
        /// </summary>
        public int Target { get; set; }
        public IntervalTimeUnit TargetTimeUnit { get; set; }
        /// <summary>
        /// RangeBefore and RangeAfter are counted in RangeTimeUnit, which is a separate setting
        /// from TargetTimeUnit.
        /// </summary>
        public int RangeBefore { get; set; }
        public int RangeAfter { get; set; }
        public IntervalTimeUnit RangeTimeUnit { get; set; }
        public string SubjectDataEntryInstructionTemplate { get; set; }
        public int CreateDays { get; set; }
        public SubjectEncounterRule? CreateRule { get; set; }
        public int EditHours { get; set; }
        public SubjectEncounterRule? EditRule { get; set; }
        public int ViewHours { get; set; }
        /// <summary>
        /// Unlike CreateRule and EditRule, the view rule is not nullable, so it always holds a
        /// value.
        /// </summary>
        public SubjectEncounterRule ViewRule { get; set; }
        public IEnumerable<int> VariableGroupIds { get; set; }
        public DateTime? LastUpdateDate { get; set; }
        public ApiIntervalModel() { }
        public ApiIntervalModel(Interval interval)
        {
            this.Id = interval.IntervalId;
            this.Name = interval.IntervalName;
            this.Active = interval.IsActive;
            this.AnonymousDataEntry = interval.ForAnonymousDataEntry;
            this.Baseline = interval.IsBaseline;
            this.DeterminesScreeningStatus = interval.DeterminesScreeningStatus;
            // True only when IntervalTypeId is 1; any other type id gives false.
            this.Fixed = interval.IntervalTypeId == 1;
            this.TargetTimeUnit = interval.TargetTimeUnit;
            this.Target = interval.TimeUnitsFromBaseline;
            this.RangeTimeUnit = interval.RangeTimeUnit;
            this.RangeBefore = interval.RangeBefore;
            this.RangeAfter = interval.RangeAfter;
            this.IncludeInFollowupSchedule = interval.IncludeInFollowupSchedule;
            // True only for the Screening usage type.
            this.Screening = interval.IntervalUsageType == IntervalUsageType.Screening;
            this.SubjectDataEntryInstructionTemplate = interval.SubjectDataEntryInstructionTemplate;
            this.CreateDays = interval.EncounterSubjectCreateDays;
            this.CreateRule = interval.EncounterSubjectCreateRule;
            this.EditHours = interval.EncounterSubjectEditHours;
            this.EditRule = interval.EncounterSubjectEditRule;
            this.ViewHours = interval.EncounterSubjectViewHours;
            this.ViewRule = interval.EncounterSubjectViewRule;
            this.LastUpdateDate = interval.LastUpdateDate;
            // A null VariableGroups becomes an empty list. Otherwise the ids are projected lazily
            // from the interval's collection and read when the model is enumerated.
            this.VariableGroupIds = interval.VariableGroups?.Select(vg => vg.VariableGroupId) ?? new List<int>();
        }
    }
}
