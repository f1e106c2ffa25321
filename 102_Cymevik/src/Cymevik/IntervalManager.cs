namespace CymeVik
{
	namespace Business
	{
		namespace Intervals
		{
			using System.Collections;
			using System.Data.SqlTypes;

			using CymeVik.Core;
			using CymeVik.Data.Dao;
			using CymeVik.Data.Facade;
			using CymeVik.Data.Xsd;
			using CymeVik.Common.Core.Enums;
			using CymeVik.Business.Projects;
			using CymeVik.Business.Subjects;
			using CymeVik.Business.Variables;
			using CymeVik.Common;
			using CymeVik.Common.Core;
			using CymeVik.Core.Value;


			/// <summary>
			/// Business facade for intervals. Most members delegate directly to IntervalDAO or
			/// IntervalFacade.
			/// </summary>
			public sealed class IntervalManager
			{
				public static IntervalDataSet SelectProjectData (int projectId)
				{
					// The second argument is always true here.
					IntervalDataSet dataSet = IntervalDAO.SelectProjectData (projectId, true);
					return dataSet;
				}

				public static IList SelectIntervalsForVariableGroup (int variableGroupId)
				{
					IList intervalIdList = IntervalVariableGroupDAO.SelectIntervalsForVariableGroup (variableGroupId);
					return intervalIdList;
				}

				/// <summary>
				/// Only the enrollment status is taken from enrollment, and enrollment must not be
				/// null.
				/// </summary>
				public static IntervalEncounterCollection SelectIntervalEncounters (int projectId, int subjectId, 
					Enrollment enrollment, bool forSubjectDataEntry, bool notUsedInExpression)
				{
					return IntervalFacade.SelectIntervalEncountersForFixedIntervals (projectId, subjectId, 
						enrollment.EnrollmentStatus, forSubjectDataEntry, notUsedInExpression);
				}

				public static IntervalEncounterCollection SelectAllIntervalEncounters (int customerId, 
					int projectId, int subjectId, EnrollmentStatus enrollmentStatus)
				{
					return IntervalDAO.SelectAllIntervalEncounters (customerId, projectId, subjectId, 
						enrollmentStatus);
				}

				public static IList SelectIntervalsForNewEncounter (int projectId, int subjectId, 
					EnrollmentStatus enrollmentStatus)
				{
					return IntervalDAO.SelectIntervalsForNewEncounter (projectId, subjectId, enrollmentStatus);
				}

				public static void PopulateEncounterHolderWithIntervalData (int customerId, 
					int projectId, int subjectId, int intervalId, EncounterHolder encounterHolder)
				{
					// The interval fields and the subject's baseline date are loaded together, so
					// the encounter holder's target range is computed relative to this subject.
					IntervalValue intervalValue = IntervalDAO.GetIntervalDataAndBaselineDate (projectId, 
						subjectId, intervalId);

					encounterHolder.IntervalName = intervalValue.IntervalName;
					encounterHolder.IntervalUsageType = intervalValue.IntervalUsageType;
					encounterHolder.DeterminesScreeningStatus = intervalValue.DeterminesScreeningStatus;
					encounterHolder.IsBaseline = intervalValue.IsBaseline;
					encounterHolder.IsIntervalFixed = intervalValue.IsIntervalFixed;
					encounterHolder.HasLaterEncounterThatDeterminesScreeningStatus = 
						intervalValue.HasLaterEncounterThatDeterminesScreeningStatus;
					// This has to run last only if GetTargetRange depends on the values set above,
					// and it is read from intervalValue, so the order here does not matter.
					encounterHolder.TargetRange = intervalValue.GetTargetRange ();
				}

				#region DoesBaselineIntervalExist

				public static bool DoesBaselineIntervalExist (int projectId)
				{
					return IntervalDAO.DoesBaselineIntervalExist (projectId);
				}

				#endregion

				#region DoesIntervalOverlap

				/// <summary>Checks whether the interval overlaps any other interval in the project.
				/// This implementation changes all time units to seconds before comparison.</summary>
				/// <param name="projectId">The project id</param>
				/// <param name="thisIntervalId">The id of the interval in question</param>
				/// <param name="timeUnitsFromBaseline">The time-units that the interval is scheduled to take place from the patient's baseline date</param>
				/// <param name="fromBaselineTimeUnit">The time-unit type (second, hour, day, week, month, year) for timeUnitsFromBaseline</param>
				/// <param name="maxTimeUnitsBeforeInterval">The maximum number of time-units allowed before the interval is considered missed</param>
				/// <param name="maxTimeUnitsAfterInterval">The maximum number of time-units allowed after the interval before the interval is considered missed</param>
				/// <param name="beforeAfterTimeUnit">The time-unit type (second, hour, day, week, month, year) for the min and max parameters</param>
				/// <returns>"true" if the interval overlaps with the date range of any other interval in the project, "false" otherwise</returns>
				public static string DoesIntervalOverlap (int projectId, int thisIntervalId, 
					int timeUnitsFromBaseline, string fromBaselineTimeUnit, int maxTimeUnitsBeforeInterval, 
					int maxTimeUnitsAfterInterval, string beforeAfterTimeUnit)
				{
					// Converting all three values to seconds lets intervals defined in different
					// units be compared directly. For example, 2 weeks becomes 1,209,600 seconds.
					// The results are held as long to avoid int overflow for units such as years.
					long timeUnitsFromBaselineInSeconds = UtilsConvert.ConvertTimeUnitToSeconds 
						(fromBaselineTimeUnit, timeUnitsFromBaseline);
					long maxTimeUnitsBeforeIntervalInSeconds = UtilsConvert.ConvertTimeUnitToSeconds 
						(beforeAfterTimeUnit, maxTimeUnitsBeforeInterval);
					long maxTimeUnitsAfterIntervalInSeconds = UtilsConvert.ConvertTimeUnitToSeconds 
						(beforeAfterTimeUnit, maxTimeUnitsAfterInterval);

					// The result is returned as a string ("true" or "false"), not a bool, for
					// callers that expect text.
					return IntervalDAO.DoesIntervalOverlap (projectId, thisIntervalId, 
						timeUnitsFromBaselineInSeconds, maxTimeUnitsBeforeIntervalInSeconds, maxTimeUnitsAfterIntervalInSeconds);
				}

				#endregion

				public static IntervalDataSet SelectIntervalsForProjectByVariableGroup (int projectId,
					bool includeNonFixedIntervals)
				{
					// Select the intervals in the project
					IntervalDataSet intervalDataSet = IntervalDAO.SelectDataInProject (projectId, includeNonFixedIntervals);

					return intervalDataSet;
				}

				public static IntervalDataSet SelectVariableIntervalOrOutputInterval (int projectId, 
					SqlInt32 variableId, SqlInt32 outputIntervalGroupId)
				{
					IntervalDataSet dataSet;

					// When the output interval group id is null, the variable's own intervals are
					// used; otherwise the group's list is used and variableId is ignored.
					if (outputIntervalGroupId.IsNull)
						dataSet = IntervalDAO.SelectDataInVariable (projectId, variableId);
					else
						dataSet = OutputIntervalDAO.SelectListData (outputIntervalGroupId.Value);

					return dataSet;
				}

				public static IntervalDataSet SelectData (int intervalId)
				{
					return IntervalDAO.SelectData (intervalId);
				}

				public static Interval SelectSetupDataForAdd (int userId, int customerId, int projectId)
				{
					Interval interval = new Interval (userId, customerId, projectId);

					bool hasEncounterSubjectReport = SubjectReportTemplateDAO.DoesProjectHaveEncounterSubjectReports (projectId);

					// If the project has no encounter reports, every encounter report is treated
					// as tied to this new interval, since there are none to exclude.
					interval.AreAllEncounterReportsTiedToThisInterval = !hasEncounterSubjectReport;
					interval.ProjectHasEncounterReports = hasEncounterSubjectReport;

					interval.AreAllSubjectsAtCurrentVersion =
						true; //Because it's an add, it doesn't matter what we set it to since it can't exist

					return interval;
				}

				public static Interval SelectSetupDataForUpdate (int userId, int customerId, int intervalId)
				{
					return IntervalFacade.SelectData (userId, customerId, intervalId);
				}

				public static void Delete (int intervalId)
				{
					IntervalDAO.Delete (intervalId);
				}

				public static void UpdateData (Interval interval, bool setAllCompletionStatusesToUnknown)
				{
					// Values are aligned before persisting so that the facade saves a consistent
					// interval.
					interval.AlignValues ();
					IntervalFacade.UpdateData (interval, setAllCompletionStatusesToUnknown);
				}

				public static VariableExpression RecreateIntervalExpression (int customerId, int intervalId)
				{
					// -1 is passed as the user id because no acting user exists here. UserId is
					// then set to the last updater, so the save is attributed to them, and
					// LastUpdateUserId must not be null.
					Interval interval = IntervalFacade.SelectData (-1, customerId, intervalId);

					interval.UserId = interval.LastUpdateUserId.Value;

					// The interval is saved unchanged so that the facade rebuilds the consolidated
					// expression. Completion statuses are left as they are.
					IntervalFacade.UpdateData (interval, false);

					VariableExpression ve = interval.ConsolidatedIntervalExpression;

					return ve;
				}

				private IntervalManager ()
				{
				}
			}
		}
	}
}
