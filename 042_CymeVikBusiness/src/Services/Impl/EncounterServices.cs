/*
 * Encounter operations for one project subject. They cover deleting an encounter and possibly
 * recalculating screening status, and enrolling a subject into a project together with its first
 * encounter. They also create an empty encounter, load one encounter with its variable group
 * statuses, build the per-interval encounter list, and save data-entry values or variable group
 * statuses. Reads share a SqlContext opened with false, and writes run in one opened with true
 * whose exceptions go to HandleException. The anonymous-subject path creates the subject and then
 * reuses the not-in-project path.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Data.Dao.Encounters;
using CymeVik.Business.Data.Dao.DataEntry;
using CymeVik.Business.Data.Dao.Intervals;
using CymeVik.Business.Data.Dao.Subjects;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Portals;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Services.Utils;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Core.Value;
using CymeVik.Data.Core;
using CymeVik.Data.Facade;
using CymeVik.Business.Intervals;
using CymeVik.Data.Value;
using CymeVik.Data.Xsd;

#endregion

namespace CymeVik.Business.Services.Impl
{
	public class EncounterServices:IEncounterServices
	{
		/// <summary>
		/// When the project uses change reasons, a missing or empty reason is rejected before any
		/// database work. When the DAO delete returns recalculation info, the subject it names is
		/// reloaded with the caller's roles for this project, and its screening status is
		/// recalculated. A null result ends the call with no recalculation.
		/// </summary>
		public void Delete(int userId, int customerId, int projectId, int encounterId, string changeReason,bool auditTransaction)
		{
			var project = ServiceLocator<ICacheServices>.Instance.GetProjectValue(projectId);
			if (project.UseChangeReason && String.IsNullOrEmpty(changeReason))
			{
				throw new WebApiException(ErrorDefinition.General.RequiredParameterMissing.ToError("ChangeReason"));
			}
			var screeningStatusRecalculationInfo = Data.Dao.Encounters.EncounterDAO.Delete(userId, encounterId, changeReason,auditTransaction, null);
			if (screeningStatusRecalculationInfo != null)
			{
				var subject = SubjectManager.SelectData(userId, GetProjectRoles(userId, projectId), screeningStatusRecalculationInfo.SubjectId, false);
				screeningStatusRecalculationInfo.RecalculateScreeningStatus(customerId, userId, projectId, subject);
			}
		}

		/// <summary>
		/// Creates a subject with a default user under the project's customer, runs the
		/// not-in-project add path on it, and returns that subject.
		/// </summary>
		public Subject AddEncounterForAnonymousSubject(Portal portal, EncounterHolder holder,
			IList<int> variableGroupsToIgnore, EnrollmentStatus newStatus,
			IList<BinaryDocumentInfo> documentInfoList, ProjectValue project)
		{
			var subject = ServiceLocator<ISubjectServices>.Instance.CreateWithDefaultUser(project.CustomerId);
			AddEncounterForSubjectNotInProject(portal, subject, holder, variableGroupsToIgnore, newStatus, documentInfoList, project);
			return subject;
		}

		/// <summary>
		/// Puts the subject in the project and saves its first encounter within one SqlContext. The
		/// status is adjusted and the holder validated before that context opens. Any exception
		/// inside the block is passed to sqlContext.HandleException.
		/// </summary>
		public void AddEncounterForSubjectNotInProject(Portal portal, Subject subject, EncounterHolder holder,
			IList<int> variableGroupsToIgnore, EnrollmentStatus newStatus,
			IList<BinaryDocumentInfo> documentInfoList, ProjectValue project)
		{
			var emailService = ServiceLocator<IEmailServices>.Instance;
			newStatus = EncounterManager.AdjustNewStatus(holder, newStatus);
			EncounterFacade.ValidateDataForAddingAnonymousSubjectAndEncounter(holder, project);
			// Passed empty to UpdateEncounterData; nothing else in this method reads it.
			var qualifyingIntervalVariables = new Dictionary<int, int>();
			// Taken from the holder before its encounter data set is replaced below, then handed
			// to UpdateEncounterData as the data-entry data.
			var dataEntryDataSet = holder.DataEntryDataSet;
			using (var sqlContext = new SqlContext(true))
			{
				try
				{
					SubjectFacade.UpdateSubjectWithUserAndAddToProject(sqlContext, subject, portal.SiteId, project);
					
					// The welcome message goes only to an active user with a non-empty email
					// address, and it uses the same SqlContext as the enrollment.
					if (subject.User != null && subject.User.IsActive && !String.IsNullOrEmpty(subject.User.EmailAddress))
					{
						emailService.SendWelcomeMessage(portal.ProjectId, portal, subject, subject.User, sqlContext);
					}

					//If this is an autoscreen interval, set the status and date of enrollment.
					if (holder.IntervalUsageType == IntervalUsageType.Autoscreen && holder.IsIntervalFixed)
					{
						// The ProjectSubject row is written only when
						// SetNewScreeningStatusOnSubject returns true.
						if (subject.Enrollment.SetNewScreeningStatusOnSubject(holder, newStatus))
						{
							CymeVik.Data.Dao.ProjectSubjectDAO.UpdateData(subject.Enrollment.ProjectSubject.DataSet.ProjectSubject[0], sqlContext);
						}
					}

					var lastUpdateUserId = subject.User.UserId;
					
					// The new Encounter's fresh data set replaces the posted one. The posted
					// encounter date is read first and written back, and the status is set to the
					// adjusted newStatus, so only those two values carry over.
					var encounter = new Encounter(lastUpdateUserId, holder.IntervalId, project.ProjectId, subject.SubjectId, false);
					var encounterDate = holder.EncounterDataSet.Encounter[0].EncounterDate;
					holder.EncounterDataSet = encounter.DataSet;
					holder.EncounterDataSet.Encounter[0].EncounterDate = encounterDate;
					holder.EncounterDataSet.Encounter[0].EnrollmentStatusId = (int)newStatus;

					// Runs after the holder points at encounter.DataSet, so the check covers the
					// same data set that UpdateEncounterData saves.
					EncounterFacade.EnsureExactlyOneEncounterRecordExists(encounter.DataSet);

					//Save the Encounter and Variable Group info.
					EncounterFacade.UpdateEncounterData(sqlContext, lastUpdateUserId, holder, variableGroupsToIgnore, 
						documentInfoList, qualifyingIntervalVariables, encounter.DataSet, dataEntryDataSet);
				}
				catch (Exception ex)
				{
					sqlContext.HandleException(ex);
				}
			}
		}

		/// <summary>
		/// Builds a new encounter for the subject and interval, saves it through
		/// EncounterManager.UpdateData and returns it.
		/// </summary>
		public Encounter CreateEncounter(int updateUserId, int customerId, int projectId, int subjectId, int intervalId)
		{
			var encounter = new Encounter(updateUserId, intervalId, projectId, subjectId, false);
			var dataEntryHolder = EncounterDataEntryManager.SelectDataForAdd(customerId, projectId, null, intervalId, false);
			dataEntryHolder.EncounterDataSet = encounter.DataSet;
			EncounterManager.UpdateData(encounter);
			return encounter;
		}

        /// <summary>
        /// Runs all six reads on one SqlContext, then composes the group statuses in memory after
        /// the context is disposed. The composition uses the stored statuses, current values,
        /// hidden variable ids and variable definitions. External values are fetched with the
        /// project, interval and subject ids of the loaded encounter, not the arguments.
        /// </summary>
        public DataEntryEncounter GetEncounter(int customerId, int projectId, int subjectId, int encounterId, bool isForDoubleDataEntry)
        {
            DataEntryEncounter encounter;
            HashSet<int> hiddenVariables;
            List<DataEntryVariableDefinition> variableDefinitions;

            List<DataEntryVariableValue> variableValues;

            using (var sqlContext = new SqlContext(false))
            {
                // Factored these DAO calls out to allow a single sqlContext to be used for updating variable group statuses.
                encounter = EncounterDAO.Get(encounterId, sqlContext);
                encounter.VariableGroupStatuses = DataEntryVariableGroupStatusDAO.GetVariableGroupStatus(projectId, subjectId, encounterId, sqlContext);
                variableDefinitions = DataEntryVariableDAO.GetVariablesForEncounter(customerId, projectId, encounterId, isForDoubleDataEntry, sqlContext);
                hiddenVariables = DataEntryVariableGroupStatusDAO.GetHiddenVariables(encounterId, sqlContext);
                variableValues = DataEntryVariableValueDAO.GetVariableValues(encounterId, sqlContext);
                encounter.ExternalVariableValues = IntervalDAO.GetExternalIntervalDependentVariableValues(encounter.ProjectId, encounter.IntervalId, encounter.SubjectId, encounterId, sqlContext);
            }

            DataEntryServiceUtils.ComposeVariableGroupStatuses(encounter.VariableGroupStatuses, variableValues, hiddenVariables, variableDefinitions, false);

            return encounter;
        }

		/// <summary>
		/// An Unknown enrollment status becomes NotScreened before it selects interval encounters.
		/// Group statuses are limited by discontinueOrDeathOnly, which is true only for
		/// Discontinued. The dates, encounters and summaries come from one context and are merged
		/// by CreateEncounterCollection.
		/// </summary>
		public IntervalEncounterCollection GetIntervalEncounterCollection(int customerId, int projectId, int subjectId)
		{
			DateTime? deathDate;
			DateTime? discontinuationDate;
			EnrollmentStatus enrollmentStatus;
			List<IntervalEncounter> intervalEncounters;
			IList<Intervals.IntervalVariableGroupSummary> variableGroupStatuses;

			using (var sqlContext = new SqlContext(false)) {
				enrollmentStatus = SubjectDAO.GetEnrollmentStatus(projectId, subjectId, sqlContext);
				if (enrollmentStatus == EnrollmentStatus.Unknown) {
					enrollmentStatus = EnrollmentStatus.NotScreened;
				}
				var discontinueOrDeathOnly = enrollmentStatus == EnrollmentStatus.Discontinued;
				
				deathDate = CymeVik.Data.Dao.SubjectDAO.SelectDeathDate(sqlContext, customerId, subjectId);
				discontinuationDate = CymeVik.Data.Dao.ProjectSubjectDAO.SelectDiscontinuationDate(sqlContext, customerId, projectId, subjectId);

				intervalEncounters = CymeVik.Data.Dao.IntervalDAO.SelectIntervalEncounters(customerId, projectId, subjectId, enrollmentStatus, false, sqlContext);
                variableGroupStatuses = IntervalVariableGroupDAO.SelectVariableGroupStatuses(projectId, subjectId, discontinueOrDeathOnly, sqlContext);
			}

			return CreateEncounterCollection(variableGroupStatuses, intervalEncounters, enrollmentStatus, deathDate, discontinuationDate);
		}

		/// <summary>
		/// Uses the same status defaulting as the full version but reads no dates or group
		/// summaries, so the collection gets null for both dates.
		/// </summary>
		public IntervalEncounterCollection GetIntervalEncounterCollectionLimited(int customerId, int projectId, int subjectId, bool includeUnenteredNonFixed)
		{
			EnrollmentStatus enrollmentStatus;
			List<IntervalEncounter> intervalEncounters;

			using (var sqlContext = new SqlContext(false)) {
				enrollmentStatus = SubjectDAO.GetEnrollmentStatus(projectId, subjectId, sqlContext);
				if (enrollmentStatus == EnrollmentStatus.Unknown) {
					enrollmentStatus = EnrollmentStatus.NotScreened;
				}

				intervalEncounters = CymeVik.Data.Dao.IntervalDAO.SelectIntervalEncounters(customerId, projectId, subjectId, enrollmentStatus, includeUnenteredNonFixed, sqlContext);
			}

			return new IntervalEncounterCollection(enrollmentStatus, intervalEncounters, null, null, true);
		}

        /// <summary>
        /// With variableGroupStatusOnly set, only statuses are saved, after a concurrency check
        /// against queriedEncounter. Otherwise the posted values and change reason go to the data
        /// entry service, and queriedEncounter is unused.
        /// </summary>
        public void Save(int lastUpdateUserId, int customerId, DataEntryEncounter postedEncounter, DataEntryEncounter queriedEncounter, bool doubleDataEntry, bool variableGroupStatusOnly, string changeReason)
        {
            if (variableGroupStatusOnly)
            {
                SaveVariableGroupStatuses(lastUpdateUserId, postedEncounter, queriedEncounter);
            }
            else
            {
                var dataEntryService = ServiceLocator<IDataEntryServices>.Instance;
                dataEntryService.Save(lastUpdateUserId, customerId, postedEncounter, doubleDataEntry, changeReason);
            }
        }

        /// <summary>
        /// Posted and queried statuses must have equal counts, every posted group id needs a
        /// queried record, and each pair's LastUpdateDate must match; any mismatch throws
        /// ConcurrencyError. For example, 3 queried against 2 posted fails on count. Equal counts
        /// with one changed LastUpdateDate fail on that group. Only after all checks pass is the
        /// save opened with true.
        /// </summary>
        private static void SaveVariableGroupStatuses(int lastUpdateUserId, DataEntryEncounter postedEncounter, DataEntryEncounter queriedEncounter)
        {
            List<DataEntryVariableGroupStatus> postedVariableGroupStatusesCopy = postedEncounter.VariableGroupStatuses;
            List<DataEntryVariableGroupStatus> queriedVariableGroupStatusesCopy = queriedEncounter.VariableGroupStatuses;

            // Check that the variable group statuses posted from the client are identical to the one's queried from the Database.
            // Ideally this check should be done at a lower level, but the DTO's used at the other levels only have info needed for their processes.
            if (postedVariableGroupStatusesCopy.Count != queriedVariableGroupStatusesCopy.Count)
            {
                throw new WebApiException(ErrorDefinition.General.ConcurrencyError.ToError(
                    String.Format("Database has {0} variable group status records, but {1} where posted to the server.", queriedVariableGroupStatusesCopy.Count, postedVariableGroupStatusesCopy.Count)));
            }

            foreach (var postedVariableGroupStatus in postedVariableGroupStatusesCopy)
            {
                var queriedGroupId = postedVariableGroupStatus.VariableGroupId;
                // Matching is by VariableGroupId through a scan, so list order does not matter.
                var queriedVariableGroupStatus = queriedVariableGroupStatusesCopy.FirstOrDefault(vg => vg.VariableGroupId == queriedGroupId);
                if (queriedVariableGroupStatus == null)
                {
                    throw new WebApiException(ErrorDefinition.General.ConcurrencyError.ToError(
                        String.Format("Variable Group Status for Variable Group Id {0} does not have a matching record in the database.", postedVariableGroupStatus.VariableGroupId)));
                }

                // Check if the LastUpdateDate has changed on the server.  If so that means we are posting over someone else's data.
                if (postedVariableGroupStatus.LastUpdateDate != queriedVariableGroupStatus.LastUpdateDate)
                {
                    throw new WebApiException(ErrorDefinition.General.ConcurrencyError.ToError(
                        String.Format("Variable Group Status for Variable Group Id {0} has been modified since it was queried.", postedVariableGroupStatus.VariableGroupId)));
                }
            }


            using (var sqlContext = new SqlContext(true))
            {
                try
                {
                    DataEntryVariableGroupStatusDAO.Save(lastUpdateUserId, postedEncounter.VariableGroupStatuses, sqlContext);
                }
                catch (Exception ex)
                {
                    sqlContext.HandleException(ex);
                }
            }
        }

        #region Private Methods

        /// <summary>
        /// Attaches group summaries to each interval encounter and then wraps the list. When there
        /// are no summaries, or the list is null, the encounters are wrapped unchanged. An
        /// encounter with an EncounterId takes the summaries with that EncounterId; one without
        /// takes those whose IntervalId matches. For example, EncounterId 12 gets the summaries
        /// carrying 12, and an unentered interval 5 gets the IntervalId 5 ones. A key with no
        /// summaries yields an empty sequence.
        /// </summary>
        static IntervalEncounterCollection CreateEncounterCollection(IList<Intervals.IntervalVariableGroupSummary> variableGroupStatuses, List<IntervalEncounter> intervalEncounters, EnrollmentStatus enrollmentStatus, DateTime? deathDate, DateTime? discontinuationDate)
        {
            IntervalEncounterCollection intervalEncounterCollection;
            if (variableGroupStatuses == null || variableGroupStatuses.Count == 0)
            {
                intervalEncounterCollection = new IntervalEncounterCollection(enrollmentStatus, intervalEncounters, deathDate, discontinuationDate, true);
            }
            else
            {
                var noEncounterVariableGroupSummaries = variableGroupStatuses.ToLookup(ivg => ivg.IntervalId);
                var encounterVariableGroupSummaries = variableGroupStatuses.ToLookup(ivg => ivg.EncounterId);
                foreach (var intervalEncounter in intervalEncounters)
                {
                    var encounterLookupValue = intervalEncounter.EncounterId;
                    var variableGroupsForInterval = encounterLookupValue.HasValue ? encounterVariableGroupSummaries[encounterLookupValue] : noEncounterVariableGroupSummaries[intervalEncounter.IntervalId];
                    foreach (var variableGroupCompletionStatus in variableGroupsForInterval)
                    {
                        var subjectIntervalVariableGroup = new SubjectIntervalVariableGroupSummary(
                            variableGroupCompletionStatus.IntervalId,
                            variableGroupCompletionStatus.EncounterId,
                            variableGroupCompletionStatus.VariableGroupId,
                            variableGroupCompletionStatus.Revision)
                        {
                            DisplayOrder = variableGroupCompletionStatus.DisplayOrder,
                            IsSigned = variableGroupCompletionStatus.IsSigned,
                            DataCompletionStatus = variableGroupCompletionStatus.Status
                        };
                        // Each new group entry gets its summary's incomplete variables and is
                        // appended in the order the summaries were read.
                        subjectIntervalVariableGroup.IncompleteVariables.AddRange(variableGroupCompletionStatus.IncompleteVariables);
                        intervalEncounter.IntervalVariableGroups.Add(subjectIntervalVariableGroup);
                    }
                }
                intervalEncounterCollection = new IntervalEncounterCollection(enrollmentStatus, intervalEncounters, deathDate, discontinuationDate, true);
            }

            return intervalEncounterCollection;
        }

        /// <summary>
        /// Returns the user's roles for this project from the login result, or null when the login
        /// result has no ProjectRoles.
        /// </summary>
        private static ProjectRoles GetProjectRoles(int userId, int projectId)
        {
            var authService = ServiceLocator<IAuthenticationServices>.Instance;
            var loginResult = authService.GetLoginResult(userId, true);
            return loginResult.ProjectRoles != null ? loginResult.ProjectRoles[projectId] : null;
        }

        #endregion
	}
}
