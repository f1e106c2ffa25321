/*
 * Edit form for a subject's identifiers, site, names and dates. Validate rejects a changed
 * reference id or project-specific id that another subject already uses. Save copies the inputs
 * onto the Subject and its project enrollment without checking anything itself, so Validate has to
 * run first for the duplicate checks to count. Project settings and the enrollment status decide
 * which date inputs join the data entry panel. The site choices are built once per control
 * instance from the current user's role assignments.
 */
using System.Collections.Generic;
using System.Linq;
using Telerik.Web.UI;
using CymeVik.Business;
using CymeVik.Business.Data.Dao.Subjects;
using CymeVik.Business.Data.DbHelpers;
using CymeVik.Business.Data.Filters;
using CymeVik.Business.Security;
using CymeVik.Business.SubjectsNS;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Security;
using CymeVik.Common.Core.Utils;
using CymeVik.Core.Data.Param;
using CymeVik.Core.Utils;
using CymeVik.Core.Value;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Security;
using CymeVik.Web.UI.Survey;
using CymeVik.Common.Core.Enums.ProjectSpecificIds;

public class Subjects_Controls_Attributes : UpdateEntityUserControl<Subject>
{   
    #region Controls

    /// <summary>
    /// Backing store for Sites: null until the first read fills it, then reused for the rest of
    /// this control instance's life.
    /// </summary>
    private IList<NameValue<int>> _sites;

    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox ReferenceId;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox ProjectSpecificIdText;
    protected System.Web.UI.WebControls.DropDownList SiteDrop;
    protected RadDatePicker ScreeningDateText;
    protected RadDatePicker EnrollmentDateText;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox FirstNameText;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox MiddleInitial;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox LastName;
    protected CymeVik.Web.UI.Controls.Input.Generic.CheckBox AllowDoubleDataEntry;

    #endregion

    #region Public Methods

    /// <summary>
    /// Registers the editable inputs in the panel's VariableControls list. The two date pickers
    /// join only when the project settings and enrollment status checked below allow it.
    /// </summary>
    public void AddVariableControlIds(CymeVik.Web.UI.App_Code.Controls.DataEntryPanelCore.DataEntryPanel panel)
    {
        //Do not add checkboxes or drops to variablecontrols they will cause canceling on saves(they will not reset properly)
        panel.VariableControls.Add(ReferenceId);
        panel.VariableControls.Add(ProjectSpecificIdText);
        panel.VariableControls.Add(SiteDrop);
        panel.VariableControls.Add(FirstNameText);
        panel.VariableControls.Add(MiddleInitial);
        panel.VariableControls.Add(LastName);

        // The screening date needs both flags: the project screens subjects and shows the dates.
        // If either is off, the picker is not registered.
        if(Project.AreSubjectsScreened && Project.ShowScreeningAndEnrollmentDate)
        {
            panel.VariableControls.Add(ScreeningDateText);
        }

        //Only Pending Subjects CAN have their enrollment date edited
        if(Project.ShowScreeningAndEnrollmentDate && Entity.Enrollment.ProjectSubject.EnrollmentStatus == EnrollmentStatus.Pending)
        {
            panel.VariableControls.Add(EnrollmentDateText);
        }
    }

    /// <summary>
    /// The field is editable when the project allows edits, or when the enrollment has no
    /// project-specific id yet (null or empty). That means a first assignment is always possible.
    /// </summary>
    protected bool EnableProjectIdField
    {
        get
        {
            return Project.IsProjectSpecificIdEditAllowed || string.IsNullOrEmpty(this.Entity.Enrollment.ProjectSubject.ProjectSpecificId);
        }
    }

    /// <summary>
    /// True only when double data entry is already on for this enrollment and the subject also has
    /// a secondary encounter. In every other case the checkbox stays enabled.
    /// </summary>
    protected bool DisableDoubleDataEntryCheckbox
    {
        get
        {
            return Entity.Enrollment.ProjectSubject.AllowDoubleDataEntry && DoesSubjectHaveSecondaryEncounter;
        }
    }

    public bool ReadOnly { get; set; }
    #endregion

    #region Methods
    #region Properties

    #endregion

    #region Private methods
    /// <summary>
    /// Builds name/value pairs of site name and site id, one per role assignment returned for the
    /// customer and current project.
    /// </summary>
    protected IList<NameValue<int>> Sites
    {
        get
        {
            if (_sites == null)
            {
                int projId = ContextManager.Current.CurrentProjectId.Value;
                // If the user may update subjects at the current site, the list draws on
                // assignments granting UpdateSubject. Otherwise it draws on ReadSubject
                // assignments.
                UserPermission permission = CymeVikPrincipal.Current.SecurityContext.HasPermissions(CustomerId, projId,
                        SiteId, UserPermission.UpdateSubject)
                        ? UserPermission.UpdateSubject
                        : UserPermission.ReadSubject;

                // The site argument is null here, unlike the permission check above, which is
                // scoped to SiteId.
                var assignments = CymeVikPrincipal.Current.SecurityContext.GetRoleAssignments(CustomerId, projId, null, permission);

                _sites = new List<NameValue<int>>();

                foreach (var assignment in assignments)
                {
                    _sites.Add(new NameValue<int>(assignment.SiteName, assignment.SiteId.Value));
                }
            }
    
            return _sites;
        }
    }

