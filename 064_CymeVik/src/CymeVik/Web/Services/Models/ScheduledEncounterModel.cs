/*
 * Builds the data-entry view of one scheduled interval encounter for a subject: identifiers,
 * dates, completion, permissions, attached report models and summaries of the interval's variable
 * groups. The customer, project and subject ids are passed in separately from the encounter, and
 * the caller supplies the reports ready-made rather than having them derived here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.IntervalsNS;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Web.Services.Models
{
    public class ScheduledEncounterModel
    {
        public int CustomerId { get; set; }
        public int ProjectId { get; set; }
        public int SubjectId { get; set; }
        public int IntervalId { get; set; }
        public int? EncounterId { get; set; }
        public string Name { get; set; }
        public DataCompletionStatus DataCompletionStatus { get; set; }
        public DateTime? CreateDate { get; set; }
        public DateTime? EncounterDate { get; set; }
        public DateTime? DueDate { get; set; }
        public double? PercentComplete { get; set; }
        public DateTime? LastEditTime { get; set; }
        public bool Creatable { get; set; }
        public bool Editable { get; set; }
        public bool Viewable { get; set; }
        public string Instructions { get; set; }
        public List<ReportModel> Reports { get; set; }
        public List<SubjectVariableGroupSummaryModel> VariableGroups { get; set; }

        #region Special constructors

        /// <summary>
        /// Leaves every property at its default, so serializers or callers can create an empty
        /// instance and fill it.
        /// </summary>
        public ScheduledEncounterModel()
        {
        }

        public ScheduledEncounterModel(
            int customerId,
            int projectId,
            int subjectId,
            IntervalEncounter encounter,
            List<ReportModel> reports)
        {
            CustomerId = customerId;
            ProjectId = projectId;
            SubjectId = subjectId;
            // Scales the proportion down by 100 and keeps a missing proportion as null rather than
            // turning it into 0.
            PercentComplete = encounter.CompletionProportion == null
                ? (double?) null
                : encounter.CompletionProportion.Value/100;
            IntervalId = encounter.IntervalId;
            Instructions = encounter.SubjectDataEntryInstructionTemplate;
            EncounterId = encounter.EncounterId;
            Name = encounter.IntervalName;
            DataCompletionStatus = encounter.DataCompletionStatus;
            CreateDate = encounter.EncounterCreateDate;
            EncounterDate = encounter.EncounterDate;
            // DueDate is null when the encounter has no expected date range, instead of failing on
            // the missing range.
            DueDate = encounter.ExpectedDateRange == null
                ? (DateTime?) null
                : encounter.ExpectedDateRange.DueDate;
            LastEditTime = encounter.LastAllowableSubjectEditTime;
            Creatable = encounter.Creatable;
            Editable = encounter.Editable;
            Viewable = encounter.Viewable;
            Reports = reports;
            // Requires IntervalVariableGroups to be non-null; ToList builds the summaries now, so
            // the model holds a concrete list and not a deferred query over the business object.
            VariableGroups = encounter.IntervalVariableGroups.Select(v => new SubjectVariableGroupSummaryModel(v)).ToList();
        }

        #endregion
    }
}
