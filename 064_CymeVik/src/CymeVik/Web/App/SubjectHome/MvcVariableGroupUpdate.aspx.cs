/*
 * Serves a portal data-entry page where a subject, or an anonymous visitor, fills in variable
 * groups either for an interval encounter or for project-level subject data. Page_Load clears the
 * session DataCache on a first request, resolves the portal page, enforces authentication, and
 * builds the form around a DataEntryPanel. OnPreRender hands Save to the form action, which runs
 * PerformValidate, OnValidate and PerformSave in that order and may redirect. Lazy properties load
 * the dataset, adapter, encounter holder, portal and subject once, keep them in the session
 * DataCache across postbacks, and read one another, so a cleared cache rebuilds them all.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using CymeVik.Business;
using CymeVik.Business.Access;
using CymeVik.Business.Portals;
using CymeVik.Business.Security;
using CymeVik.Business.Security.Providers;
using CymeVik.Business.Variables;
using CymeVik.Business.Variables.ValueProcessor;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Constants;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Validation;
using CymeVik.Core.Caches;
using CymeVik.Data.Core;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.CachedData;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Core.Utils;
using CymeVik.Web.UI.CustomPortal;
using CymeVik.Web.UI.Utils;
using EncounterManager = CymeVik.Business.IntervalsNS.EncounterManager;
using ProjectSubjectManager = CymeVik.Business.SubjectsNS.ProjectSubjectManager;
using SubjectDataEntryManager = CymeVik.Business.SubjectsNS.SubjectDataEntryManager;
using SubjectManager = CymeVik.Business.SubjectsNS.SubjectManager;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Data.Dao.Intervals;
using CymeVik.Business.ExpressionEvaluation;
using CymeVik.Business.Config;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Services;
using CymeVik.Common.Core.Encryption;
using CymeVik.Web.UI.Controls;
using CymeVik.Web.UI.App_Code.Controls.DataEntryPanelCore;
using CymeVik.Core.Value;
using CymeVik.Business.SubjectsNS;
using CymeVik.Common.Core.TypeConversion;

namespace CymeVik.Web.App.SubjectHome
{
	public class MvcVariableGroupUpdate: Page

	{
		/// <summary>
		/// Key under which GetEncounterHolder stores the Encounter beside its holder; the Encounter
		/// property reads it back after forcing that load.
		/// </summary>
		private const string EncounterCacheKey = "Encounter";

		private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

		#region Member Variables

		/// <summary>
		/// Built in Page_Load from the executor's generated HTML; CreatePage and CreatePanel read
		/// its before/after-form and before/after-panel fragments, so Page_Load must set it first.
		/// </summary>
		private FormParts FormParts;
		/// <summary>
		/// Set by OnValidate: an adjusted screening result for fixed screening-enrollment
		/// intervals, Undefined for other encounters. PerformSave passes it to persistence, so it
		/// only holds a meaningful value when OnValidate ran earlier in the same request.
		/// </summary>
		private EnrollmentStatus _calculatedEnrollmentStatus;
		/// <summary>
		/// While false, PerformValidate runs the page's Validate before reading IsValid.
		/// </summary>
		private bool _hasValidated;
		/// <summary>
		/// When true, a successful Save registers the client script that clears the browser's
		/// dirty-state tracking.
		/// </summary>
		private bool _resetDirtyStateOnSave = true;

		/// <summary>
		/// The three placeholders receive the generated HTML and the server form built by
		/// CreatePage and CreatePanel.
		/// </summary>
		protected PlaceHolder BeforeFormPlaceHolder;
		protected PlaceHolder FormPlaceHolder;
		protected PlaceHolder AfterFormPlaceHolder;

		#endregion

	    /// <summary>
	    /// Resolved from the pagePath in Page_Load; IntervalId, CreatePanel and OnPreRender read
	    /// its authentication setting, so none of them work before Page_Load.
	    /// </summary>
	    protected PortalPage PortalPage{ get; set; }
		#region Public Properties

		public DataCache DataCache
		{
			get
			{
				// GetEncounterHolder writes intervalId and projectId into Parameters, so a
				// case-insensitive table is created here on first access.
				if (ContextManager.Current.SessionManager.DataCache.Parameters == null)
					ContextManager.Current.SessionManager.DataCache.Parameters = CollectionUtils.CreateCaseInsensitiveHashtable();

				return ContextManager.Current.SessionManager.DataCache;
			}
		}

		/// <summary>
		/// Loaded once per cache lifetime. For encounters it reuses the holder's dataset, so panel
		/// edits land in the same dataset EncounterManager persists; otherwise subject data is
		/// loaded with completed groups and without system variables.
		/// </summary>
		protected VariableDataEntryDataSet DataEntryDataSet
		{
			get
			{
				string cacheKey = "DataEntryDataSet";

				// If we don't have the dataset in the cache, create one and cache it
				if (!DataCache.Contains(cacheKey))
				{
					// If we are dealing with an encounter, take the dataEntryDataSet from the EncounterHolder
					VariableDataEntryDataSet dataSet = IsEncounter
						? EncounterHolder.DataEntryDataSet
						: SubjectDataEntryManager.GetData(UserId, ProjectValue.CustomerId, ProjectValue.ProjectId, SubjectId, includeCompleted: true, includeSystemVariables: false);

					DataCache.AddCachedObject(cacheKey, dataSet);
				}

				return DataCache.GetCachedObject<VariableDataEntryDataSet>(cacheKey);
			}
		}

		/// <summary>
		/// Wraps the dataset for the panel and for saving, and carries the named expressions it
		/// evaluates. Stored under two keys so the preview consumer finds the same instance.
		/// </summary>
		protected DataEntryDataSetAdapter DataSetAdapter
		{
			get
			{
				string cacheKey = "DataSetAdapter";

				if (!DataCache.Contains(cacheKey))
				{
					DataEntryDataSetAdapter dataEntryDataSetAdapter;

					int projectId = ProjectValue.ProjectId;
					if (IsEncounter)
					{
						int? encounterId = EncounterId;

						// If we are an anonymous user, there won't be any data to select, so create an empty dictionary
						if (SubjectId == null)
						{
							dataEntryDataSetAdapter = new DataEntryDataSetAdapter(
								projectId, -1, encounterId, DataEntryDataSet, new Dictionary<int, string>());
						}
						else
						{
							// Authenticated encounters pull values of variables in other intervals
							// that this interval depends on.
							IDictionary<int, string> intervalExternalDependentVariableValues =
								VariableManager.SelectIntervalExternalDependentVariableValues(encounterId, IntervalId.Value, projectId, SubjectId.Value);

							dataEntryDataSetAdapter = new DataEntryDataSetAdapter(
								projectId, SubjectId.Value, encounterId, DataEntryDataSet, intervalExternalDependentVariableValues);
						}

						dataEntryDataSetAdapter.Expressions.Add("ScreeningExpression", EncounterHolder.ScreeningExpression);
						dataEntryDataSetAdapter.Expressions.Add("IntervalExpression", EncounterHolder.VariableGroupSetExpression);
					}
					else
					{
						dataEntryDataSetAdapter = new DataEntryDataSetAdapter(projectId, SubjectId, DataEntryDataSet);
						dataEntryDataSetAdapter.Expressions.Add("ProjectExpression", DataEntryEntity.GetVariableGroupSetExpression(
							DataEntryDataSet));
					}

					DataCache.AddCachedObject(cacheKey, dataEntryDataSetAdapter);
					DataCache.AddCachedObject("VariablePanelPreviewAdapter", dataEntryDataSetAdapter);
				}

				return DataCache.GetCachedObject<DataEntryDataSetAdapter>(cacheKey);
			}
		}

		/// <summary>
		/// Calls GetEncounterHolder only for its side effect of filling both cache entries.
		/// </summary>
		protected Encounter Encounter
		{
			get
			{
				GetEncounterHolder();
				return DataCache.GetCachedObject<Encounter>(EncounterCacheKey);
			}
		}

		protected EncounterHolder EncounterHolder
		{
			get
			{
				return GetEncounterHolder();
			}
		}

		protected Portal Portal
		{
			get
			{
				if (!DataCache.Contains("Portal"))
				{
					// Looked up once by the portalId request parameter and then served from the
					// cache.
					DataCache.AddCachedObject("Portal", ServiceLocator<IPortalServices>.Instance.Get(PortalId.Value));
				}

				return DataCache.GetCachedObject<Portal>("Portal");
			}
		}

		protected int? PortalId
		{
			get
			{
				return TypeConvert.ChangeType<int>(Request["portalId"]);
			}
		}

		protected PortalUrlType PortalMatchMethod
		{
			get
			{
				return TypeConvert.ChangeType<PortalUrlType>(Request["urlMatchMethod"]);
			}
		}

		protected ProjectValue ProjectValue
		{
			get
			{
				// Not cached here; each access asks ProjectValueCache with the portal's project
				// id.
				return ProjectValueCache.GetValue(Portal.ProjectId);
			}
		}

		protected int? IntervalId
		{
			get
			{
				// ENG-15545 If the page doesn't require authentication, just get the current id
				if (PortalPage.EffectiveAuthentication != PortalPageAuthentication.Required)
				{
					return ServiceLocator<IIntervalServices>.Instance.GetAnonymousDataEntryIntervalId(ProjectValue.ProjectId);
				}

                return TypeConvert.ChangeType<int?>(EncryptionUtils.DecryptModelParameter("intervalId", Request["intervalId"]));
            }
		}

		protected bool IsDue
		{
			get
			{
				// A missing flag counts as due, which keeps the panel editable for requests that
				// never send it.
				if (Request["IsDue"] == null) return true;
				return TypeConvert.ChangeType<bool>(Request["isDue"]);
			}
		}

		#region ActivatableControlPanel Properties

		protected bool IsEncounterVariableGroup
		{
			get
			{
				// Same test as IsEncounter; each read re-evaluates IntervalId, which may call the
				// interval service.
				return IntervalId != null;
			}
		}

		protected bool IsEncounter
		{
			get
			{
				return IntervalId != null;
			}
		}

		protected Subject Subject
		{
			get
			{
				if (!DataCache.Contains("Subject"))
				{
					// Needs UserId and SubjectId, so only authenticated requests may read this;
					// callers check SubjectId or the auth cookie first.
					ProjectRoles projectRoles = new ProjectRoles(ProjectValue.ProjectId);
					Subject subject = ServiceLocator<ISubjectServices>.Instance.GetSubject(UserId.Value,
						SubjectId.Value, true, false, projectRoles);

					DataCache.AddCachedObject("Subject", subject);
				}

				return DataCache.GetCachedObject<Subject>("Subject");
			}
		}

		#endregion
		#endregion

		#region Overriden Properties

        private int? EncounterId
        {
            // Null means no encounter exists yet, which makes GetEncounterHolder build a new one.
            get { return TypeConvert.ChangeType<int?>(EncryptionUtils.DecryptModelParameter("encounterId", Request["encounterId"])); }
        }

		private int? SubjectId
		{
			get
			{
				// Null for unauthenticated requests, which selects the anonymous branches in
				// saving, validation and panel setup.
				if (!PortalAuthenticationCookie.FromCurrentRequest().Authenticated) return null;
				return PortalAuthenticationCookie.FromCurrentRequest().UserInfo.SubjectId;
			}
		}

		private int? VariableGroupId
		{
			get
			{
				// A missing or empty value means no single group was requested, so
				// CreateDataEntryPanel shows every group the subject enters.
				string strVariableGroupId = Request["variableGroupId"];
				if (string.IsNullOrEmpty(strVariableGroupId))
					return null;

				return TypeConvert.ChangeType<int?>(EncryptionUtils.DecryptModelParameter("variableGroupId", strVariableGroupId));
			}
		}

		protected bool AllowSave
		{
			get
			{
				// Reading this forces the encounter holder to load.
				return IsDue || EncounterHolder.IsEditable;
			}
		}

		protected bool ResetDirtyStateOnSave
		{
			get { return _resetDirtyStateOnSave; }
			set { _resetDirtyStateOnSave = value; }
		}
        #endregion
		/// <summary>
		/// Control enabling the variable panel
		/// </summary>
		private DataEntryPanel DataEntryPanel { get; set; }


		#region Member Variables
		private int? UserId
		{
			get
			{
				if (PortalAuthenticationCookie.FromCurrentRequest().Authenticated)
				{
					return PortalAuthenticationCookie.FromCurrentRequest().UserInfo.UserId;
				}
				return null;
			}
		}

		/// <summary>
		/// Writes validated data through one of three paths: create an anonymous subject, add an
		/// encounter for a subject outside the project, or update an existing enrollment. Returns
		/// false only when the enrollment limit blocks an anonymous save.
		/// </summary>
		public bool PerformSave()
		{
			// Captured before the status calculation so persistence can record which groups failed
			// validation.
			List<int> invalidVariableGroupIds = DataEntryPanel.InvalidVariableGroups.Select(vg => vg.VariableGroupId).ToList();

			DataSetAdapter.CalculateVariableGroupDataEntryStatus(null);

			// If the subject isn't created, ONLY do encounters
			if (SubjectId == null)
			{

			    // Verify we haven't hit our screening limit
			    if (CheckForEnrollmentLimit() != null) {
			        // Save then returns false and skips the dirty-state reset.
			        return false;
			    }

				Subject subject = ServiceLocator<IEncounterServices>.Instance.AddEncounterForAnonymousSubject(Portal, EncounterHolder,
					invalidVariableGroupIds, _calculatedEnrollmentStatus, DataSetAdapter.GetDocumentInfoList(), ProjectValue);

				// The user is loaded from the newly created subject so that the login below can
				// use its username; setting the cookie makes the following requests authenticated
				// as that subject.
				User user = ServiceLocator<IUserServices>.Instance.Get(subject.User.UserId);
				//Login the user
				string ipAddress = Request.ServerVariables["REMOTE_ADDR"];
				LoginAttempt loginAttempt = ServiceLocator<IAuthenticationServices>.Instance.Login(user.Username, null, ipAddress, false, null, Portal);
				PortalAuthentication.Instance.SetAuthCookie(loginAttempt);
			}
			else if (Subject.Enrollment.EnrollmentStatus == EnrollmentStatus.NotApplicable) {
				ServiceLocator<IEncounterServices>.Instance.AddEncounterForSubjectNotInProject(
						Portal, Subject, EncounterHolder,
						invalidVariableGroupIds,
						_calculatedEnrollmentStatus,
						DataSetAdapter.GetDocumentInfoList(),
						ProjectValue);

				User user = ServiceLocator<IUserServices>.Instance.Get(Subject.User.UserId);
				//Login the user
				string ipAddress = Request.ServerVariables["REMOTE_ADDR"];
				LoginAttempt loginAttempt = ServiceLocator<IAuthenticationServices>.Instance.Login(user.Username, null, ipAddress, false, null,
						Portal);
				PortalAuthentication.Instance.SetAuthCookie(loginAttempt);
			}
			else
			{
				Enrollment enrollment = Subject.Enrollment;

				// update encounter data
				if (IsEncounter)
				{
					EncounterManager.PersistEncounter(UserId.Value, EncounterHolder, enrollment,
						DataSetAdapter.GetDocumentInfoList(), _calculatedEnrollmentStatus, invalidVariableGroupIds);
				}
				else
				{
					// Modify the ProjectSubject DataTable so it knows that it is modified
					ProjectSubjectManager.UpdateData(enrollment.ProjectSubject.DataSet.ProjectSubject[0]);

					// Update the data and reset the dirty flags
					DataCompletionStatus previousDataCompletionStatus = SubjectDataEntryManager.UpdateSubjectVariableData(
						UserId.Value, ProjectValue.ProjectId, SubjectId.Value,
						ProjectValue.AreSubjectsScreened, invalidVariableGroupIds, DataSetAdapter.DataSet,
						DataSetAdapter.GetDocumentInfoList());

					// Update the subject DataTable so it knows that it is modified
					enrollment.ProjectSubject.DataCompletionStatus = previousDataCompletionStatus;
					SubjectManager.UpdateData(Subject);
				}

				// Documents are only flushed on this path, after the encounter or subject data is
				// written.
				DataSetAdapter.FlushDocuments();
			}
			return true;
		}

		private void Page_Error(object sender, EventArgs e)
		{
			// Log the exception
			Exception exception = Server.GetLastError();
			// Clearing the error stops ASP.NET from rendering its own error page, so the redirect
			// below is what the visitor sees; the exception Page_Load throws for non-viewable
			// encounters ends up here.
			Server.ClearError();
			Logger.FatalException("Unhandled Exception", exception);

			SystemUtils.AddExceptionToSession(exception, Request.IsAuthenticated);

			// Redirect to the irrecoverable error page
			string irrecoverableErrorPath = ServiceLocator<IPortalPageServices>.Instance.GetPath(PortalId.Value, PortalPageType.IrrecoverableError);
			string url = PortalPageFunctionExecuter.CreateUrl(Request.ApplicationPath, Portal, irrecoverableErrorPath, PortalMatchMethod);

			Response.Redirect(url);
		}


		/// <summary>
		/// Runs after PerformValidate has switched the panel validators off; switching them back on
		/// here is what fills InvalidVariableGroups. Any invalid group fails validation before the
		/// encounter rules are checked.
		/// </summary>
		public bool OnValidate() {
			// Enable the validators so we know if there are any invalid tabs
			DataEntryPanel.EnableValidators(true);

			if (DataEntryPanel.InvalidVariableGroups.Count != 0)
			{
			    return false;
			}

			// Perform the requested action
			if (IsEncounter)
			{
				EncounterHolder encounterHolder = EncounterHolder;

				// If the subject typed an Encounter name of a disabled interval, throw an error
				if (encounterHolder.HasEncounter && !EncounterHolder.IsEditable)
				{
					ValidationMessage message = new ValidationMessage(ErrorCode.CannotDataEntryEncounter, EncounterHolder.IntervalName);
					Page.Validators.Add(new FailedValidation(message));
					return false;
				}

				if (!encounterHolder.HasEncounter && !EncounterHolder.IsCreatable)
				{
					ValidationMessage message = new ValidationMessage(ErrorCode.CannotDataEntryNewEncounter, EncounterHolder.IntervalName);
					Page.Validators.Add(new FailedValidation(message));
					return false;
				}


				// Only fixed screening-enrollment intervals compute an enrollment status from the
				// screening expression and the entered values, then let EncounterManager adjust it
				// against the holder.
				if (encounterHolder.IntervalUsageType == IntervalUsageType.ScreeningEnrollment &&
				    encounterHolder.IsIntervalFixed)
				{
					// Calculate the status and adjust it if we are in a screening/enrollment interval
					VariableDataEntryDataSet dataSet = DataSetAdapter.DataSet;
					EnrollmentStatusCalculator calc = new EnrollmentStatusCalculator(
						encounterHolder.ScreeningExpression,
						DataSetAdapter.GetVariableValues(),
						dataSet.Variable);
					EnrollmentStatus rawEnrollmentStatus = calc.CalculateEnrollmentStatus();

					_calculatedEnrollmentStatus = EncounterManager.AdjustNewStatus(encounterHolder, rawEnrollmentStatus);

					// The status change is only checked for a known subject already in the
					// project; anonymous visitors and NotApplicable subjects skip this check.
					if (SubjectId != null && 
                        Subject.Enrollment.EnrollmentStatus != EnrollmentStatus.NotApplicable) {
						ValidationMessage message = encounterHolder.ValidateNewStatusIsOkay(Subject.Enrollment, _calculatedEnrollmentStatus);
						if (message != null)
						{
							Page.Validators.Add(new FailedValidation(message));
							return false;
						}
					}
				}
				else
				{
					_calculatedEnrollmentStatus = EnrollmentStatus.Undefined;
				}
			}

			return true;
		}

		/// <summary>
		/// Calls PreValidate on the active control, on the page and on each visible update control,
		/// then runs page validation and each visible control's own Validate.
		/// </summary>
		public virtual bool PerformValidate()
		{
			ActivatableControl activeControl = ActivatableControlPanel.GetActiveControl(this);
			if (activeControl != null)
			{
				activeControl.PreValidate();
			}
			PreValidate();

			// Find all children controls that are visible and update
			IList<IUpdateEntityUserControl> updateEntityUserControls = ControlUtils.FindAllChildren<IUpdateEntityUserControl>(this);
			foreach (ActivatableControl control in updateEntityUserControls)
			{
				if (!control.Visible)
					continue;

				control.PreValidate();
			}

			// Perform the save
			if (!_hasValidated)
				Validate();

			bool valid = IsValid;

			// Also track down the ones that are hidden
			foreach (IUpdateEntityUserControl updateEntityUserControl in updateEntityUserControls)
			{
				if (!updateEntityUserControl.Visible)
					continue;

				// Validate is called before the && so every visible control still validates after
				// an earlier one failed; with results true, false, true the final value is false.
				valid = updateEntityUserControl.Validate() && valid;
			}

			return valid;
		}

		public void PreValidate()
		{
			// Disable the variable panel validators
			DataEntryPanel.EnableValidators(false);
		}

		/// <summary>
		/// Passed as a delegate to ProcessFormSubmission in OnPreRender. The active control saves
		/// its own entity before PerformSave writes the data entry.
		/// </summary>
		public bool Save(Portal portal)
		{
			if (PerformValidate() && OnValidate())
			{
				IUpdateEntityUserControl updateEntityUserControl = ActivatableControlPanel.GetActiveControl(this) as IUpdateEntityUserControl;
				if (updateEntityUserControl != null)
					updateEntityUserControl.Save();

				if (PerformSave())
				{
					if (ResetDirtyStateOnSave)
						ResetDirtyState();

					return true;
				}
			}

			return false;
		}

		#endregion

        

		/// <summary>
		/// Builds the holder and its Encounter once and caches both. A missing encounterId creates
		/// a new encounter for the interval, using -1 for an absent user or subject; otherwise the
		/// existing encounter is loaded with system variables, which needs an authenticated UserId.
		/// </summary>
		protected EncounterHolder GetEncounterHolder()
		{
			if (!DataCache.Contains("EncounterHolder"))
			{
				EncounterHolder encounterHolder;
				Encounter encounter;
				if (EncounterId == null)
				{
					int intervalId = IntervalId.Value;
					int userId = (UserId == null ? -1 : UserId.Value);
					int subjectId = (SubjectId == null ? -1 : SubjectId.Value);
					DataCache.Parameters["intervalId"] = intervalId;

					// Create a new encounter and add it to the newly created holder
					encounter = new Encounter(userId, intervalId, ProjectValue.ProjectId, subjectId, false);

					encounterHolder = EncounterDataEntryManager.SelectDataForAdd(ProjectValue.CustomerId, ProjectValue.ProjectId,
						subjectId, intervalId, false);
					encounterHolder.EncounterDataSet = encounter.DataSet;
				}
				else
				{
					// Populate all of the information for the encounter   
					encounterHolder = EncounterDataEntryManager.SelectDataForUpdate(UserId, ProjectValue.CustomerId, EncounterId.Value, showSystemVariables: true);

					encounter = new Encounter(UserId.Value, encounterHolder.EncounterDataSet);
				}

				// Records the project id for code that reads DataCache.Parameters.
				DataCache.Parameters["projectId"] = encounter.ProjectId;
				DataCache.AddCachedObject("EncounterHolder", encounterHolder);
				DataCache.AddCachedObject(EncounterCacheKey, encounter);
			}

			return DataCache.GetCachedObject<EncounterHolder>("EncounterHolder");
		}

		protected override void OnPreRender(EventArgs e)
		{
			// Form processing happens here rather than in a click handler. It runs only when the
			// page is an encounter page or requires authentication, the same condition under which
			// CreatePanel builds the DataEntryPanel that Save relies on.
			CustomPortalUpdateModel model = new CustomPortalUpdateModel(Request, Portal.PortalId, PortalPage.Path, PortalMatchMethod);
			base.OnPreRender(e);
			PortalRedirectProcessor redirectProcessor = new PortalRedirectProcessor(Request.ApplicationPath, model.RedirectAfterSaveArray, model.UrlMatchMethod, Portal);
			string urlReferrer = DataCache.GetCachedObject<string>("UrlReferrer");

			// Perform the form processing, and redirect as necessary
			if (IntervalId != null || PortalPage.EffectiveAuthentication == PortalPageAuthentication.Required)
			{
				// Captured before Save runs, since saving a new encounter assigns its id;
				// comparing before and after detects that this request created it.
				bool encounterHasBeenAdded = IntervalId != null && Encounter.EncounterId == null;
				// GetQueryString is evaluated before ProcessFormSubmission invokes Save, so for a
				// new encounter it carries an empty encounterId.
				string url = model.FormAction.ProcessFormSubmission(Request.ApplicationPath, Portal, redirectProcessor,
									urlReferrer, model.UrlMatchMethod, Save, GetQueryString());

				// bz ENG-15538 only apply to new Encounter
				if (encounterHasBeenAdded && Encounter.EncounterId != null)
				{
					string strEncounterId = Encounter.EncounterId.Value.ToString();
					if (ApplicationContext.CymeVikSettings.EncryptParameters)
					{
						strEncounterId = EncryptionUtils.EncryptModelParameter("EncounterId", strEncounterId);
					}

					// The case-insensitive match looks for an encounterId parameter; the new id,
					// encrypted when parameter encryption is on, is appended to the end of the
					// URL, so the redirect can open the encounter just created.
					if (url != null && url.ToLower().Contains("encounterid"))
					{
						url += strEncounterId;
					}
				}

				if (url != null)
				{
					Response.Redirect(url);
				}
			}
		}


		protected void ResetDirtyState()
		{
			// The script checks that the client-side dirty-state plugin exists before resetting
			// it.
			ScriptManager.RegisterStartupScript(this, GetType(), "Save", @"if (typeof($.dirtyState) != undefined) { $.dirtyState.resetDirtyState(); }", true);
		}

		#region Control Creation Stuff


		/// <summary>
		/// Builds the variable panel from the cached adapter. Encounter panels become read-only
		/// when not due or when the holder is read-only; non-encounter panels keep the default.
		/// </summary>
		private DataEntryPanel CreateDataEntryPanel()
		{
			DataEntryPanel panel = new DataEntryPanel();

			if (IntervalId != null)
			{
				panel.ReadOnly = !IsDue || EncounterHolder.ReadOnly;
			}

            panel.DisplayContext.ItemProvider = DataSetAdapter;
            panel.DisplayContext.AddEncounterDateAsHidden = true;
            panel.DisplayContext.CustomerId = ProjectValue.CustomerId;
            panel.DisplayContext.Project = ProjectValue;

            if (SubjectId != null)
            {
                // System variables draw on the subject only when one is authenticated, and on the
                // encounter only for encounter pages.
                panel.DisplayContext.SystemVariableValueProvider = new SystemVariablePanelValueProvider(Subject, IsEncounter ? Encounter : null);
            }
            else
            {
                panel.DisplayContext.SystemVariableValueProvider = new SystemVariablePanelValueProvider(null, IsEncounter ? Encounter : null);
            }
            

            // Set the Variable Group to be visible, or hidden depending on if a specific variable group was requested
            if (VariableGroupId == null)
                panel.DisplayContext.SubjectDataEntryVariableGroupIds = DataSetAdapter.SubjectDataEnteredVariableGroupIds;
			else
                panel.DisplayContext.SubjectDataEntryVariableGroupIds.Add(VariableGroupId.Value);

            panel.DisplayContext.IntervalId = IntervalId;

			return panel;
		}

		/// <summary>
		/// Create main html structure for the variable panel, and the data entry panel control used to render the variables themsevles
		/// </summary>
		private void CreatePage()
		{
			// Create html
			BeforeFormPlaceHolder.Controls.Add(new LiteralControl(FormParts.BeforeForm));
			AfterFormPlaceHolder.Controls.Add(new LiteralControl(FormParts.AfterForm));

			CreatePanel(FormParts);
		}

		/// <summary>
		/// Creates the variable panel. Any input errors in the panel will be reported back to the user
		/// </summary>
		/// <param name="formParts"></param>
		private void CreatePanel(FormParts formParts)
		{
			// The server form is built in code, with the validation summary first so failures from
			// load, validation and saving all show above the panel.
			HtmlForm form = new HtmlForm();
			Panel panel = new Panel();
			panel.CssClass = "dataEntryPanelWrapper";

			FormPlaceHolder.Controls.Add(form);

			// Append Validation Summary
			form.Controls.Add(new ValidationSummary { CssClass = "validation-summary-errors" });

			// Append the panel and any html around it
			form.Controls.Add(new LiteralControl(formParts.BeforeVariablePanel));
			form.Controls.Add(panel);
			form.Controls.Add(new LiteralControl(formParts.AfterVariablePanel));


			// Check if we should show the error message or not
			if (IntervalId != null || PortalPage.EffectiveAuthentication == PortalPageAuthentication.Required)
            {
				DataEntryPanel = CreateDataEntryPanel();
				panel.Controls.Add(DataEntryPanel);
				DataEntryPanel.DataBind();
			}
			else
			{
				Page.Validators.Add(new FailedValidation(new ValidationMessage(ErrorCode.CannotDataEntryVariableGroup)));
			}
		}

		private EncounterUpdatePortalPageFunctionExecuter GetExecutor()
		{
			// Supplies the portal, page, project, interval name and group name used to generate
			// the page HTML.
			var executor = new EncounterUpdatePortalPageFunctionExecuter(Portal, PortalPage, Request.ApplicationPath);
			executor.PortalMatchMethod = PortalMatchMethod;
			executor.Project = ProjectValue;

			if (IsEncounter)
				executor.IntervalName = Encounter.IntervalName;

			if (null != VariableGroupId)
				executor.VariableGroupName = DataEntryDataSet.VariableGroup.FindByVariableGroupId(VariableGroupId.Value).VariableGroupName;

			return executor;
		}

		/// <summary>
		/// Gets a query string for the current page state plus any additional parameters passed in
		/// </summary>
		/// <returns>The query string, without the '?'</returns>
		private string GetQueryString()
		{
			// Pairs are joined with & and formatted with string.Format, so a null value gives an
			// empty value; without encryption, interval 5 and a new encounter yield
			// isEncounter=True, intervalId=5 and encounterId= with nothing after it.
			bool isEncounter1 = IsEncounterVariableGroup;
			IDictionary<string, object> values = CollectionUtils
				.ObjectToDictionary(new
				{
					isEncounter = isEncounter1,
					intervalId = IsEncounterVariableGroup ? Encounter.IntervalId : (int?)null,
                    encounterId = IsEncounterVariableGroup ? Encounter.EncounterId : (int?)null,
				});

            //bz ENG-15541
            if (ApplicationContext.CymeVikSettings.EncryptParameters)
            {
                // Values are replaced in place before the string is built.
                EncryptionUtils.EncryptDictionaryModelValues(values);
            }


			// Create the query string
			string queryString = "";
			foreach (KeyValuePair<string, object> pair in values)
			{
				if (queryString.Length > 0) 
					queryString += "&";
				queryString += string.Format("{0}={1}", pair.Key, pair.Value);
			}

			return queryString;
		}

		#endregion

		private void Page_Load(object sender, EventArgs e)
		{

			// A first request starts a fresh cache, so lazily loaded data from an earlier page
			// visit is not reused. The referrer and page path are kept so postbacks use the values
			// from that first request.
			if (!IsPostBack)
			{
				DataCache.Clear();
				DataCache.AddCachedObject("CustomerId", ProjectValue.CustomerId);
				DataCache.AddCachedObject("UrlReferrer", (Request.UrlReferrer == null ? "" : Request.UrlReferrer.ToString()));
				DataCache.AddCachedObject("PagePath", Request["pagePath"]);
			}

			// Get the page
			Portal portal = Portal;
			// Falls back to the request when the cache has no page path.
			string pagePath = DataCache.GetCachedObject<string>("PagePath") ?? Request["pagePath"];
			PortalPage = ServiceLocator<IPortalPageServices>.Instance.GetByPath(portal.PortalId, pagePath);

			//ENG-14476 force logged in users to be anonymous if requested
            if (!IsPostBack && PortalPage.ShouldForceAnonymous)
            {
                // Sign-out happens only on the first request, so a subject logged in by a later
                // save keeps that login on postbacks.
                PortalAuthentication.Instance.SignOut();
            }

			bool isAuthenticated = PortalAuthenticationCookie.FromCurrentRequest().Authenticated;

			// If the PortalPage requires authentication, stop further processing here
            if (PortalPage.EffectiveAuthentication == PortalPageAuthentication.Required)
			{
				// An unauthenticated visitor is sent to the login action before any data loads; a
				// logout request is forwarded the same way.
				if (!isAuthenticated)
				{
					Response.Redirect("?portalAction=Login");
					Response.Flush();
					Response.End();
					return;
				}

				else if (Request["logout"] == "true")
				{
					Response.Redirect("?logout=true");
					Response.Flush();
					Response.End();
					return;
				}
			}

			// Create an executor object to create common fields for various handlers
			EncounterUpdatePortalPageFunctionExecuter executor = GetExecutor();

			if (isAuthenticated)
			{
				// The subject is only attached for authenticated requests, since loading it needs
				// user and subject ids.
				executor.Subject = Subject;

				// Get the interval name if we didn't  
				if (executor.IntervalName == null && IsEncounter)
				{
					executor.IntervalName = IntervalDAO.GetName(IntervalId.Value);
				}
			}

			// Create html
			this.FormParts = new FormParts(executor.GeneratePageHtmlForVariablePanel(null,Request.ApplicationPath, PortalPage, true));

			if (IntervalId != null)
			{
				EncounterHolder encounterHolder = EncounterHolder;
				// An existing encounter the subject may not view throws, which routes to
				// Page_Error and its error-page redirect.
				if (encounterHolder.HasEncounter && !encounterHolder.IsViewable)
				{
					throw new Exception("Subjects are not currently allowed to view this encounter.");
				}
			}

			// Create the page, populating it with the data as well as checking for permissions
			CreatePage();

			// Check to see if we can add more subjects to the site
			ValidationMessage validationMessage = CheckForEnrollmentLimit();
			if (validationMessage != null) {
				Validators.Add(new FailedValidation(validationMessage));
			}


			// Add page validation failures
			if (SubjectId == null && !Portal.AllowAnonymousDataEntry)
			{
				Validators.Add(
					new FailedValidation(new ValidationMessage(ErrorCode.AnonymousDataEntryNotAllowed)));
			}
		}

		/// <summary>
		/// Anonymous visitors are judged by the project's screening setting and as not in the
		/// project; known subjects use their enrollment. Any error becomes a message whose key
		/// carries the site name, such as CannotEnrollMoreSubjects.North with limit 50, falling
		/// back to Unknown and 0 when the parameters are absent.
		/// </summary>
		private ValidationMessage CheckForEnrollmentLimit() {
			bool isScreened = ProjectValue.AreSubjectsScreened;
			bool isInProject = false;

			if (SubjectId != null) {
				isScreened = Subject.Enrollment.CanScreenSubject;
				isInProject = Subject.Enrollment.IsInProject;
			}

			CymeVikError error =
				ServiceLocator<IProjectServices>.Instance.CanScreenOrEnrollSubject(
					Portal.ProjectId, Portal.SiteId, isScreened, isInProject);

			// Return an invalid validation message
			if (error != null) {
				object siteName = error.Parameters.ContainsKey(ErrorParameterKey.SiteName) ?
					error.Parameters[ErrorParameterKey.SiteName] : "Unknown";
				object limit = error.Parameters.ContainsKey(ErrorParameterKey.MaxSubjectLimit) ?
					error.Parameters[ErrorParameterKey.MaxSubjectLimit] : 0;

				return new ValidationMessage("CannotEnrollMoreSubjects." + siteName, limit);
			}
			
			return null;
		}
	}
}