    /// <summary>
    /// Writes the form values onto the cached entity; the caller persists it. Names and dates are
    /// copied as entered, untrimmed.
    /// </summary>
    public override void Save()
    {
        Subject subject = Entity;
        ProjectSubjectLegacy enrollment = subject.Enrollment.ProjectSubject;
        
        // The old reference id is read before it is overwritten, so the MRU entry for the previous
        // value can be removed.
        if(subject.ReferenceId != ReferenceId.Text)
        {
            SessionManager.UserPreference.RemoveReferenceIdFromSubjectMru(subject.ReferenceId);
        }
        subject.ReferenceId = ReferenceId.Text;

        // SetSiteId receives all of the user's role assignments for this project together with the
        // chosen site id. An empty or non-numeric drop value goes through TypeConvert first.
        var userRoleAssignments = CymeVikPrincipal.Current.SecurityContext.GetRoleAssignments(CustomerId, Project.ProjectId).ToList();
        int siteId = TypeConvert.ChangeType<int>(SiteDrop.SelectedValue);
        enrollment.SetSiteId(siteId, userRoleAssignments); 
        enrollment.ProjectSpecificId = ProjectSpecificIdText.Text;
        // The double data entry flag is copied only for projects that allow it. In other projects
        // the stored value is left as it was.
        if (Project.AllowDoubleDataEntry)
        {
            enrollment.AllowDoubleDataEntry = AllowDoubleDataEntry.Checked;
        }
        
        subject.FirstName = FirstNameText.Text;
        subject.MiddleInitial = MiddleInitial.Text;
        subject.LastName = LastName.Text;
        // Both dates are written on every save, even when a picker was not registered with the
        // panel.
        enrollment.ScreeningDate = ScreeningDateText.SelectedDate;
        enrollment.EnrollmentDate = EnrollmentDateText.SelectedDate;
    }

    /// <summary>
    /// Returns false when either id duplicates another subject's. base.Validate still runs in that
    /// case so the queued failures reach the summary.
    /// </summary>
    public override bool Validate()
    {
        string newReferenceId = ReferenceId.Text.Trim();
        bool success = true;

        // If we're updating and we are using a new ReferenceId that already is in use, make sure we give an error message.
        Subject subject = Entity;
        // Comparison uses the trimmed, case-insensitive text. For example, stored "ABC-1" and
        // typed " abc-1 " count as unchanged, so no lookup runs.
        if (!subject.ReferenceId.IsEqualIgnoreCase(newReferenceId))
        {
            // Switching back to the id the subject had when loaded is not treated as a duplicate
            // of itself.
            if (!subject.OriginalReferenceId.IsEqualIgnoreCase(newReferenceId))
            {
                if (SubjectManager.DoesReferenceIdExist(CustomerId, newReferenceId))
                {
                    Page.Validators.Add(new CymeVik.Web.UI.Controls.Validators.FailedValidation("DuplicateReferenceId", newReferenceId));
                    success = false;
                }
            }
        }

        var enrollment = subject.Enrollment.ProjectSubject;
        string newProjectSpecificId = ProjectSpecificIdText.Text.Trim();
        // Same two-step check for the project-specific id, scoped to the enrollment's project.
        if (!enrollment.ProjectSpecificId.IsEqualIgnoreCase(newProjectSpecificId))
        {
            if (!enrollment.OriginalProjectSpecificId.IsEqualIgnoreCase(newProjectSpecificId))
            {
                string referenceId = ProjectSubjectManager.GetReferenceIdFromProjectSpecificId(enrollment.ProjectId, newProjectSpecificId);
                // A null result means no subject in the project uses the id. A match owned by this
                // subject's original reference id is also accepted.
                if (referenceId != null && !referenceId.IsEqualIgnoreCase(subject.OriginalReferenceId))
                {
                    Page.Validators.Add(new CymeVik.Web.UI.Controls.Validators.FailedValidation("DuplicateProjectSpecificId", newProjectSpecificId));
                    success = false;
                }
            }
        }

        if (!success)
        {
            base.Validate(); // if we don't do this, our errors won't display in the validation summary.
            return false;
        }
        return base.Validate();
    }

    /// <summary>
    /// Read through the session data cache with the EncounterDataLoaders loader. The loader's two
    /// int keys come from the cache parameters, not from this control.
    /// </summary>
    private bool DoesSubjectHaveSecondaryEncounter
    {
        get { return this.SessionManager.DataCache.GetCachedObject<int, int, bool>(EncounterDataLoaders.DoesSubjectHaveSecondaryEncounter); }
    }

    #endregion
    #endregion
}
