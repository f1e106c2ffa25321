/*
 * Project features form control: checkboxes for optional features, subject-facing texts, a project
 * code and the site used for anonymous data entry. Validate checks the code's format and
 * uniqueness, that an anonymous site is chosen, and the reward settings, stopping at the first
 * failure. Save copies the form onto Entity. Site id 0 stands for "no site" throughout:
 * SitesInProject offers it as the "None" entry, Validate rejects it when anonymous entry is on,
 * AnonymousSiteId reports it when none is set, and Save passes it when anonymous entry is off.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using CheckBox = System.Web.UI.WebControls.CheckBox;
using DropDownList = System.Web.UI.WebControls.DropDownList;

using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Rewards;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using static CymeVik.Data.Xsd.SiteDataSet;
using CymeVik.Web.UI.Controls;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core.UserControls;
using EntityUtils = CymeVik.Common.Core.Entities.EntityUtils;

#endregion

public partial class Projects_Controls_Features : UpdateEntityUserControl<Project>
{
    #region Protected Fields

    protected ValidationSummary ValidationSummary;
    protected CheckBox IsAdverseEventInfoShown;
    protected CheckBox UseChangeReason;
    protected CheckBox UseCustomEntities;
    protected CheckBox AllowSecondaryEncounter;
    protected CheckBox DoubleDataEnterAllSubjects;
    protected CheckBox IsMedicationInfoShown;
    protected CheckBox ShowScreeningAndEnrollmentDate;
    protected CheckBox UseRewards;
    protected CheckBox AllowRewardRedemption;
    protected CheckBox SubjectAccessible;
    protected CheckBox AnonymousDataEntry;
    protected DropDownList AnonymousSite;
    protected CheckBox Registration;
    protected TextBox NameForSubjectDataEntry;
    protected TextBox Code;
    protected TextArea ProjectVariablesHeadingForSubjects;
    protected TextArea AdePassMessage;
    protected TextArea AdeFailMessage;

    protected CymeVik.Web.UI.Controls.Input.Generic.CheckBox UseElectronicSignatures;
    protected CymeVik.Web.UI.Controls.Input.Generic.CheckBox ElectronicReviewReviewDataCheckbox;
    protected CymeVik.Web.UI.Controls.Input.Generic.CheckBox UseRandomization;
    protected CymeVik.Web.UI.Controls.Input.Generic.CheckBox AreSubjectsScreened;
    protected CymeVik.Web.UI.Controls.Input.Generic.CheckBox UseVersioning;
    #endregion

    #region Public Properties
    public int AnonymousSiteId => Entity.GetAnonymousSite()?.SiteId ?? 0;
    #endregion
    #region Protected Properties

    /// <summary>
    /// Screening can only be toggled while the project has no stratification factors, no screening
    /// interval and no subjects screened or enrolled.
    /// </summary>
    protected bool EnableAreSubjectsScreened
    {
        get
        {
            Project project = Entity;
            return !project.HasStratificationFactors && !project.HasScreeningInterval &&
                   project.NumberOfSubjectsScreenedOrEnrolled == 0;
        }
    }

    protected string ProjectCodeUrl
    {
        get
        {
            var code = Entity.Code;
            return ResourceContext.UrlProvider.GetProjectCodeUrl(code);
        }
    }
    #endregion
    /// <summary>
    /// Sites for the anonymous site list: the assigned rows that are neither deleted nor detached,
    /// with a "None" row of id 0 placed first.
    /// </summary>
    public List<SiteTableRow> SitesInProject
    {
        get
        {
            Project project = Entity;
            var sites =
                                   project.AssignedSitesTable.Where(
                                       s => s.RowState != System.Data.DataRowState.Deleted &&
                                            s.RowState != System.Data.DataRowState.Detached)
                                       .ToList();

            // The row from NewSiteTableRow is never added to the table, so the placeholder is not
            // saved as an assigned site.
            var none = project.AssignedSitesTable.NewSiteTableRow();
            none.SiteId = 0;
            none.SiteName = "None";
            none.SiteCode = "None";
            sites.Insert(0, none);

            return sites;
        }
    }

    public override bool Validate()
    {
        if (!base.Validate())
        {
            return false;
        }

        var project = Entity;

        var code = Code.Text;

        // A blank code skips both code checks; otherwise the trimmed code is checked.
        if (!string.IsNullOrEmpty(code))
        {
            code = code.Trim();
            var error = EntityUtils.GetCodeError(EntityType.Project, project.ProjectName, code, null, null);
            if (error != null)
            {
                // The fallback message carries the raw error definition; it is replaced by the
                // resource text when the error maps to a resource key.
                var errorMessage = "Validating Project Code returned an unmapped error code: " + (string)error.ErrorDefinition;
                var resourceKey = error.ToValidationMessage().RawResourceKey;
                if (!string.IsNullOrEmpty(resourceKey))
                {
                    errorMessage = ResourceContext.ResourceProvider.GetErrorMessage(ResourceType.ErrorMessage, resourceKey, "Project Code");
                }

                Page.Validators.Add(new FailedValidation("ProjectCodeInvalid", errorMessage));

                return false;
            }

            var projectId = ServiceLocator<IProjectServices>.Instance.GetIdByCode(code);
            // Another project already holding this code fails; the project's own id matching is
            // allowed.
            if (projectId.HasValue && projectId.Value != Entity.ProjectId)
            {
                Page.Validators.Add(new FailedValidation("ProjectCodeMustBeUnique", code));
                return false;
            }
        }

        // "0" is the value of the "None" entry.
        if (AnonymousDataEntry.Checked && AnonymousSite.SelectedValue == "0")
        {
            Page.Validators.Add(new FailedValidation("AnonymousSiteRequired"));
            return false;
        }

        if (UseRewards.Checked)
        {
            // Reward settings are judged against the project's stored status. Points per dollar
            // are always required; production also needs the account id and group id, test only
            // the test group id.
            bool inProductionMode = RewardUtils.IsInProduction(project.Status);
            const string validationMessage = "TangoProductionValueMissing";
            const string testValidationMessage = "TangoTestValueMissing";

            if (project.RewardPointsPerDollar == null)
            {
                Page.Validators.Add(new FailedValidation(inProductionMode ? validationMessage : testValidationMessage, "Reward Points Per Dollar"));
                return false;
            }
            if (inProductionMode && string.IsNullOrEmpty(project.TangoAccountId))
            {
                Page.Validators.Add(new FailedValidation(inProductionMode ? validationMessage : testValidationMessage, "Tango Account Id"));
                return false;
            }

            if (inProductionMode && string.IsNullOrEmpty(project.TangoGroupId) || !inProductionMode && string.IsNullOrEmpty(project.TangoTestGroupId))
            {
                string groupIdToShow = inProductionMode ? "Tango Group Id" : "Tango Test Group Id";
                Page.Validators.Add(new FailedValidation(inProductionMode ? validationMessage : testValidationMessage, groupIdToShow));
                return false;
            }
        }
        else if (AllowRewardRedemption.Checked)
        {
            Page.Validators.Add(new FailedValidation("RewardRedemptionWithoutRewards"));
            return false;
        }

        return true;
    }
    #region Public Methods and Operators

    public override void Save()
    {
        var project = Entity;
 
        project.IsAdverseEventInfoShown = IsAdverseEventInfoShown.Checked;
        project.UseChangeReason = UseChangeReason.Checked;
        project.UseCustomEntities = UseCustomEntities.Checked;
        project.AllowDoubleDataEntry = AllowSecondaryEncounter.Checked;
        project.DoubleDataEnterAllSubjects = DoubleDataEnterAllSubjects.Checked;
        // Electronic signatures are saved as on only when versioning is also checked.
        project.UseElectronicSignatures = UseVersioning.Checked && UseElectronicSignatures.Checked;
        project.AreSubjectsScreened = AreSubjectsScreened.Checked;
        project.IsMedicationInfoShown = IsMedicationInfoShown.Checked;
        project.ShowScreeningAndEnrollmentDate = ShowScreeningAndEnrollmentDate.Checked;
        project.UseRandomization = UseRandomization.Checked;
        project.UseRewards = UseRewards.Checked;
        project.AllowRewardRedemption = AllowRewardRedemption.Checked;
        project.UseVersioning = UseVersioning.Checked;
        project.SubjectAccessible = SubjectAccessible.Checked;
        // These subject-facing texts are kept only for subject-accessible projects and set to null
        // otherwise.
        project.NameForSubjectDataEntry = project.SubjectAccessible
            ? NameForSubjectDataEntry.Text
            : null;
        project.AnonymousDataEntry = AnonymousDataEntry.Checked;
        project.Registration = Registration.Checked;

        project.Code = Code.Text;
        project.ProjectVariablesHeadingForSubjects = project.SubjectAccessible
            ? ProjectVariablesHeadingForSubjects.Text
            : null;
        project.AdePassMessage = project.SubjectAccessible
            ? AdePassMessage.Text
            : null;
        project.AdeFailMessage = project.SubjectAccessible
            ? AdeFailMessage.Text
            : null;

        int anonymousSiteId;
        // With anonymous entry off, 0 is passed; a value that does not parse as an integer leaves
        // the anonymous site unchanged.
        if (int.TryParse(project.AnonymousDataEntry ? AnonymousSite.SelectedValue : "0", out anonymousSiteId))
        {
            project.SetSiteForAnonymousDataEntry(anonymousSiteId);
        }
    }
    #endregion
}
