/*
 * Flattens one scheduled interval encounter for a subject into a single API shape. The caller
 * supplies the customer, project and subject IDs and a prepared list of report models. Every other
 * value is read from the IntervalEncounter. The variable group summaries are converted and copied
 * into a new list when the model is built. The parameterless constructor leaves every field at its
 * default, so it can be filled by assigning properties directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.IntervalsNS;
using CymeVik.Common.Core.Enums;
using CymeVik.Data;
using CymeVik.Web.Services.Controllers.Stxapi.Models;
using CymeVik.Web.Services.Models;

namespace CymeVik.Web.Services.Controllers.Api.Models
{
  public class ApiScheduledEncounterModel
  {
    public int CustomerId { get; set; }
    public int ProjectId { get; set; }
    public int SubjectId { get; set; }
    public int IntervalId { get; set; }
    /// <summary>
    /// Stays null when the encounter does not carry an encounter ID, which lets one model describe
    /// an interval slot as well as an existing encounter.
    /// </summary>
    public int? EncounterId { get; set; }
    public string Name { get; set; }
    public DataCompletionStatus DataCompletionStatus { get; set; }
    public DateTime? CreateDate { get; set; }
    public DateTime? EncounterDate { get; set; }
    public DateTime? DueDate { get; set; }
    /// <summary>
    /// A scaled copy of the encounter's completion proportion; see the constructor for how it is
    /// derived.
    /// </summary>
    public double? PercentComplete { get; set; }
    public DateTime? LastEditTime { get; set; }
    public bool Creatable { get; set; }
    public bool Editable { get; set; }
    public bool Viewable { get; set; }
    public string Instructions { get; set; }
    
    public List<ApiReportModel> Reports { get; set; }
    public List<SubjectVariableGroupSummaryModel> VariableGroups { get; set; }

    public ApiScheduledEncounterModel() { }

    /// <summary>
    /// The encounter must not be null, and its IntervalVariableGroups must be enumerable, because
    /// both are read without a null check; the reports list is stored as given.
    /// </summary>
    public ApiScheduledEncounterModel(int customerId, int projectId, int subjectId, 
      IntervalEncounter encounter, List<ApiReportModel> reports)
    {
      CustomerId = customerId;
      ProjectId = projectId;
      SubjectId = subjectId;

      // Divides the encounter's CompletionProportion by 100, so the value is on a scale one
      // hundredth of the source's.
      PercentComplete = encounter.CompletionProportion / 100;
      IntervalId = encounter.IntervalId;
      Instructions = encounter.SubjectDataEntryInstructionTemplate;
      EncounterId = encounter.EncounterId;
      Name = encounter.IntervalName;
      DataCompletionStatus = encounter.DataCompletionStatus;
      CreateDate = encounter.EncounterCreateDate;
      EncounterDate = encounter.EncounterDate;
      // Only the due date is taken from the expected range; when the range is absent, DueDate is
      // null rather than a default date.
      DueDate = encounter.ExpectedDateRange != null ? encounter.ExpectedDateRange.DueDate : (DateTime?)null;
      LastEditTime = encounter.LastAllowableSubjectEditTime;
      Creatable = encounter.Creatable;
      Editable = encounter.Editable;
      Viewable = encounter.Viewable;
      Reports = reports;
      // ToList runs the conversion once, here, so later reads of VariableGroups do not re-run it
      // against the encounter.
      VariableGroups = encounter.IntervalVariableGroups
        .Select(v => new SubjectVariableGroupSummaryModel(v)).ToList();
    }
  }
}
