/*
 * Flattens an interval encounter, plus identifiers and a report list from the caller, into one API
 * record for a single scheduled encounter of a subject. The constructor reads each value from the
 * IntervalEncounter once, so later changes to that encounter do not show up here. The ReportModel
 * alias fixes the Reports element type to the Api.Models version, because both model namespaces
 * are imported.
 */
using CymeVik.Business.IntervalsNS;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.Services.Controllers.Api.Models;
using CymeVik.Web.Services.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using ReportModel = CymeVik.Web.Services.Controllers.Api.Models.ReportModel;

namespace CymeVik.Web.Services.Controllers.api.Models
{
    public class ScheduledEncounterModel
    {
        public int CustomerId { get; set; }
        public int ProjectId { get; set; }
        public int SubjectId { get; set; }
        public int IntervalId { get; set; }
        public Int32? EncounterId { get; set; }
        public String Name { get; set; }
        public DataCompletionStatus DataCompletionStatus { get; set; }
        public DateTime? CreateDate { get; set; }
        public DateTime? EncounterDate { get; set; }
        public DateTime? DueDate { get; set; }
        public Double? PercentComplete { get; set; }
        public DateTime? LastEditTime { get; set; }
        public Boolean Creatable { get; set; }
        public Boolean Editable { get; set; }
        public Boolean Viewable { get; set; }
        public String Instructions { get; set; }
        public List<ReportModel> Reports { get; set; }
        public List<SubjectVariableGroupSummaryModel> VariableGroups { get; set; }

        /// <summary>
        /// Leaves every property at its default, so Reports and VariableGroups stay null until they
        /// are assigned.
        /// </summary>
        public ScheduledEncounterModel() { }

        public ScheduledEncounterModel(int customerId, int projectId, int subjectId, IntervalEncounter encounter, List<ReportModel> reports)
        {
            CustomerId = customerId;
            ProjectId = projectId;
            SubjectId = subjectId;
            // Stores the source completion value divided by 100, so PercentComplete and
            // CompletionProportion are on different scales and should not be compared directly.
            PercentComplete = encounter.CompletionProportion / 100;

            IntervalId = encounter.IntervalId;
            Instructions = encounter.SubjectDataEntryInstructionTemplate;
            EncounterId = encounter.EncounterId;
            Name = encounter.IntervalName;
            DataCompletionStatus = encounter.DataCompletionStatus;
            CreateDate = encounter.EncounterCreateDate;
            EncounterDate = encounter.EncounterDate;
            // ExpectedDateRange may be absent, and in that case DueDate stays null instead of
            // throwing.
            DueDate = encounter.ExpectedDateRange == null ? (DateTime?)null : encounter.ExpectedDateRange.DueDate;
            LastEditTime = encounter.LastAllowableSubjectEditTime;
            Creatable = encounter.Creatable;
            Editable = encounter.Editable;
            Viewable = encounter.Viewable;
            // Stores the list reference as passed, so the caller and this model share the same
            // list.
            Reports = reports;
            // IntervalVariableGroups must be non-null, because Select throws on a null source;
            // each group becomes its own summary model.
            VariableGroups = encounter.IntervalVariableGroups.Select(v => new SubjectVariableGroupSummaryModel(v)).ToList();
        }
    }
}
