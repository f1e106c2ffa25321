/*
 * Combines an IntervalEncounter with caller-supplied customer, project and subject ids and a list
 * of reports into one scheduled-encounter model. Besides copying encounter fields, the constructor
 * sums reward points over the interval's variable groups and wraps each group in a
 * SubjectVariableGroupSummaryModel. ActualDate, IntervalName and VariableGroupStatuses are
 * read-only aliases, so the same value appears under two names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.Services.Models;

namespace CymeVik.Web.Services.Controllers.PortalApi.Models
{
    public class ApiScheduledEncounterModel
    {
        public bool Fixed { get; set; }
        public int CustomerId { get; set; }
        public int ProjectId { get; set; }
        public int SubjectId { get; set; }
        public int IntervalId { get; set; }
        public int? EncounterId { get; set; }
        public string Name { get; set; }
        public DataCompletionStatus DataCompletionStatus { get; set; }
        public DateTime? CreateDate { get; set; }
        /// <summary>
        /// Computed on each read from CreateDate, so setting CreateDate changes ActualDate too. The
        /// same holds for IntervalName with Name and for VariableGroupStatuses with VariableGroups.
        /// </summary>
        public DateTime? ActualDate => CreateDate;
        public DateTime? EncounterDate { get; set; }
        public DateTime? DueDate { get; set; }
        public double? PercentComplete { get; set; }
        public int RewardPoints { get; set; }
        public string IntervalName => Name;
        public DateTime? LastEditTime { get; set; }
        public bool Creatable { get; set; }
        public bool Editable { get; set; }
        public bool Viewable { get; set; }
        public string Instructions { get; set; }
        public List<ApiReportModel> Reports { get; set; }
        public List<SubjectVariableGroupSummaryModel> VariableGroups { get; set; }
        public List<SubjectVariableGroupSummaryModel> VariableGroupStatuses => VariableGroups;

        public ApiScheduledEncounterModel()
        {
        }

        public ApiScheduledEncounterModel(int customerId, int projectId, int subjectId, IntervalEncounter encounter,
            List<ApiReportModel> reports)
        {
            Fixed = encounter.IntervalType == IntervalType.Fixed;
            CustomerId = customerId;
            ProjectId = projectId;
            SubjectId = subjectId;
            PercentComplete = encounter.CompletionProportion /100;
            IntervalId = encounter.IntervalId;
            Instructions = encounter.SubjectDataEntryInstructionTemplate;
            EncounterId = encounter.EncounterId;
            Name = encounter.IntervalName;
            DataCompletionStatus = encounter.DataCompletionStatus;
            CreateDate = encounter.EncounterCreateDate;
            EncounterDate = encounter.EncounterDate;
            // The null-conditional read leaves DueDate null when the encounter has no
            // ExpectedDateRange, instead of throwing.
            DueDate = encounter.ExpectedDateRange?.DueDate;
            LastEditTime = encounter.LastAllowableSubjectEditTime;
            Creatable = encounter.SubjectCreatable;
            Editable = encounter.SubjectEditable;
            Viewable = encounter.SubjectViewable;
            // Stores the caller's list reference, not a copy, so later changes to that list show
            // up here.
            Reports = reports;
            // Totals RewardPoints across all interval variable groups: groups worth 5, 0 and 10
            // give 15, and an empty collection gives 0.
            RewardPoints = encounter.IntervalVariableGroups.Sum(v => v.RewardPoints);
            VariableGroups = encounter.IntervalVariableGroups.Select(v => new SubjectVariableGroupSummaryModel(v))
                .ToList();
        }
    }
}
