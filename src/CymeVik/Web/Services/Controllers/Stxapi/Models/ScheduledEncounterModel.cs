/*
 * Projects one interval encounter, together with any encounter already recorded for it, into a
 * flat API model. The constructor copies schedule, window and subject-access times. It asks a
 * helper whether an encounter can be created under the subject's enrollment status, totals reward
 * points over the interval's variable groups, and builds one status model per variable group. A
 * composite string id is assembled last from the project, interval and encounter ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Business.IntervalsNS;
using CymeVik.Common.Core.Enums;
using CymeVik.Business.Variables;
using CymeVik.Business.VariableGroups;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models {
	public class ScheduledEncounterModel {
		public string Id { get; set; }
		public CymeVikDate ActualDate { get; set; }
		public CymeVikDate AfterRange { get; set; }
		public CymeVikDate BeforeRange { get; set; }
		public bool Creatable { get; set; }
		public CymeVikDateTime CreateDateTime { get; set; }
		public DataCompletionStatus DataCompletionStatus { get; set; }
		public int DisplayOrder { get; set; }
		public CymeVikDate DueDate { get; set; }
		public string EncounterDescription { get; set; }
		public int? EncounterId { get; set; }
		public bool Fixed { get; set; }
		public int IntervalId { get; set; }
		public IntervalType IntervalType { get; set; }
		public string IntervalName { get; set; }
		public IntervalEncounterStatus IntervalStatus { get; set; }
		public bool IsBaseline { get; set; }
		public CymeVikDateTime LastAllowableSubjectEditTime { get; set; }
		public bool Lockable { get; set; }
		public bool? Locked { get; set; }
		public int ProjectId { get; set; }
		public long SecondsFromBaseline { get; set; }
		public string SubjectDataEntryInstructions { get; set; }
		public CymeVikDateTime SubjectCreateUntil { get; set; }
		public CymeVikDateTime SubjectEditUntil { get; set; }
		public CymeVikDateTime SubjectViewUntil { get; set; }
		public int IssuedPoints { get; set; }
		public int IssuedSubjectPoints { get; set; }
		public int TotalPoints { get; set; }
		public int TotalSubjectPoints { get; set; }
		
		public IEnumerable<DisplayVariableValueModel> DisplayVariableValues { get; set; }
		public IList<VariableGroupStatusWithIncompleteVariablesModel> VariableGroupStatuses { get; set; }

		public ScheduledEncounterModel() {
		}

		public ScheduledEncounterModel(EnrollmentStatus subjectsEnrollmentStatus, IntervalEncounter intervalEncounter) {
			ActualDate = intervalEncounter.EncounterDate;
			// ExpectedDateRange may be null, in which case the after, before and due dates all
			// stay null instead of throwing.
			AfterRange = intervalEncounter.ExpectedDateRange?.EndDate;
			BeforeRange = intervalEncounter.ExpectedDateRange?.BeginDate;
			// Creatability depends on both the enrollment status passed in and the interval
			// encounter, so the helper decides it.
			Creatable = IntervalEncounterCollectionHelper.CanCreateEncounter(subjectsEnrollmentStatus, intervalEncounter);
			CreateDateTime = intervalEncounter.EncounterCreateDate;
			DataCompletionStatus = intervalEncounter.DataCompletionStatus;
			DisplayOrder = (int)intervalEncounter.DisplayOrder;
			DueDate = intervalEncounter.ExpectedDateRange?.DueDate;
			EncounterDescription = "Not implemented yet";
			EncounterId = intervalEncounter.EncounterId;
			Fixed = intervalEncounter.IntervalType == IntervalType.Fixed;
			IntervalId = intervalEncounter.IntervalId;
			IntervalName = intervalEncounter.IntervalName;
			IntervalStatus = intervalEncounter.Status;
			IntervalType = intervalEncounter.IntervalType;
			IsBaseline = intervalEncounter.IsBaseline;
			LastAllowableSubjectEditTime = intervalEncounter.LastAllowableSubjectEditTime;
			Lockable = intervalEncounter.Lockable;
			Locked = intervalEncounter.Locked;
			ProjectId = intervalEncounter.ProjectId;
			SecondsFromBaseline = intervalEncounter.SecondsFromBaseline;
			SubjectDataEntryInstructions = intervalEncounter.SubjectDataEntryInstructionTemplate;
			SubjectCreateUntil = intervalEncounter.SubjectCreateUntil;
			SubjectEditUntil = intervalEncounter.SubjectEditUntil;
			SubjectViewUntil = intervalEncounter.SubjectViewUntil;
			// There are four point totals over IntervalVariableGroups: all groups, groups subjects
			// may enter, and each of those restricted to groups whose reward was received. For
			// example, groups worth 10 (subject, received), 5 (received) and 3 (subject) give
			// Total 18, TotalSubject 13, Issued 15 and IssuedSubject 10.
			IssuedPoints = intervalEncounter.IntervalVariableGroups.Where(ivg => ivg.RewardReceived).Sum(ivg => ivg.RewardPoints);
			IssuedSubjectPoints = intervalEncounter.IntervalVariableGroups.Where(ivg => ivg.AllowSubjectsToEnterData && ivg.RewardReceived).Sum(ivg => ivg.RewardPoints);
			TotalSubjectPoints = intervalEncounter.IntervalVariableGroups.Where(ivg => ivg.AllowSubjectsToEnterData).Sum(ivg => ivg.RewardPoints);
			TotalPoints = intervalEncounter.IntervalVariableGroups.Sum(ivg => ivg.RewardPoints);
			// A null list of display values yields an empty sequence. Otherwise the values are
			// materialized with ToList, each keyed by VariableId, then SystemVariableId, then 0.
			DisplayVariableValues = intervalEncounter.DisplayVariableValues?.Select(dv => new DisplayVariableValueModel(dv.VariableId ?? dv.SystemVariableId.GetValueOrDefault(), dv.VariableType, dv.Value)).ToList() ?? Enumerable.Empty<DisplayVariableValueModel>();
			VariableGroupStatuses = intervalEncounter.IntervalVariableGroups.Select(vg => new VariableGroupStatusWithIncompleteVariablesModel(vg)).ToList();




			// This reads properties assigned above, so it must stay after them. The '$' is a
			// literal separator: project 7 and interval 12 with no encounter give "7$12$".
			Id = $"{ProjectId}${IntervalId}${EncounterId}";
		}

		public override string ToString() {
			return $"Id: {Id}, Name: {IntervalName}, EncounterId: {EncounterId}, EncounterDate: {ActualDate}, DO: {DisplayOrder}, Status: {IntervalStatus}, Completion: {DataCompletionStatus}, Type: {IntervalType}, Due: {DueDate}";
		}
	}
}
