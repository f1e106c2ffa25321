/*
 * Builds a data entry form for a subject, either for an interval encounter or for project-level
 * subject data, and saves it on postback. OnLoad reads the request parameters first: a portal or a
 * project/site pair, the encounter or interval, and an X-Authorization token that sets the subject
 * and user. It then builds the panel and adds enrollment-limit and anonymous-entry problems as
 * failed page validators. OnPreRender calls Save on postback, which runs page and child-control
 * validation, then the encounter and screening checks in OnValidate, then PerformSave. The
 * encounter holder, encounter, data set, adapter and subject are built lazily and kept in the
 * session DataCache, which is cleared on first load and reused on postbacks.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using CymeVik.Business;
using CymeVik.Business.Customers;
using CymeVik.Business.Encounters;
using CymeVik.Business.ExpressionEvaluation;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Portals;
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.Variables;
using CymeVik.Business.Variables.ValueProcessor;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Constants;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Security;
using CymeVik.Common.Core.Validation;
using CymeVik.Common.Core.Utils;
using CymeVik.Core.Caches;
using CymeVik.Core.Value;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Controls.Validators;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using CymeVik.Web.UI;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.CachedData;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Security;
using CymeVik.Web.UI.Utils;
using UserRole = CymeVik.Common.Core.Enums.UserRole;
using CustomPortal = CymeVik.Web.UI.CustomPortal;
using DataEntryPanelCore = CymeVik.Web.UI.App_Code.Controls.DataEntryPanelCore;

namespace CymeVik.Web.Services.Areas.app.WebForms.SubjectHome.Controls
{
    public class DataEntry : UserControl
    {
        /// <summary>
        /// Key under which GetEncounterHolder caches the Encounter it builds next to the holder;
        /// the Encounter property reads it back.
        /// </summary>
        private const string EncounterCacheKey = "Encounter";

        /// <summary>
        /// Enrollment status computed by OnValidate for fixed screening intervals and reset to the
        /// default for other encounters; PerformSave passes it to the save calls, so OnValidate
        /// must run first in the same request.
        /// </summary>
        private EnrollmentStatus _calculatedEnrollmentStatus;

        #region Props

        /// <summary>
        /// Session cache shared by every lazily built object below; it makes sure the
        /// case-insensitive Parameters table exists before returning, since GetEncounterHolder
        /// writes into Parameters.
        /// </summary>
        public DataCache DataCache
        {
            get
            {
                if (ContextManager.Current.SessionManager.DataCache.Parameters == null)
                {
                    ContextManager.Current.SessionManager.DataCache.Parameters = CollectionUtils.CreateCaseInsensitiveHashtable();
                }

                return ContextManager.Current.SessionManager.DataCache;
            }
        }

        protected VariableDataEntryDataSet DataEntryDataSet
        {
            get
            {
                // Built once per cache lifetime: taken from the encounter holder for interval
                // entry, otherwise loaded from the subject's project-level data.
                if (!DataCache.Contains("DataEntryDataSet"))
                {
                    VariableDataEntryDataSet dataSet = IsEncounter ? EncounterHolder.DataEntryDataSet : SubjectDataEntryManager.GetData(UserId, ProjectValue.CustomerId, ProjectId, SubjectId, true, false);
                    DataCache.AddCachedObject("DataEntryDataSet", dataSet);
                }

                return DataCache.GetCachedObject<VariableDataEntryDataSet>("DataEntryDataSet");
            }
        }

        private DataEntryPanelCore.DataEntryPanel DataEntryPanel { get; set; }
        /// <summary>
        /// The adapter is the panel's item provider and source of variable values and statuses; it
        /// is built once and cached under two keys, so the same instance is found under
        /// "DataSetAdapter" and "VariablePanelPreviewAdapter".
        /// </summary>
        protected DataEntryDataSetAdapter DataSetAdapter
        {
            get
            {
                if (!DataCache.Contains("DataSetAdapter"))
                {
                    DataEntryDataSetAdapter adapter;
                    if (IsEncounter)
                    {
                        int? encounterId = EncounterId;
                        // With no subject (anonymous entry), -1 is passed as the subject id and no
                        // external dependent values are loaded; otherwise they are fetched for
                        // this encounter, interval and subject. IntervalId is always set here
                        // because IsEncounter requires it.
                        if (SubjectId == null)
                        {
                            adapter = new DataEntryDataSetAdapter(ProjectId, -1, encounterId, DataEntryDataSet, new Dictionary<int, string>());
                        }
                        else
                        {
                            IDictionary<int, string> externalDependentVariableValues = VariableManager.SelectIntervalExternalDependentVariableValues(encounterId, IntervalId.Value, ProjectId, SubjectId.Value);
                            adapter = new DataEntryDataSetAdapter(ProjectId, SubjectId.Value, encounterId, DataEntryDataSet, externalDependentVariableValues);
                        }
                        // The expressions are registered on the adapter under fixed names; the
                        // project path below registers the variable group set expression under
                        // "ProjectExpression" instead.
                        adapter.Expressions.Add("ScreeningExpression", EncounterHolder.ScreeningExpression);
                        adapter.Expressions.Add("IntervalExpression", EncounterHolder.VariableGroupSetExpression);
                    }
                    else
                    {
                        adapter = new DataEntryDataSetAdapter(ProjectId, SubjectId, DataEntryDataSet);
                        adapter.Expressions.Add("ProjectExpression", DataEntryEntity.GetVariableGroupSetExpression(DataEntryDataSet));
                    }      
                    DataCache.AddCachedObject("DataSetAdapter", adapter);
                    DataCache.AddCachedObject("VariablePanelPreviewAdapter", adapter);
                }

                return DataCache.GetCachedObject<DataEntryDataSetAdapter>("DataSetAdapter");
            }
        }

        protected Encounter Encounter
        {
            get
            {
                // Called for its side effect: it guarantees the Encounter was built and cached
                // together with the holder before it is read.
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

        private int? EncounterId { get; set; }

        private int? IntervalId { get; set; }

        private bool IsEncounter { get; set; }

        private Portal Portal { get; set; }
        private int ProjectId { get; set; }

        private ProjectValue ProjectValue { get; set; }

        public bool RequireAuthentication { get; set; }

        private int SiteId { get; set; }

        protected Subject Subject
        {
            get
            {
                // Loaded once with a SubjectAdministration role assignment scoped to this project,
                // with -1 for the unnamed scope and for the site. Both UserId and SubjectId must
                // be set, so callers check SubjectId first.
                if (!DataCache.Contains("Subject"))
                {
                    var roles = new List<UserRoleAssignment>
                    {
                        new UserRoleAssignment(UserRole.SubjectAdministration, -1, projectId: ProjectId, siteId: -1)
                    };

                    Subject subject = ServiceLocator<ISubjectServices>.Instance.GetSubject(UserId.Value, SubjectId.Value, true, false, roles, null);
                    DataCache.AddCachedObject("Subject", subject);
                }

                return DataCache.GetCachedObject<Subject>("Subject");
            }
        }

        private int? SubjectId { get; set; }

        private int? UserId { get; set; }

        private int? VariableGroupId { get; set; }
        #endregion Props

        #region Validation Etc

        /// <summary>
        /// Runs after PerformValidate. It fails when the panel has invalid variable groups; for
        /// encounters it also checks editability or creatability and, for fixed screening
        /// intervals, the new enrollment status. Each rejected rule adds a FailedValidation to the
        /// page and returns false, and on success _calculatedEnrollmentStatus is left ready for
        /// PerformSave.
        /// </summary>
        public bool OnValidate()
        {
            // PreValidate disabled the panel's validators during page validation; they are
            // switched back on here before InvalidVariableGroups is read.
            DataEntryPanel.EnableValidators(true);

            if (DataEntryPanel.InvalidVariableGroups.Count > 0)
            {
                return false;
            }

            if (IsEncounter)
            {
                EncounterHolder encounterHolder = EncounterHolder;

                // An existing encounter must be editable and a new one must be creatable; either
                // failure reports the interval name.
                if (encounterHolder.HasEncounter && !EncounterHolder.IsEditable)
                {
                    var message = new ValidationMessage(ErrorCode.IntervalIsNotEditable, EncounterHolder.IntervalName);
                    Page.Validators.Add(new FailedValidation(message));
                    return false;
                }

                if (!encounterHolder.HasEncounter && !EncounterHolder.IsCreatable)
                {
                    var message = new ValidationMessage(ErrorCode.IntervalIsNotCreatable, EncounterHolder.IntervalName);
                    Page.Validators.Add(new FailedValidation(message));
                    return false;
                }
                
                // Only fixed screening intervals derive an enrollment status from the screening
                // expression and the entered values; every other encounter resets the status to
                // its default in the else branch.
                if (encounterHolder.IntervalUsageType == IntervalUsageType.Screening &&
                    encounterHolder.IntervalType == IntervalType.Fixed)
                {
                    VariableDataEntryDataSet dataSet = DataSetAdapter.DataSet;

                    EnrollmentStatus calculatedEnrollmentStatus = new EnrollmentStatusCalculator(
                        encounterHolder.ScreeningExpression,
                        DataSetAdapter.GetVariableValues(),
                        dataSet.Variable).CalculateEnrollmentStatus();

                    // A follow-up encounter only counts for a known subject; anonymous entry
                    // passes false into the encounter details.
                    bool hasFollowUp = SubjectId.HasValue && Subject.Enrollment.HasFollowUpEncounter;
                    EncounterDetails encounterDetails = encounterHolder.GetEncounterDetails(hasFollowUp);

                    _calculatedEnrollmentStatus = calculatedEnrollmentStatus;
                    // The raw calculated status is adjusted for the project and the encounter
                    // details before it is validated or saved.
                    _calculatedEnrollmentStatus = ScreeningEncounterUtils.AdjustEnrollmentStatus(encounterHolder.ProjectId, encounterDetails, _calculatedEnrollmentStatus);
                    
                    // If the subject is anonymous, everything is good to go, else...
                    if (SubjectId.HasValue && Subject.Enrollment.EnrollmentStatus != EnrollmentStatus.NotInProject)
                    {
                        // ValidateNewStatus appends problems to this list instead of returning
                        // them, and only the first error decides which message is shown.
                        var errors = new List<CymeVikError>();
                        
                        Enrollment enrollment = Subject.Enrollment;
                        
                        ScreeningEncounterUtils.ValidateNewStatus(encounterHolder.ProjectId,
                            enrollment.ProjectSubject.SiteId,
                            enrollment.EnrollmentStatus,
                            encounterHolder.GetOriginalEnrollmentStatus(), 
                            encounterDetails,
                            _calculatedEnrollmentStatus, 
                            encounterHolder.IsForDoubleEntry, 
                            errors, null);

                        if (errors.Any())
                        {
                            ValidationMessage message;
                            CymeVikError first = errors[0];

                            // An enrollment-full error becomes a key suffixed with the limiting
                            // entity, so a limiting entity X with Allowed 50 gives
                            // "CannotEnrollMoreSubjects.X" with argument 50. Missing parameters
                            // fall back to "Unknown" and 0.
                            if (first.ErrorDefinition == ErrorDefinition.Legacy.EnrollmentFull)
                            {
                                object location = first.Parameters.ContainsKey(ErrorParameterKey.LimitingEntity) ? first.Parameters[ErrorParameterKey.LimitingEntity] : "Unknown";
                                object max = first.Parameters.ContainsKey(ErrorParameterKey.Allowed) ? first.Parameters[ErrorParameterKey.Allowed] : 0;
                                
                                message = new ValidationMessage($"CannotEnrollMoreSubjects.{location}", max);
                            }
                            else
                            {
                                message = EncounterHolder.CreateInvalidStatusMessage(_calculatedEnrollmentStatus);
                            }

                            Page.Validators.Add(new FailedValidation(message));

                            return false;
                        }
                    }
                }
                else
                {
                    _calculatedEnrollmentStatus = default(EnrollmentStatus);
                }
            }

            return true;
        }
        #endregion Validation Etc

        /// <summary>
        /// Saves along one of three paths. With no SubjectId, the subject and its encounter are
        /// created and a new session token is returned in hidden fields. A subject not in the
        /// project gets an encounter through the portal and is signed in with an auth cookie.
        /// Otherwise the encounter or the project-level subject data is updated. It returns false
        /// only when the anonymous path hits the enrollment limit.
        /// </summary>
        public bool PerformSave()
        {
            // Ids of the groups the panel reports as invalid are passed to each of the three save
            // paths.
            List<int> invalidVariableGroupIds = DataEntryPanel.InvalidVariableGroups.Select(vg => vg.VariableGroupId).ToList();

            // Recomputes the group data entry statuses on the adapter before any data is written.
            DataSetAdapter.CalculateVariableGroupDataEntryStatus(null);

            if (SubjectId == null)
            {
                // The limit is checked again at save time. OnLoad already added this check's
                // message to the page validators in this request, so here only the save is
                // stopped.
                var message = CheckForEnrollmentLimit();
                if (message != null)
                {
                    return false;
                }

                IEncounterServices encounterServices = ServiceLocator<IEncounterServices>.Instance;
                Subject subject = encounterServices.AddEncounterForAnonymousSubject(ProjectValue, SiteId, Portal, EncounterHolder, invalidVariableGroupIds, _calculatedEnrollmentStatus, DataSetAdapter.GetDocumentInfoList());

                // A session is created for the new subject's user and client IP, and its token
                // goes back to the client in the Authorization hidden field. The numeric
                // enrollment status follows, formatted with the invariant culture.
                string ip = Request.ServerVariables["REMOTE_ADDR"];
                CustomerValue customer = ServiceLocator<ICacheServices>.Instance.GetCustomerValue(ProjectValue.CustomerId);
                string authorizationToken = WebApiUtils.GetAuthorizationToken(ServiceLocator<ISessionServices>.Instance.Create(ProjectValue.CustomerId, subject.User.UserId, subject.SubjectId, DateTime.Now, ip, Portal?.ProjectId, Portal?.PortalId, new[] { customer }).SessionId);
                AddHiddenField("Authorization", authorizationToken);

                AddHiddenField("EnrollmentStatusId", ((int)subject.Enrollment.EnrollmentStatus).ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            else if (Subject.Enrollment.EnrollmentStatus == EnrollmentStatus.NotInProject)
            {
                // Portal is set only when the request carried portalId, so a request that named
                // the project by projectId and siteId stops here.
                if (Portal == null)
                {
                    throw new Exception("Portal required to create an encounter for a subject not in the project. It is used to determine Site Id");
                }

                ServiceLocator<IEncounterServices>.Instance.AddEncounterForSubjectNotInProject(ProjectValue, SiteId, Portal, Subject, EncounterHolder, invalidVariableGroupIds, _calculatedEnrollmentStatus, DataSetAdapter.GetDocumentInfoList());

                // After the encounter is added, the subject's user is signed in through the portal
                // authentication cookie, built from a login attempt for that username and client
                // IP.
                User user = ServiceLocator<IUserServices>.Instance.Get(Subject.User.UserId, false);
                string ip = Request.ServerVariables["REMOTE_ADDR"];
                LoginAttempt loginAttempt = ServiceLocator<IAuthenticationServices>.Instance.GetLoginAttempt(user.Username, ip, Portal);

                CustomPortal.PortalAuthentication.Instance.SetAuthCookie(loginAttempt);
            }
            else
            {
                Enrollment enrollment = Subject.Enrollment;

                // Encounters are persisted through the encounter manager. Project-level entry
                // updates the project subject row, then the variable data, storing the returned
                // completion status on the project subject, and then the subject.
                if (IsEncounter)
                {
                    EncounterManager.PersistEncounter(UserId.Value, EncounterHolder, enrollment, DataSetAdapter.GetDocumentInfoList(), _calculatedEnrollmentStatus, invalidVariableGroupIds);
                }
                else
                {
                    ProjectSubjectManager.UpdateData(enrollment.ProjectSubject.DataSet.ProjectSubject[0]);

                    DataCompletionStatus dataCompletionStatus = SubjectDataEntryManager.UpdateSubjectVariableData(UserId.Value, ProjectId, SubjectId.Value, ProjectValue.AreSubjectsScreened, invalidVariableGroupIds, DataSetAdapter.DataSet, DataSetAdapter.GetDocumentInfoList(), false);
                    enrollment.ProjectSubject.DataCompletionStatus = dataCompletionStatus;

                    SubjectManager.UpdateData(Subject);
                }

                // Documents on the adapter are flushed only on this path, after the data has been
                // written.
                DataSetAdapter.FlushDocuments();
            }

            return true;
        }

        /// <summary>
        /// The active control and this control get PreValidate first, which disables the panel's
        /// validators. Then each visible IUpdateEntityUserControl child gets PreValidate, then
        /// Page.Validate runs, then each visible child's Validate, and the results are combined.
        /// </summary>
        public virtual bool PerformValidate()
        {
            ActivatableControl activeControl = ActivatableControlPanel.GetActiveControl(this);
            if (activeControl != null)
            {
                activeControl.PreValidate();
            }

            PreValidate();

            IList<IUpdateEntityUserControl> controls = ControlUtils.FindAllChildren<IUpdateEntityUserControl>(this);
            // Every child found must derive from ActivatableControl, because the loop casts each
            // one to that type.
            foreach (ActivatableControl control in controls)
            {
                if (control.Visible)
                {
                    control.PreValidate();
                }
            }

            Page.Validate();
            bool isValid = Page.IsValid;
            foreach (IUpdateEntityUserControl control in controls)
            {
                if (control.Visible)
                {
                    isValid &= control.Validate();  // DO NOT CHANGE to '&&' SINCE ALL CONTROLS NEED TO BE EVALUATED
                }
            }

            return isValid;
        }

        public void PreValidate()
        {
            DataEntryPanel.EnableValidators(false);
        }

        /// <summary>
        /// Called from OnPreRender on postback. Because of short-circuit evaluation, OnValidate
        /// runs only if page validation passed, and the active child control saves before this
        /// control's own PerformSave.
        /// </summary>
        public bool Save()
        {
            if (PerformValidate() && OnValidate())
            {
                if (ActivatableControlPanel.GetActiveControl(this) is IUpdateEntityUserControl control)
                {
                    control.Save();
                }

                if (PerformSave())
                {
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Builds the encounter holder and its Encounter once and caches both. A null EncounterId
        /// means a new encounter for IntervalId, and a null SubjectId or UserId becomes -1. It also
        /// records projectId, and for a new encounter intervalId, in DataCache.Parameters.
        /// </summary>
        protected EncounterHolder GetEncounterHolder()
        {
            if (!DataCache.Contains("EncounterHolder"))
            {
                EncounterHolder encounterHolder;
                Encounter encounter;
                int userId = UserId ?? -1;

                if (EncounterId == null)
                {
                    // A new encounter needs IntervalId; if neither encounterId nor intervalId was
                    // in the request, .Value throws InvalidOperationException.
                    int intervalId = IntervalId.Value;
                    int subjectId = SubjectId ?? -1;

                    DataCache.Parameters["intervalId"] = intervalId;

                    encounter = new Encounter(intervalId, ProjectId, subjectId, false);
                    encounterHolder = EncounterDataEntryManager.SelectDataForAdd(ProjectValue.CustomerId, ProjectId, subjectId, intervalId, false);
                    // For a new encounter the holder takes the fresh Encounter's data set; for an
                    // existing one the Encounter is instead built from the holder's data set.
                    encounterHolder.EncounterDataSet = encounter.DataSet;
                }
                else
                {
                    encounterHolder = EncounterDataEntryManager.SelectDataForUpdate(userId, ProjectValue.CustomerId, EncounterId.Value, true, false);
                    encounter = new Encounter(encounterHolder.EncounterDataSet, false);
                }

                DataCache.Parameters["projectId"] = encounter.ProjectId;
                DataCache.AddCachedObject("EncounterHolder", encounterHolder);
                DataCache.AddCachedObject(EncounterCacheKey, encounter);
            }

            return DataCache.GetCachedObject<EncounterHolder>("EncounterHolder");
        }

        protected override void OnLoad(EventArgs e)
        {
            // Every property below depends on the request parameters, so they must be read before
            // anything else.
            ReadRequestParameters();

            if (IntervalId != null)
            {
                // For interval entry, an existing encounter that is not viewable aborts the
                // request with an exception.
                var encounterHolder = EncounterHolder;
                
                // An existing encounter that is not viewable because of the site cannot be shown
                if (encounterHolder.HasEncounter && !encounterHolder.IsViewable)
                {
                    throw new Exception("Subjects are not currently allowed to view this encounter.");
                }
            }

            CreatePanel();

            ValidationMessage message = CheckForEnrollmentLimit();
            if (message != null)
            {
                Page.Validators.Add(new FailedValidation(message));
            }

            if (SubjectId == null)
            {
                // A missing portal counts as disallowing anonymous entry, because the
                // null-conditional yields null, which is not true.
                if (Portal?.AllowAnonymousDataEntry != true)
                {
                    Page.Validators.Add(new FailedValidation(new ValidationMessage(ErrorCode.PortalAnonymousSurveysNotEnabled, Array.Empty<object>())));
                }
            }
        }

        /// <summary>
        /// Saving happens here, after load and postback events, and only on postback.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            if (IsPostBack)
            {
                Save();
            }
        }
                
        /// <summary>
        /// Asks the project services whether another subject can be screened or enrolled at this
        /// site. Anonymous entry uses the project's screening flag and counts as not in the
        /// project, while a known subject uses its own enrollment. It returns null when allowed,
        /// otherwise a message keyed the same way as the enrollment-full case in OnValidate.
        /// </summary>
        [SuppressMessage("ReSharper", "ConstantNullCoalescingCondition", Justification = "False positive - It can be null.")]
        private ValidationMessage CheckForEnrollmentLimit()
        {
            bool willBeScreened = ProjectValue.AreSubjectsScreened;
            bool isInProject = false;
            if (SubjectId != null)
            {
                willBeScreened = Subject.Enrollment.CanScreenSubject;
                isInProject = Subject.Enrollment.IsInProject;
            }

            CymeVikError error = ServiceLocator<IProjectServices>.Instance.CanScreenOrEnrollSubject(ProjectId, SiteId, willBeScreened, isInProject);
            if (error != null)
            {
                object location = error.Parameters.ContainsKey(ErrorParameterKey.LimitingEntity) ? error.Parameters[ErrorParameterKey.LimitingEntity] : "Unknown";
                object max = error.Parameters.ContainsKey(ErrorParameterKey.Allowed) ? error.Parameters[ErrorParameterKey.Allowed] : 0;
                
                return new ValidationMessage($"CannotEnrollMoreSubjects.{location}", max);
            }

            return null;
        }

        /// <summary>
        /// Configures the panel with the cached adapter as item provider, the project and customer,
        /// and read-only mode taken from the holder for interval entry. System variable values come
        /// from the subject (null when anonymous) and, only for interval entry, the encounter.
        /// </summary>
        private DataEntryPanelCore.DataEntryPanel CreateDataEntryPanel()
        {
            var panel = new DataEntryPanelCore.DataEntryPanel();

            if (IntervalId != null)
            {
                panel.ReadOnly = EncounterHolder.ReadOnly;
            }

            panel.DisplayContext.ItemProvider = DataSetAdapter;
            panel.DisplayContext.AddEncounterDateAsHidden = true;
            panel.DisplayContext.CustomerId = ProjectValue.CustomerId;
            panel.DisplayContext.Project = ProjectValue;

            if (SubjectId != null)
            {
                panel.DisplayContext.SystemVariableValueProvider = new SystemVariablePanelValueProvider(Subject, !IsEncounter ? null : Encounter);
            }
            else
            {
                panel.DisplayContext.SystemVariableValueProvider = new SystemVariablePanelValueProvider(null, !IsEncounter ? null : Encounter);
            }

            // Without a variableGroupId request parameter, the subject's entered groups come from
            // the adapter; otherwise only that one group is added to the panel's list.
            if (VariableGroupId == null)
            {
                panel.DisplayContext.SubjectDataEntryVariableGroupIds = DataSetAdapter.SubjectDataEnteredVariableGroupIds;
            }
            else
            {
                panel.DisplayContext.SubjectDataEntryVariableGroupIds.Add(VariableGroupId.Value);
            }

            panel.DisplayContext.IntervalId = IntervalId;

            return panel;
        }

        #region Form Stuff
        private HtmlForm Form { get; set; }

        /// <summary>
        /// Builds a form holding a validation summary and a wrapper with the data entry panel, then
        /// data-binds the panel. Form must exist before PerformSave calls AddHiddenField.
        /// </summary>
        private void CreatePanel()
        {
            Form = new HtmlForm();

            var wrapper = new Panel();
            wrapper.CssClass = "dataEntryPanelWrapper";
            Controls.Add(Form);
            Form.Controls.Add(new ValidationSummary{ CssClass = "validation-summary-errors"});
            Form.Controls.Add(wrapper);

            DataEntryPanel = CreateDataEntryPanel();
            wrapper.Controls.Add(DataEntryPanel);
            DataEntryPanel.DataBind();
        }
        
        private void AddHiddenField(string id, string data)
        {
            Form.Controls.Add(new HiddenField{ ID = id, Value = data});
        }
        #endregion Form Stuff
        
        /// <summary>
        /// A portalId takes precedence and supplies the project and site from the cached portal.
        /// Otherwise both projectId and siteId are required, or an exception is thrown.
        /// </summary>
        private void ReadRequestParameters()
        {
            EncounterId = TypeConvert.ChangeType<int?>(Request["encounterId"]);
            IntervalId = TypeConvert.ChangeType<int?>(Request["intervalId"]);

            int? portalId = TypeConvert.ChangeType<int?>(Request["portalId"]);
            int? projectId = TypeConvert.ChangeType<int?>(Request["projectId"]);
            int? siteId = TypeConvert.ChangeType<int?>(Request["siteId"]);
            VariableGroupId = TypeConvert.ChangeType<int?>(Request["variableGroupId"]);

            // The presence of an interval alone decides between encounter and project-level data
            // entry.
            IsEncounter = IntervalId != null;
            if (portalId != null)
            {
                Portal = CymeVikWebApiCache.Instance.GetPortal(portalId.Value);
                ProjectId = Portal.ProjectId;
                SiteId = Portal.SiteId;
            }
            else if (projectId != null && siteId != null)
            {
                ProjectId = projectId.Value;
                SiteId = siteId.Value;
            }
            else
            {
                throw new Exception("DataEntry.ascx page requires either a PortalId or ProjectId and SiteId to be passed in");
            }

            ProjectValue = ProjectValueCache.GetValue(ProjectId);

            // SubjectId and UserId are set only from the session carried in the X-Authorization
            // header; without it both stay null and the control runs as anonymous entry.
            string authorizationToken = Request.Headers["X-Authorization"];
            if (!string.IsNullOrEmpty(authorizationToken))
            {
                CymeVikPrincipal principal = WebApiUtils.GetPrincipal(authorizationToken);
                System.Threading.Thread.CurrentPrincipal = principal;

                if (CymeVikPrincipal.Current != null)
                {
                    SubjectId = principal.Session.SubjectId;
                    UserId = principal.Session.UserId;
                }
            }

            // On first load the session cache is cleared so objects from an earlier page do not
            // carry over, then the customer id and referrer are stored. On postback the objects
            // cached earlier are reused.
            if (!IsPostBack)
            {
                DataCache.Clear();
                DataCache.AddCachedObject("CustomerId", ProjectValue.CustomerId);
                DataCache.AddCachedObject("UrlReferrer", Request.UrlReferrer == null ? "" : Request.UrlReferrer.ToString());
            }
        }
    }
}
