/*
 * A read-only API view of a project interval. The Interval constructor copies its scheduling
 * window, its rules and limits for subject encounters, and its screening and baseline flags,
 * renaming several members on the way. The interval and screening expressions are wrapped in
 * ApiScriptModel only when present. This class has no mapping back to Interval.
 */
using System;
using System.Collections.Generic;
using CymeVik.Business.Intervals;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using CymeVik.Business.Expressions;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;

namespace CymeVik.Web.Services.Controllers.Api.Models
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
		/// Filled from TimeUnitsFromBaseline and counted in TargetTimeUnit.
		/// </summary>
		public int Target { get; set; }

		public IntervalTimeUnit TargetTimeUnit { get; set; }

		/// <summary>
		/// RangeBefore and RangeAfter are both counted in RangeTimeUnit, not in TargetTimeUnit.
		/// </summary>
		public int RangeBefore { get; set; }

		public int RangeAfter { get; set; }

		public IntervalTimeUnit RangeTimeUnit { get; set; }

		public string SubjectDataEntryInstructionTemplate { get; set; }

		/// <summary>
		/// CreateDays, EditHours and ViewHours sit next to the create, edit and view rules they
		/// belong to.
		/// </summary>
		public int CreateDays { get; set; }

		public SubjectEncounterRule? CreateRule { get; set; }

		public int EditHours { get; set; }

		public SubjectEncounterRule? EditRule { get; set; }
		
		public int ViewHours { get; set; }
		
		public SubjectEncounterRule ViewRule { get; set; }
		 
		public IEnumerable<int> VariableGroupIds { get; set; }

		public ApiScriptModel IntervalExpression { get; set; }

		public ApiScriptModel ScreeningExpression { get; set; }

		public DateTime? LastUpdateDate { get; set; }

		public ApiIntervalModel()
		{
		}

		public ApiIntervalModel(Interval interval)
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
			// The usage type is reduced to a single flag. Screening is true only for
			// IntervalUsageType.Screening, and every other usage type gives false.
			Screening = interval.IntervalUsageType == IntervalUsageType.Screening;
			SubjectDataEntryInstructionTemplate = interval.SubjectDataEntryInstructionTemplate;
			CreateDays= interval.EncounterSubjectCreateDays;
			this.CreateRule = interval.EncounterSubjectCreateRule;
			EditHours = interval.EncounterSubjectEditHours;
			EditRule = interval.EncounterSubjectEditRule;
			ViewHours = interval.EncounterSubjectViewHours;
			ViewRule = interval.EncounterSubjectViewRule;
			// A missing expression stays null rather than becoming an empty ApiScriptModel, so
			// clients see null for each one that is absent.
			if (interval.IntervalExpression != null)
			{
				IntervalExpression = new ApiScriptModel(interval.IntervalExpression);
			}
			if (interval.ScreeningExpression != null)
			{
				ScreeningExpression = new ApiScriptModel(interval.ScreeningExpression);
			}
			LastUpdateDate = interval.LastUpdateDate;
			// VariableGroupIds is never null after this constructor, because a missing list
			// becomes an empty one.
			VariableGroupIds = interval.VariableGroupIds ?? new List<int>();
		}
	}
}
