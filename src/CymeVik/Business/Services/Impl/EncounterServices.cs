/*
 * Handles the encounter side of data entry: deleting encounters, creating them (including for a
 * new anonymous subject or a subject not yet in a project), reading one encounter or a subject's
 * interval timeline, and saving edited variable values. Reads open their own non-transactional
 * SqlContext, gather rows from several DAOs, then assemble results after the context is disposed.
 * Saving runs one fixed order: resolve the encounter's details, validate, compare submitted values
 * with stored ones, recompute enrollment status, then write the encounter, revision, group
 * statuses, values, completion status and documents in one context. Other services are reached
 * through ServiceLocator, and most data access goes through static DAO and utility calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CymeVik.Business.Data.Dao.DataEntry;
using CymeVik.Business.Data.Dao.Encounters;
using CymeVik.Business.Data.Dao.Intervals;
using CymeVik.Business.Data.Dao.Subjects;
using CymeVik.Business.DataEntry;
using CymeVik.Business.Documents;
using CymeVik.Business.Encounters;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Intervals;
using CymeVik.Business.Portals;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Services.Utils;
using CymeVik.Business.Subjects;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Security;
using CymeVik.Common.Core.Validation;
using CymeVik.Core.Value;
using CymeVik.Data.Core;
using CymeVik.Data.Facade;
using CymeVik.Data.Xsd;
using DataEntryEncounter = CymeVik.Business.Encounters.DataEntryEncounter;
using Encounter = CymeVik.Business.IntervalsNS.Encounter;
using EncounterDataEntryManager = CymeVik.Business.IntervalsNS.EncounterDataEntryManager;
using EncounterHolder = CymeVik.Business.IntervalsNS.EncounterHolder;
using EncounterManager = CymeVik.Business.IntervalsNS.EncounterManager;
using IntervalEncounter = CymeVik.Business.IntervalsNS.IntervalEncounter;
using IntervalEncounterCollection = CymeVik.Business.IntervalsNS.IntervalEncounterCollection;
using ScreeningStatusRecalculationInformation = CymeVik.Business.IntervalsNS.ScreeningStatusRecalculationInformation;
using Subject = CymeVik.Business.SubjectsNS.Subject;
using SubjectManager = CymeVik.Business.SubjectsNS.SubjectManager;

namespace CymeVik.Business.Services.Impl
{
	/// <summary>
	/// Holds no fields, so every member works only from its arguments, ServiceLocator lookups and
	/// static DAOs.
	/// </summary>
	public class EncounterServices :  IEncounterServices
	{
		/// <summary>
		/// Deletes an encounter in the caller's context and, when the DAO reports that screening
		/// status needs recalculating, reloads the subject with the caller's roles for this project
		/// and recalculates it. The rollback flag is passed through to EncounterDAO.Delete
		/// unchanged.
		/// </summary>
		public void Delete(int userId, int customerId, int projectId, int encounterId, string changeReason, bool rollback, SqlContext context)
		{
			ProjectValue projectValue = ServiceLocator<ICacheServices>.Instance.GetProjectValue(projectId);

			// Checked before the DAO call, so a missing reason on a project that requires one
			// throws before anything is deleted.
			if (projectValue.UseChangeReason && string.IsNullOrEmpty(changeReason))
			{
				throw new WebApiException(ErrorDefinition.General.ChangeReasonRequired.ToError());
			}

			ScreeningStatusRecalculationInformation info = EncounterDAO.Delete(userId, 
				encounterId, 
				changeReason, 
				rollback, 
				context);

			// A null result from the DAO means no screening recalculation is done.
			if (null != info)
			{
			    // Roles are narrowed to this project by GetProjectRoles before the subject is
			    // loaded with them.
			    List<UserRoleAssignment> roles = GetProjectRoles(customerId, userId, projectId);
			    Subject subject = SubjectManager.SelectData(userId, roles, info.SubjectId, false);
				info.RecalculateScreeningStatus(customerId, userId, projectId, subject);
			}
		}

		/// <summary>
		/// Creates the subject first, with a default user and a null second argument, then hands it
		/// to AddEncounterForSubjectNotInProject and returns that same subject instance.
		/// </summary>
		public Subject AddEncounterForAnonymousSubject(
			ProjectValue project,
			int siteId,
			Portal portal,
			EncounterHolder holder,
			IList<int> variableGroupsToIgnore,
			EnrollmentStatus newStatus,
			IList<DataEntryDocument> documentList)
		{
			
			int customerId = project.CustomerId;
			Subject subject = ServiceLocator<ISubjectServices>.Instance.CreateWithDefaultUser(customerId, null);

			AddEncounterForSubjectNotInProject(project, siteId, portal, subject, holder, variableGroupsToIgnore, newStatus, documentList);

			return subject;
			
		}

		/// <summary>
		/// Adds an existing subject to the project, sends the welcome message, may set the
		/// subject's screening status, and writes a fresh encounter built from the holder's data,
		/// all inside one SqlContext opened with true. Any exception in that block goes to
		/// context.HandleException.
		/// </summary>
		public void AddEncounterForSubjectNotInProject(
			ProjectValue project,
			int siteId,
			Portal portal,
			Subject subject,
			EncounterHolder holder,
			IList<int> variableGroupsToIgnore,
			EnrollmentStatus newStatus,
			IList<DataEntryDocument> documentList)
		{
			var emailServices = ServiceLocator<IEmailServices>.Instance;

			EncounterDetails encounterDetails = holder.GetEncounterDetails(false);

			// The adjusted status is used for both the screening decision and the new encounter's
			// EnrollmentStatusId.
			newStatus = ScreeningEncounterUtils.AdjustEnrollmentStatus(project.ProjectId,
				encounterDetails, 
				newStatus);
			
			// Validation runs before the SqlContext is opened, so a rejected request makes no SQL
			// calls. Only the first parameter value is put into the message; if Parameters is null
			// the message ends after the colon.
			var validationError = EncounterServiceUtils.ValidateDataForAddingAnonymousSubjectAndEncounter(project.AreSubjectsScreened,
				holder.IsBaseline,
				holder.IntervalUsageType,
				holder.IntervalType,
				holder.ForAnonymousDataEntry,
				holder.IsForDoubleEntry,
                null);

			if (validationError != null)
				throw new Exception("Cannot create Encounter: " + validationError.Parameters?.Values.FirstOrDefault());

			// Starts empty and is handed to UpdateEncounterData.
			Dictionary<int, int> oldToNewVariableIdMap = new Dictionary<int, int>();
			
			// Kept so it can be passed to UpdateEncounterData separately as the original data set.
			VariableDataEntryDataSet origDataSet = holder.DataEntryDataSet;

			using (SqlContext context = new SqlContext(true)) // all SQL in a transaction w/ rollback
			{
				try
				{
					// Must run before the welcome message and the status update, which both work
					// on the subject as a project member.
					SubjectFacade.UpdateSubjectWithUserAndAddToProject(context, subject, siteId, project);

					emailServices.SendWelcomeMessage(project, portal, subject, subject.User, context);

					var useRandomization = project.UseRandomization;
					var validationMessages = new List<CymeVikError>();
					// The current subject status is passed as NotInProject and the previous
					// encounter status as NotSet because the subject has only just been added;
					// double data entry is passed as false.
					bool shouldSetNewScreeningStatusOnSubject = ScreeningEncounterUtils.ShouldSetNewScreeningStatusOnSubject(useRandomization, 
						encounterDetails,
						false,
						EnrollmentStatus.NotInProject,
						EnrollmentStatus.NotSet,
						newStatus,
						validationMessages);

					// Any message makes this path throw, carrying only the first message; the
					// exception is then passed to HandleException below.
					if (validationMessages.Any())
						throw new CymeVikException(
							string.Format("Status {0} is not a valid status for subject", newStatus)
							, validationMessages[0]);

					if (shouldSetNewScreeningStatusOnSubject)
					{
						subject.Enrollment.SetScreeningStatus(newStatus);
						// Writes only the first ProjectSubject row of the enrollment's data set.
						CymeVik.Data.Dao.ProjectSubjectDAO.UpdateData(subject.Enrollment.ProjectSubject.DataSet.ProjectSubject[0], context);
					}

					// Uses user id 1 when the subject has no user.
					int updateUserId = subject.User == null ? 1 : subject.User.UserId;

					var encounter = new Encounter(holder.IntervalId, project.ProjectId, subject.SubjectId, false);

					// The date is read before holder.EncounterDataSet is replaced on the next
					// line; otherwise the submitted date would be lost. It is then copied onto the
					// new encounter's first row along with the adjusted status.
					DateTime fromDate = holder.EncounterDataSet.Encounter[0].EncounterDate;
					holder.EncounterDataSet = encounter.DataSet;

					holder.EncounterDataSet.Encounter[0].EncounterDate = fromDate;
					holder.EncounterDataSet.Encounter[0].EnrollmentStatusId = (int) newStatus;
					// Called after the row fields are set and before UpdateEncounterData, so
					// exactly one encounter record exists when the data is written.
					EncounterFacade.EnsureExactlyOneEncounterRecordExists(encounter.DataSet);

					EncounterFacade.UpdateEncounterData(context,
						updateUserId,
						holder,
						variableGroupsToIgnore,
						documentList, 
						oldToNewVariableIdMap, 
						encounter.DataSet, 
						origDataSet);
					        
				}
				catch (Exception e)
				{
					context.HandleException(e);
				}
			}

		}

		/// <summary>
		/// Builds a new encounter for the interval, loads the add-mode holder, points the holder at
		/// the encounter's data set and persists the encounter through EncounterManager. It returns
		/// the same Encounter object that was saved.
		/// </summary>
		public Encounter CreateEncounter(int updateUserId, int customerId, int projectId, int subjectId, int intervalId) {
			var encounter = new Encounter(intervalId, projectId, subjectId, false);
			var holder = EncounterDataEntryManager.SelectDataForAdd(customerId, projectId, subjectId, intervalId, false);
			holder.EncounterDataSet = encounter.DataSet;
			EncounterManager.UpdateData(updateUserId, encounter);
			return encounter;
		}

		/// <summary>
		/// Reads only the encounter row in the caller's context; variable values and group statuses
		/// are not loaded, unlike GetEncounter.
		/// </summary>
		public DataEntryEncounter GetWithNoChildren(int projectId, int subjectId, int encounterId, SqlContext context)
		{
			return EncounterDAO.Get(projectId, subjectId, encounterId, context);
		}

		public DataEntryEncounter GetEncounter(int? viewerUserId, int customerId, int projectId, int subjectId, int encounterId, int? customEntityRevisionId, bool callerIsSubject)
		{
			return GetEncounterInternal(viewerUserId, customerId, projectId, subjectId, encounterId, customEntityRevisionId, callerIsSubject);
		}

		/// <summary>
		/// Passes intersectedEncounterId through to the DAO; GetIntervalEncounterCollection passes
		/// null here.
		/// </summary>
		public IList<DisplayVariableValue> GetEncounterDisplayVariableValues(int projectId, int subjectId, int? intersectedEncounterId, SqlContext context)
		{
			return DataEntryVariableValueDAO.GetEncounterDisplayVariableValues(projectId, subjectId, intersectedEncounterId, context);
		}

		/// <summary>
		/// Loads the subject's timeline: enrollment status, death and discontinuation dates,
		/// interval encounters, display values and per-group statuses, all in one read-only
		/// context. CreateEncounterCollection then joins them after the context is closed.
		/// </summary>
		public IntervalEncounterCollection GetIntervalEncounterCollection(int customerId, int projectId, int subjectId, bool subjectDataEnteredOnly)
		{
			EnrollmentStatus enrollmentStatus;
			DateTime? discontinuationDate;
			DateTime? deathDate;
			List<IntervalEncounter> intervalEncounters;
			IList<DisplayVariableValue> displayVariableValues;
			IList<IntervalVariableGroupSummary> variableGroupStatuses;
			using (SqlContext context = new SqlContext(false))
			{
				enrollmentStatus = SubjectDAO.GetEnrollmentStatus(projectId, subjectId, context);
				// NotSet is reported as NotInProject, so callers never receive NotSet from here.
				if (enrollmentStatus == (int)EnrollmentStatus.NotSet)
					enrollmentStatus = EnrollmentStatus.NotInProject;

				// Only enrolled subjects get the unentered not-collected state in their group
				// statuses.
				var showUnenteredNotCollectedState = enrollmentStatus == EnrollmentStatus.Enrolled;

				deathDate = CymeVik.Data.Dao.SubjectDAO.SelectDeathDate(context, customerId, subjectId);
				discontinuationDate = CymeVik.Data.Dao.ProjectSubjectDAO.SelectDiscontinuationDate(context, customerId, projectId, subjectId);
				// The third argument is the flag that GetIntervalEncounterCollectionLimited
				// exposes as includeUnenteredNonFixed; this method always passes true.
				intervalEncounters = CymeVik.Data.Dao.IntervalDAO.SelectIntervalEncounters(projectId, subjectId, true, context);
				displayVariableValues = DataEntryVariableValueDAO.GetEncounterDisplayVariableValues(projectId, subjectId, null, context);
				variableGroupStatuses = IntervalVariableGroupDAO.SelectVariableGroupStatuses(projectId, subjectId, showUnenteredNotCollectedState, subjectDataEnteredOnly, context);
			}

			return CreateEncounterCollection(intervalEncounters, enrollmentStatus, deathDate, discontinuationDate, variableGroupStatuses, displayVariableValues);
		}

		/// <summary>
		/// Same status mapping as GetIntervalEncounterCollection, but only interval encounters are
		/// loaded. Dates are passed as null and no group statuses or display values are attached.
		/// </summary>
		public IntervalEncounterCollection GetIntervalEncounterCollectionLimited(int customerId, int projectId, int subjectId, bool includeUnenteredNonFixed)
		{
			EnrollmentStatus enrollmentStatus;
			List<IntervalEncounter> intervalEncounters;
			using (SqlContext context = new SqlContext(false))
			{
				enrollmentStatus = SubjectDAO.GetEnrollmentStatus(projectId, subjectId, context);
				if (enrollmentStatus == (int)EnrollmentStatus.NotSet)
					enrollmentStatus = EnrollmentStatus.NotInProject;

				intervalEncounters = CymeVik.Data.Dao.IntervalDAO.SelectIntervalEncounters(projectId, subjectId, includeUnenteredNonFixed, context);
			}

			return new IntervalEncounterCollection(enrollmentStatus, intervalEncounters, null, null);
		}

		public IList<DataEntryVariableGroupStatus> GetVariableGroupStatuses(int projectId, int? intervalId, int subjectId, int encounterId, SqlContext context)
		{
			// Passes null as the custom entity revision id.
			return DataEntryVariableGroupStatusDAO.GetVariableGroupStatuses(projectId, intervalId, subjectId, encounterId, null, context);
		}

		public void SignOrUnSignVariableGroupStatuses(int lastUpdateUserId, int projectId, int subjectId, int encounterId, string changeReason, IEnumerable<DataEntryVariableGroupStatus> entities, SqlContext context)
		{
			DataEntryVariableGroupStatusDAO.SignOrUnSign(lastUpdateUserId, projectId, subjectId, encounterId, changeReason, entities, context);
		}

		/// <summary>
		/// Public entry point; every argument, including the optional revision id, variable list
		/// and context, is forwarded to SaveInternal as given.
		/// </summary>
		public IList<CymeVikError> Save(int lastUpdateUserId,
			bool updateBySubject,
			int customerId,
			DataEntryEncounter encounter,
			bool allowIncomplete,
			int? variableGroupIdToValidate,
			string changeReason,
			bool isForDoubleDataEntry,
			int? sourceCustomEntityRevisionId = null,
			IList<DataEntryVariableDefinition> variables = null,
			SqlContext context = null)
		{
			return SaveInternal(lastUpdateUserId, updateBySubject, customerId, encounter, allowIncomplete, variableGroupIdToValidate, changeReason,  isForDoubleDataEntry, sourceCustomEntityRevisionId, variables, context);
		}

		/// <summary>
		/// Returns null when the encounter row is missing. Otherwise it optionally overlays a
		/// custom entity revision, checks that a subject caller may see the encounter, loads group
		/// statuses and variable values (normal, system and expression), and records a subject
		/// view. After the context closes, values not entered by the subject are redacted for
		/// subject callers.
		/// </summary>
		internal static DataEntryEncounter GetEncounterInternal(int? viewerUserId, int customerId, int projectId, int subjectId, int encounterId, int? customEntityRevisionId, bool callerIsSubject)
		{
			DataEntryEncounter encounter;
			HashSet<int> expressionVariableIdsForEntity;

			using (SqlContext context = new SqlContext(false))
			{
				encounter = EncounterDAO.Get(projectId, subjectId, encounterId, context);

				if (null == encounter)
					return null;
				
				if (customEntityRevisionId.HasValue)
				{
					CustomEntityRevision revision = CustomEntityRevisionDAO.GetCustomEntityRevision(customEntityRevisionId.Value, context);

					// Also throws when the revision is not found, because a null CustomEntityId
					// never equals encounterId. Example: encounter 7 with a revision whose
					// CustomEntityId is 9 throws.
					if (encounterId != revision?.CustomEntityId)

						throw new Exception($"Encounter {encounterId} does not have revision for {customEntityRevisionId}");

					CustomEntityServices.SetRevisionDataOnCustomEntityEncounter(encounter, revision);

				}

				if (callerIsSubject)
				{
					EncounterServiceUtils.ValidateSubjectCanViewEncounter(IntervalDAO.Get(projectId, encounter.IntervalId, false, context), encounter);
				}

				// Statuses and values are both read for the requested revision id, or with null
				// when none was given.
				encounter.VariableGroupStatuses = DataEntryVariableGroupStatusDAO.GetVariableGroupStatuses(projectId, encounter.IntervalId, subjectId, encounterId, customEntityRevisionId, context);
				var normalValues = DataEntryVariableValueDAO.GetVariableValues(
					projectId,
					subjectId,
					encounter.IntervalId,
					encounterId,
					customEntityRevisionId,
					context);
				var systemValues = DataEntryVariableValueDAO.GetSystemVariableValues(projectId, subjectId, encounterId, context);
				// System values are appended without a duplicate check; expression values are then
				// merged by AddToVariableValues, which skips any variable id already present.
				normalValues.AddRange(systemValues);
				var calculatedExpressions = DataEntryExpressionDAO.GetAllExpressionVariableIdsAndExternalExpressionValues(customerId, encounter.ProjectId, encounter.IntervalId, encounter.SubjectId, context);
				IList<DataEntryVariableValue> expressionValues = calculatedExpressions.Item1;
				expressionVariableIdsForEntity = calculatedExpressions.Item2;

				AddToVariableValues(normalValues, expressionValues);
				encounter.VariableValues = normalValues;

				// The view is recorded for every successful read, in the same context;
				// viewerUserId may be null.
				SubjectDAO.RecordSubjectView(context, viewerUserId, projectId, subjectId, SubjectViewType.EncounterVariableValues);
			}

			// Runs after the context is disposed and modifies the lists already set on the
			// encounter, using the expression variable ids captured above.
			if(callerIsSubject)
				DataEntryServiceUtils.RedactNonSubjectEnteredValues(encounter.VariableGroupStatuses, encounter.VariableValues, expressionVariableIdsForEntity);

			return encounter;
		}

		/// <summary>
		/// Returns validation messages; an empty list means the save went through. It returns early
		/// with messages at several checkpoints: every check that can fail before the screening
		/// step runs before any write. After validation it compares submitted values with stored
		/// ones, applies the differences to the encounter, and writes changes in a fixed order:
		/// screening status, encounter row, revision, group statuses, values, system values and
		/// rewards, reconciliations, completion status, documents.
		/// </summary>
		internal static IList<CymeVikError> SaveInternal(int lastUpdateUserId, 
			bool updateBySubject, 
			int customerId, 
			DataEntryEncounter encounter, 
			bool allowIncomplete, 
			int? editedVariableGroupId,
			string changeReason, 
			bool isForDoubleDataEntry, 
			int? sourceCustomEntityRevisionId, 
			IList<DataEntryVariableDefinition> variables, 
			SqlContext unsafeSqlContext)
		{
			bool isInsert = encounter.IsInsert;
			int projectId = encounter.ProjectId;
			int subjectId = encounter.SubjectId;
			ProjectValue projectValue = ServiceLocator<ICacheServices>.Instance.GetProjectValue(projectId);
			
			var validationMessages = new List<CymeVikError>();

			// Built from the caller's context, which may be null when Save is called without one.
			using (var sqlContext = new SqlContext(unsafeSqlContext, true))
			{
				// Details are resolved from the encounter id or interval id; the interval id found
				// is written back so every later step uses the stored interval rather than the
				// submitted one.
				EncounterDetails encounterDetails = GetEncounterDetails(projectId, subjectId, encounter, sqlContext);
				int intervalId = encounterDetails.IntervalId;
				encounter.IntervalId = intervalId;
				bool isCustomEntityInterval = encounterDetails.IntervalType == IntervalType.CustomEntity;

				// When no variables are supplied they are loaded here. ToDictionary throws if two
				// definitions share a VariableId.
				variables = variables ?? ServiceLocator<IDataEntryServices>.Instance.GetVariableDefinitions(customerId, projectId, sqlContext);
				var variableDefinitionLookup = variables.ToDictionary(v => v.VariableId);

				IList<IntervalVariableGroup> intervalVariableGroups = IntervalVariableGroupDAO.GetList(intervalId, sqlContext);
				// Interval variable settings are loaded only for custom entity intervals and are
				// null otherwise; DetermineChanges and the custom entity adjustment both receive
				// that value.
				IList<IntervalVariableSetting> variableSettings = isCustomEntityInterval ? IntervalVariableSettingDAO.GetList(intervalId, sqlContext) : null;
				// Null on insert, so the code below uses null-conditional access whenever it reads
				// the previous status or edit time.
				DataEntryEncounter existingEncounter = isInsert ? null : EncounterDAO.Get(projectId, subjectId, encounter.EncounterId, sqlContext);

				if (isInsert)
				{
					// Custom entity inserts skip the new-encounter check.
					if (!isCustomEntityInterval)
						EncounterServiceUtils.ValidateNewEncounterCanBeCreated(customerId, projectId, subjectId, isForDoubleDataEntry, updateBySubject, projectValue, encounter, encounterDetails, validationMessages, sqlContext);
				}
				else
				{
					EncounterServiceUtils.ValidateEncounterCanBeModified(encounterDetails, validationMessages);
					if (updateBySubject)
					{
						EncounterServiceUtils.ValidateSubjectCanEditEncounter(encounterDetails, existingEncounter, validationMessages);
					}
				}

				// The set of edited groups depends on whether the subject is editing and on the
				// optional single group id; value and completeness validation are limited to these
				// groups.
				IList<int> variableGroupIdsBeingEdited = EncounterServiceUtils.GetVariableGroupIdsBeingEdited(updateBySubject, intervalVariableGroups, editedVariableGroupId);

				DataEntryServiceUtils.ValidateVariableValues(variableDefinitionLookup, encounter.VariableValues, variableGroupIdsBeingEdited, validationMessages);

				// Groups submitted with NotCollected status are passed to the completeness check
				// as just signed.
				List<int> variableGroupIdsFromJustSigned = encounter.VariableGroupStatuses.Where(s => s.DataCompletionStatus == CymeVik.Common.Core.Enums.DataCompletionStatus.NotCollected).Select(s => s.VariableGroupId).ToList();
				DataEntryServiceUtils.ValidateCompleteness(variables, encounter.VariableValues, variableGroupIdsBeingEdited, variableGroupIdsFromJustSigned, allowIncomplete, validationMessages);

				// Validations complete
				// Now we encounter logical fork of Custom Entity and non
				if (validationMessages.Any())
					return validationMessages;

				// Null for inserts, so stored values and system values are queried without an
				// encounter id.
				int? encounterIdPreSave = isInsert ? null : (int?)encounter.EncounterId;
				var createNewCustomEntityRevision = EncounterServiceUtilsForCustomEntities.ShouldCreateNewCustomEntityRevision(isInsert, encounterDetails, encounter);
				// Stored values come from the interval, the current revision or a source revision,
				// as chosen by QueryDataEntryVariableValues.
				var queriedValues = QueryDataEntryVariableValues(projectId, subjectId, encounterIdPreSave, encounter, sourceCustomEntityRevisionId, isInsert, createNewCustomEntityRevision, sqlContext);
				// Appends system and expression values to queriedValues in place and returns the
				// expression variable ids passed to DetermineChanges.
				var expressionVariablesOnlyInApi = AddSystemAndExpressionVariableValues(customerId, projectId, intervalId, subjectId, encounterIdPreSave, queriedValues, sqlContext);

				ChangedDataEntryData data = DataEntryServiceUtils.DetermineChanges(
					encounter.VariableValues,
					queriedValues,
					createNewCustomEntityRevision,
					sourceCustomEntityRevisionId.HasValue,
					variableSettings,
					variableDefinitionLookup,
					variableGroupIdsBeingEdited,
					expressionVariablesOnlyInApi);

				// Applies the computed differences to the submitted encounter; existingEncounter
				// is null on insert.
				data.ApplyChangesToEncounter(encounter, existingEncounter);

				// A second validation pass that runs after changes are applied; any message here
				// still returns before any write.
				EncounterServiceUtilsForCustomEntities.AdjustAndValidateCustomEntityInformation(isInsert, encounter, sourceCustomEntityRevisionId, encounterDetails, variableSettings, variableDefinitionLookup, validationMessages, sqlContext);

				if (validationMessages.Any())
					return validationMessages;

				// Computed from the encounter's values after the changes were applied.
				encounter.EnrollmentStatus = CalculateEnrollmentStatus(customerId, intervalId, encounter, encounterDetails, variables, sqlContext);

				try
				{
					// Screening rules apply only to projects that screen subjects, and never to
					// custom entity intervals.
					if (projectValue.AreSubjectsScreened && !isCustomEntityInterval)
					{
						var projectSubject = ProjectSubjectDAO.GetWithoutDerivedProperties(projectId, subjectId, sqlContext);
						var currentSubjectScreeningStatus = projectSubject.EnrollmentStatus;
						// The new status is validated only when it differs from the previous
						// encounter status, taken as NotSet on insert; failures return before the
						// subject's status is written.
						if (existingEncounter?.EnrollmentStatus != encounter.EnrollmentStatus)
						{
							ScreeningEncounterUtils.ValidateNewStatus(projectId, projectSubject.SiteId, projectSubject.EnrollmentStatus, existingEncounter?.EnrollmentStatus ?? EnrollmentStatus.NotSet, encounterDetails, encounter.EnrollmentStatus, isForDoubleDataEntry, validationMessages, unsafeSqlContext);
							if (validationMessages.Any())
								return validationMessages;
						}


						// The subject's own status is updated only when it differs from the
						// encounter's new status and ShouldSetNewScreeningStatusOnSubject agrees.
						if (projectSubject.EnrollmentStatus != encounter.EnrollmentStatus)
						{
							bool shouldSetNewScreeningStatusOnSubject = ScreeningEncounterUtils.ShouldSetNewScreeningStatusOnSubject(projectValue.UseRandomization,
								encounterDetails,
								isForDoubleDataEntry,
								currentSubjectScreeningStatus,
								existingEncounter?.EnrollmentStatus ?? EnrollmentStatus.NotSet,
								encounter.EnrollmentStatus,
								validationMessages);
							if (shouldSetNewScreeningStatusOnSubject)
							{
								ProjectSubjectDAO.UpdateEnrollmentStatus(lastUpdateUserId, projectId, subjectId, encounter.EnrollmentStatus, changeReason, sqlContext);
							}
						}
					}

					if (updateBySubject)
					{
						// A subject edit carries over the stored LastAllowableSubjectEditTime, so
						// the submitted value does not take effect; on insert it becomes null.
						encounter.LastAllowableSubjectEditTime = existingEncounter?.LastAllowableSubjectEditTime;
					}
					// The encounter row is written on insert or when its modifiable data differ
					// from the stored row; otherwise only values and statuses are saved.
					if (isInsert || !encounter.IsModifiableDataEqual(existingEncounter))
					{
						// Date changes are checked only when updating a non-custom-entity
						// encounter whose date actually changed.
						if(!isCustomEntityInterval && !isInsert && existingEncounter != null
						   && encounter.EncounterDate != existingEncounter.EncounterDate)
						{
							var error = EncounterDAO.ValidateEncounterDateChange(encounter, isInsert, encounterDetails.IntervalType, sqlContext);
							if (error != null)
							{
								validationMessages.Add(error);
								return validationMessages;
							}
						}

						EncounterDAO.Save(lastUpdateUserId, encounter, changeReason, sqlContext);
					}

					// Read only after the save step; every write below uses this id.
					var encounterIdForSaving = encounter.EncounterId;

					// When a new revision is needed, the DAO's revision id and effective date are
					// stored on the encounter so the status and value writes below target that
					// revision.
					if (createNewCustomEntityRevision)
					{
						(int revisionId, DateTime effectiveDate) = CustomEntityRevisionDAO.AddCustomEntityRevision(encounterIdForSaving, encounter.CreatedOnEncounterId, encounter.EffectiveDate, sqlContext);
						encounter.CustomEntityRevisionId = revisionId;
						encounter.EffectiveDate = effectiveDate;
					}

					// Reads the stored statuses for the target revision, which may be the one just
					// created.
					var entitySubsetBeforeUpdate = DataEntryVariableGroupStatusDAO.GetVariableGroupStatuses(projectId, intervalId, subjectId, encounterIdForSaving, encounter.CustomEntityRevisionId, sqlContext);
					// Inserts and new revisions are merged as new, with the changed group ids from
					// DetermineChanges; the merged list is what gets saved and what the category
					// check below inspects.
					var mergedWithOtherStatuses = DataEntryServiceUtils.SynchVariableGroupStatusesAndGetChanges(isInsert || createNewCustomEntityRevision, encounter.VariableGroupStatuses, entitySubsetBeforeUpdate, data.ChangedVariableGroupIds);
					DataEntryVariableGroupStatusDAO.Save(projectId, subjectId, encounterIdForSaving, encounter.CustomEntityRevisionId, mergedWithOtherStatuses, sqlContext);

					// Hidden variables are flushed before the changed values are written.
					DataEntryVariableValueDAO.FlushHiddenVariables(projectId, subjectId, encounterIdForSaving, encounter.CustomEntityRevisionId, sqlContext);
					DataEntryVariableValueDAO.Save(lastUpdateUserId, projectId, subjectId, encounterIdForSaving, data.ChangedValues, encounter.CustomEntityRevisionId, sourceCustomEntityRevisionId, variableDefinitionLookup, changeReason, sqlContext);
					// System values and rewards are saved only when the encounter has no revision
					// id.
					if (encounter.CustomEntityRevisionId == null)
					{
						DataEntryVariableValueDAO.SaveSystemVariableValues(lastUpdateUserId, customerId, projectId, subjectId, null, data, sqlContext);
						DataEntryVariableGroupStatusDAO.IssueRewardsForEncounter(projectId, subjectId, intervalId, encounterIdForSaving, lastUpdateUserId, sqlContext);
					}

					// Reconciliations are broken only when an existing custom entity had at least
					// one value changed.
					if (isCustomEntityInterval && !isInsert && data.ChangedValues.Count > 0)
					{
						CustomEntityReconciliationDAO.BreakReconciliations(lastUpdateUserId, projectId, subjectId, encounterIdForSaving, encounter.CreatedOnEncounterId, sqlContext);
					}

					// Recomputed after values and statuses are written, and stored back on the
					// returned encounter.
					encounter.DataCompletionStatus = EncounterDAO.UpdateDataCompletionStatusAndRewardPoints(projectId, intervalId, subjectId, encounterIdForSaving, encounter.CustomEntityRevisionId, sqlContext);

					// Project-subject completion is refreshed only if any merged status is in the
					// Subject or ProjectSubject category.
					if (mergedWithOtherStatuses.Any(s => s.Category == CymeVik.Common.Core.Enums.VariableGroupCategory.Subject || s.Category == CymeVik.Common.Core.Enums.VariableGroupCategory.ProjectSubject))
					{
						ProjectSubjectDAO.UpdateDataCompletionStatus(projectId, subjectId, sqlContext);
					}

					// Documents are saved last, after the encounter id is final.
					SaveDocuments(sqlContext, lastUpdateUserId, customerId, projectId, subjectId, encounterIdForSaving, data.ChangedValues);
					
				}
				catch (Exception e)
				{
					sqlContext.HandleException(e);
				}
			}
        			
			// Runs after the context is disposed. It keeps only values that are non-null, disabled
			// or hidden; an enabled, visible value with a null Value is dropped from the returned
			// encounter.
			encounter.VariableValues = encounter.VariableValues.Where(v => { return v.Value != null || !v.Enabled || v.Hidden; } ).ToList();
			
			return validationMessages;
		}

		/// <summary>
		/// Appends values whose variable id is not yet present; existing entries always win.
		/// Example: current ids {1, 2} and additions {2, 3} append only id 3. Duplicates within
		/// valuesToAdd are all appended, since the id set is not updated inside the loop.
		/// </summary>
		static void AddToVariableValues(IList<DataEntryVariableValue> currentValues, IList<DataEntryVariableValue> valuesToAdd)
		{
			var currentVariableIds = new HashSet<int>();
			foreach (DataEntryVariableValue value in currentValues)
			{
				currentVariableIds.Add(value.VariableId);
			}
			foreach (DataEntryVariableValue additionalValue in valuesToAdd)
			{
				if (!currentVariableIds.Contains(additionalValue.VariableId))
				{
					currentValues.Add(additionalValue);
				}
			}
		}

		/// <summary>
		/// Derives the raw status from the encounter's values and then applies the same project
		/// adjustment that AddEncounterForSubjectNotInProject applies to its status.
		/// </summary>
		static EnrollmentStatus CalculateEnrollmentStatus(int customerId, int intervalId, DataEntryEncounter encounter, EncounterDetails encounterDetails, IList<DataEntryVariableDefinition> variables, SqlContext sqlContext)
		{
			EnrollmentStatus newStatus = ScreeningEncounterUtils.CalculateEnrollmentStatus(customerId, encounter.VariableValues, variables, encounterDetails, intervalId, sqlContext);
			return ScreeningEncounterUtils.AdjustEnrollmentStatus(encounter.ProjectId, encounterDetails, newStatus);
		}

		/// <summary>
		/// Appends system values and then expression values to queriedValues with no duplicate
		/// check, unlike AddToVariableValues on the read path, and returns only the expression
		/// variable id set.
		/// </summary>
		private static HashSet<int> AddSystemAndExpressionVariableValues(int customerId, int projectId, int intervalId, int subjectId, int? encounterIdPreSave, List<DataEntryVariableValue> queriedValues, SqlContext sqlContext)
		{
			IList<DataEntryVariableValue> systemValues = DataEntryVariableValueDAO.GetSystemVariableValues(projectId, subjectId, encounterIdPreSave, sqlContext);
			var expressionVariablesOnlyInApi = DataEntryExpressionDAO.GetAllExpressionVariableIdsAndExternalExpressionValues(customerId, projectId, intervalId, subjectId, sqlContext);
			IList<DataEntryVariableValue> expressionValues = expressionVariablesOnlyInApi.Item1;
			var expressionVariablesOnlyInApi2 = expressionVariablesOnlyInApi.Item2;
			queriedValues.AddRange(systemValues);
			queriedValues.AddRange(expressionValues);
			return expressionVariablesOnlyInApi2;
		}

		/// <summary>
		/// With no group statuses the collection is returned without display values. Otherwise
		/// display values must be non-null, because ToLookup is called on them.
		/// </summary>
		static IntervalEncounterCollection CreateEncounterCollection(List<IntervalEncounter> intervalEncounters, EnrollmentStatus enrollmentStatus, DateTime? deathDate, DateTime? discontinuationDate, IList<IntervalVariableGroupSummary> variableGroupStatuses, IList<DisplayVariableValue> displayVariableValues)
		{
			if (variableGroupStatuses == null || variableGroupStatuses.Count == 0)
			{
				return new IntervalEncounterCollection(enrollmentStatus, intervalEncounters, deathDate, discontinuationDate);
			}

			var variableStatusesByInterval = variableGroupStatuses.ToLookup(ivg => ivg.IntervalId);
			var variableStatusesByEncounter = variableGroupStatuses.ToLookup(ivg => ivg.EncounterId);

			var displayValuesByEncounter = displayVariableValues.ToLookup(v => v.EncounterId);

			// Use Lookup as we want this method to NOT generate exceptions

			foreach (IntervalEncounter intervalEncounter in intervalEncounters)
			{
				int? encounterId = intervalEncounter.EncounterId;

				// Only persisted encounters get display values; an encounter with a null id has
				// none attached.
				if (encounterId != null)
				{
					intervalEncounter.DisplayVariableValues = displayValuesByEncounter[(int)encounterId];
				}

				IEnumerable<IntervalVariableGroupSummary> variableGroupStatusesSource;

				// An encounter with no id takes the statuses for its whole interval; one with an
				// id takes only the statuses recorded for that encounter.
				if (encounterId == null)
				{
					variableGroupStatusesSource = variableStatusesByInterval[intervalEncounter.IntervalId];
				}
				else
				{
					variableGroupStatusesSource = variableStatusesByEncounter[(int)encounterId];
				}

				foreach (IntervalVariableGroupSummary source in variableGroupStatusesSource)
				{
					// Each summary is copied into a new object, with the source's Status becoming
					// DataCompletionStatus, and appended to the group list of the interval
					// encounter.
					var target = new SubjectIntervalVariableGroupSummary(source.IntervalId, source.EncounterId, source.VariableGroupId, source.Revision);

					target.DisplayOrder = source.DisplayOrder;
					target.AllowSubjectsToEnterData = source.AllowSubjectsToEnterData;
					target.IsSigned = source.IsSigned;
					target.DataCompletionStatus = source.Status;
					target.IncompleteVariables.AddRange(source.IncompleteVariables);
					target.RewardPoints = source.RewardPoints;
					target.RewardReceived = source.RewardReceived;

					intervalEncounter.IntervalVariableGroups.Add(target);
				}
			}

			return new IntervalEncounterCollection(enrollmentStatus, intervalEncounters, deathDate, discontinuationDate);
		}

		/// <summary>
		/// At least one of the two ids must be a persisted id, or this throws. Any id that is not
		/// persisted is passed to the DAO as null; for example, a new encounter on a stored
		/// interval sends a null encounter id and the interval id.
		/// </summary>
		static EncounterDetails GetEncounterDetails(int projectId, int subjectId, DataEntryEncounter encounter, SqlContext sqlContext)
		{
			if (!EntityIdManager.IsIdForPersistedEntity(encounter.EncounterId) && !EntityIdManager.IsIdForPersistedEntity(encounter.IntervalId))
			{
				throw new Exception(
					"An Encounter must have either a valid Interval Id or a valid Encounter Id");
			}

			int? encounterIdToUse = EntityIdManager.IsIdForPersistedEntity(encounter.EncounterId) ? (int?) encounter.EncounterId : null;
			int? intervalIdToUse = EntityIdManager.IsIdForPersistedEntity(encounter.IntervalId) ? (int?) encounter.IntervalId : null;
			EncounterDetails details = EncounterDAO.GetDetails(projectId, intervalIdToUse, subjectId, encounterIdToUse, sqlContext);
			return details;
		}

		static List<UserRoleAssignment> GetProjectRoles(int customerId, int userId, int projectId)
		{
			// Keeps only the user's role assignments for this project.
			List<UserRoleAssignment> roles = ServiceLocator<IAuthorizationServices>.Instance.GetUserRoles(userId, customerId).Where(r => r.ProjectId == projectId).ToList();
			return roles;
		}

		/// <summary>
		/// Inserts, and new revisions with no source revision, read interval-level values with no
		/// encounter or revision id. Otherwise an encounter id is required: a new revision reads
		/// its source revision, and a plain update reads the encounter's current revision.
		/// </summary>
		static List<DataEntryVariableValue> QueryDataEntryVariableValues(int projectId, int subjectId, int? encounterId, DataEntryEncounter encounter, int? sourceCustomEntityRevisionId, bool isNewEncounter, bool createNewCustomEntityRevision, SqlContext sqlContext)
		{
			if (isNewEncounter || (createNewCustomEntityRevision && !sourceCustomEntityRevisionId.HasValue))
			{
				return DataEntryVariableValueDAO.GetVariableValues(projectId, subjectId, encounter.IntervalId, null, null, sqlContext);
			}
			if (!encounterId.HasValue)
			{
				throw new Exception("EncounterId required to query encounter variable values");
			}

			int? revisionIdToUseForQuery = createNewCustomEntityRevision ? sourceCustomEntityRevisionId : encounter.CustomEntityRevisionId;
			var queriedValues = DataEntryVariableValueDAO.GetVariableValues(projectId, subjectId, encounter.IntervalId, encounterId.Value, revisionIdToUseForQuery, sqlContext);
			return queriedValues;
		}

		/// <summary>
		/// Saves only document or signature values that were modified and not deleted. Each
		/// document is stamped with the encounter, project, subject and variable ids before it is
		/// saved, in the same context.
		/// </summary>
		private static void SaveDocuments(SqlContext context, int userId, int customerId, int projectId, int subjectId, int encounterId, IEnumerable<DataEntryVariableValue> values)
		{
			foreach (DataEntryVariableValue value in values)
			{
				if (value.VariableType.IsDocumentOrSignature() && value.ValueModified && !value.Delete)
				{
					DataEntryDocument document = value.Document;
					document.EncounterId = encounterId;
					document.ProjectSubjectProjectId = projectId;
					document.ProjectSubjectSubjectId = subjectId;
					document.SubjectSubjectId = subjectId;
					document.VariableId = value.VariableId;

					ServiceLocator<IDocumentServices>.Instance.Save(userId, customerId, document, context);
				}
			}
		}
	}
}
