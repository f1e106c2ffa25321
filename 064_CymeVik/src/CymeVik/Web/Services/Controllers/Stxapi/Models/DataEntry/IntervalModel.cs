/*
 * Converts an interval between its business form and the data-entry API model, in both directions.
 * The constructor copies the scalar fields. It wraps the interval and screening scripts in
 * ScriptModel when they are present, and it projects variable settings and groups into their own
 * models. ToBusinessObject writes the fields back onto an existing interval. It then reconciles
 * variable settings by id: settings missing from the model are deleted, known ids are updated in
 * place, and unknown ids are added. Each variable group in the model is then passed to
 * AddVariableGroup.
 */
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Intervals;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models.DataEntry
{
    public class IntervalModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public bool Active { get; set; }
        public bool AnonymousDataEntry { get; set; }
        public bool Baseline { get; set; }
        public bool DeterminesScreeningStatus { get; set; }
        public int DisplayOrder { get; set; }
        public bool Fixed { get; set; }
        public bool IncludeInFollowupSchedule { get; set; }
        public bool Screening { get; set; }
        public int Target { get; set; }
        public IntervalTimeUnit TargetTimeUnit { get; set; }
        public int RangeBefore { get; set; }
        public int RangeAfter { get; set; }
        public IntervalTimeUnit RangeTimeUnit { get; set; }
        public string SubjectDataEntryInstructionTemplate { get; set; }
        public int CreateDays { get; set; }
        public SubjectEncounterRule? CreateRule { get; set; }
        public int EditHours { get; set; }
        public SubjectEncounterRule? EditRule { get; set; }
        public int ViewHours { get; set; }
        public SubjectEncounterRule ViewRule { get; set; }
        public IEnumerable<IntervalVariableSettingModel> VariableSettings { get; set; }
        public IEnumerable<IntervalVariableGroupModel> VariableGroups { get; set; }
        public ScriptModel IntervalExpression { get; set; }
        public IntervalType Type { get; set; }
        public ScriptModel ScreeningExpression { get; set; }
        public System.DateTime? LastUpdateDate { get; set; }

        public IntervalModel() { }

        public IntervalModel(Interval interval)
        {
            Id = interval.IntervalId;
            Name = interval.IntervalName;
            Active = interval.IsActive;
            AnonymousDataEntry = interval.ForAnonymousDataEntry;
            Baseline = interval.IsBaseline;
            DeterminesScreeningStatus = interval.DeterminesScreeningStatus;
            DisplayOrder = (int) interval.DisplayOrder;
            Type = interval.IntervalType;
            TargetTimeUnit = interval.TargetTimeUnit;
            // Read from TimeUnitsFromBaseline here, but written back through the Target property
            // in ToBusinessObject.
            Target = interval.TimeUnitsFromBaseline;
            RangeTimeUnit = interval.RangeTimeUnit;
            RangeBefore = interval.RangeBefore;
            RangeAfter = interval.RangeAfter;
            IncludeInFollowupSchedule = interval.IncludeInFollowupSchedule;
            // The usage type collapses to a flag that is true only for ScreeningOnly. On the way
            // back, false becomes Regular, so any usage type other than ScreeningOnly is written
            // back as Regular.
            Screening = interval.IntervalUsageType == IntervalUsageType.ScreeningOnly;
            SubjectDataEntryInstructionTemplate = interval.SubjectDataEntryInstructionTemplate;
            CreateDays = interval.EncounterSubjectCreateDays;
            CreateRule = interval.EncounterSubjectCreateRule;
            EditHours = interval.EncounterSubjectEditHours;
            EditRule = interval.EncounterSubjectEditRule;
            ViewHours = interval.EncounterSubjectViewHours;
            ViewRule = interval.EncounterSubjectViewRule;
            // Each script is wrapped only when present; otherwise the model property stays null.
            if (interval.IntervalExpression != null) IntervalExpression = new ScriptModel(interval.IntervalExpression);
            if (interval.ScreeningExpression != null) ScreeningExpression = new ScriptModel(interval.ScreeningExpression);
            LastUpdateDate = interval.LastUpdateDate;

            // Both projections are deferred LINQ queries, so each enumeration builds fresh models
            // from the interval's current collections. A null collection becomes an empty sequence
            // rather than null.
            VariableSettings = interval.IntervalVariableSettings?.Select(v => new IntervalVariableSettingModel(v)) ?? Enumerable.Empty<IntervalVariableSettingModel>();
            VariableGroups = interval.VariableGroups != null ? interval.VariableGroups.Select(vg => new IntervalVariableGroupModel(vg)) : Enumerable.Empty<IntervalVariableGroupModel>();
        }
        
        /// <summary>
        /// Mutates and returns the interval passed in. VariableSettings, VariableGroups and the
        /// interval's IntervalVariableSettings must be non-null, because each is enumerated without
        /// a null check.
        /// </summary>
        public CymeVik.Business.IntervalsNS.Interval ToBusinessObject(CymeVik.Business.IntervalsNS.Interval interval, int customerId, int projectId)
        {
            interval.IntervalId = Id;
            interval.IntervalName = Name;
            interval.IsActive = Active;
            interval.ForAnonymousDataEntry = AnonymousDataEntry;
            interval.IsBaseline = Baseline;
            interval.DeterminesScreeningStatus = DeterminesScreeningStatus;
            interval.IntervalType = Fixed ? IntervalType.FixedOffset : IntervalType.Unfixed;
            interval.TargetTimeUnit = TargetTimeUnit;
            interval.Target = Target;
            interval.RangeAfter = RangeAfter;
            interval.RangeBefore = RangeBefore;
            interval.RangeTimeUnit = RangeTimeUnit;
            interval.IncludeInFollowupSchedule = IncludeInFollowupSchedule;
            interval.IntervalType = Type;
            interval.IntervalUsageType = Screening ? IntervalUsageType.ScreeningOnly : IntervalUsageType.Regular;
            interval.SubjectDataEntryInstructionTemplate = SubjectDataEntryInstructionTemplate;
            interval.EncounterSubjectCreateDays = CreateDays;
            interval.EncounterSubjectCreateRule = CreateRule;
            interval.EncounterSubjectEditHours = EditHours;
            interval.EncounterSubjectEditRule = EditRule;
            interval.EncounterSubjectViewHours = ViewHours;
            interval.EncounterSubjectViewRule = ViewRule;
            // A null LastUpdateDate becomes DateTime.MinValue on the business object.
            interval.LastUpdateDate = LastUpdateDate ?? System.DateTime.MinValue;

            // Delete any missing interval variable settings
            foreach (var missingSetting in interval.IntervalVariableSettings.Where(s => VariableSettings.All(m => m.Id != s.IntervalVariableSettingId)))
            {
                // Settings whose id matches no model id are removed. Example: if the interval
                // holds settings 1, 2 and 3 and the model lists 2 and 4, then 1 and 3 are deleted
                // here.
                interval.DeleteVariableSetting(missingSetting.IntervalVariableSettingId);
            }
            // Update or create interval variable settings
            foreach (var settingModel in VariableSettings)
            {
                // Continuing the example, id 2 is found and updated in place. Where
                // GetVariableSetting returns null, as for id 4, a new business setting built from
                // the model is added.
                var setting = interval.GetVariableSetting(settingModel.Id);
                if (setting == null)
                    interval.IntervalVariableSettings.Add(settingModel.ToBusinessObject());
                else
                    settingModel.UpdateBusinessObject(setting);
            }

            // Add interval variable groups
            foreach (var variableGroup in VariableGroups)
            {
                // No groups are removed in this method; each model group is handed to
                // AddVariableGroup with its category cast to int.
                interval.AddVariableGroup(variableGroup.VariableGroupId, (int) variableGroup.VariableGroupCategory, variableGroup.DisplayOrder, variableGroup.RewardPoints);
            }

            return interval;
        }
    }
}
