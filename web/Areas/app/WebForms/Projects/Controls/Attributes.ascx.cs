/*
 * Project attributes form control that validates and saves a project's name, enrollment limits,
 * dates, status, version text and license key, and manages which sites are assigned to it.
 * Validate runs a chain of checks and stops at the first failure, adding one FailedValidation to
 * the page. Save then copies the form values onto the shared Entity. The site list edits the same
 * Entity through its added, removed and updated events, and OnPreRender rebinds the list on
 * postback so those edits show. NumberOfSubjectsAllowedByLicense and HaveCustomerLicense both
 * branch on whether the customer holds its own license.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Rewards;
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.License;
using CymeVik.Common.Core.Utils;
using CymeVik.Core.Caches;
using static CymeVik.Data.Xsd.SiteDataSet;
using CymeVik.Web.UI.Controls;
using CymeVik.Web.UI.Controls.Input.DataBound;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core.UserControls;

#endregion

public partial class Projects_Controls_Attributes : UpdateEntityUserControl<Project>
{
    #region Protected Fields

    protected ValidationSummary ValidationSummary;
    protected TextBox ProjectName;
    protected TextArea LicenseKey;
    protected LicenseKeyValidator LicenseKeyValidator;
    protected TextBox MaxEnrollment;
    protected TextBox StartDate;
    protected TextBox EndDate;
    protected ResourceDrop ProjectStatus;
    protected TextBox AbVersion;
    protected Projects_Controls_SiteList SiteList;

    #endregion

    #region Public Properties

    public bool ReadOnly { get; set; }

    #endregion

    #region Protected Properties

    /// <summary>
    /// Subject limit to check against: -1 when the customer has its own license, which turns off
    /// the license checks in Validate. Without a customer license it is the project license's
    /// subject count, or null for a negative project id, in which case Validate reads the limit
    /// from the license key typed in the form.
    /// </summary>
    protected int? NumberOfSubjectsAllowedByLicense
    {
        get
        {
            if (CustomerCache.GetValue(CustomerId).CustomerLicense == null)
            {
                var projectId = Entity.ProjectId;
                return projectId < 0 ? null : (int?)ProjectValueCache.GetValue(projectId.Value).CymeVikLicense.NumberOfSubjects;
            }
            else
            {
                return -1;
            }
        }
    }

    #endregion

    #region Public Methods and Operators

    public override bool Validate()
    {
        if (!base.Validate())
        {
            return false;
        }

        if (HtmlUtils.IsDangerousString(ProjectName.Text))
        {
            Page.Validators.Add(new FailedValidation("ValueForFieldPotentiallyDangerous", "Name"));
            return false;
        }

        var project = Entity;

        var siteRows = project.GetAllSites();
        if (!siteRows.Any(s => s.IsAssigned))
        {
            Page.Validators.Add(new FailedValidation("NoSiteAssigned"));
            return false;
        }

        int? numToCheck = this.NumberOfSubjectsAllowedByLicense;
        if (!numToCheck.HasValue)
        {
            numToCheck = CymeVikLicense.CreateFromLicenseKey(LicenseKey.Text).NumberOfSubjects;
        }

        // Deleted and detached rows, and rows with no max enrollment, count as zero; for example,
        // sites with 30, blank and 20 give 50.
        int totalSiteMaxEnrollment = project.AssignedSitesTable.Sum(s => s.RowState == System.Data.DataRowState.Deleted || s.RowState == System.Data.DataRowState.Detached || s.IsMaxEnrollmentNull() ? 0 : s.MaxEnrollment);
        int? projectMaxEnrollment = MaxEnrollment.Text.ChangeType<int?>();
        // A blank project max enrollment converts to null, and lifted comparisons with null are
        // false, so this check and the next three all pass. With the sites above and a project max
        // of 40, 50 > 40 fails.
        if (totalSiteMaxEnrollment > projectMaxEnrollment)
        {
            Page.Validators.Add(new FailedValidation("ProjectMaxEnrollmentLessThanMinimumEnrollment", projectMaxEnrollment, totalSiteMaxEnrollment));
            return false;
        }

        if (project.NumberOfSubjectsEnrolled > projectMaxEnrollment)
        {
            Page.Validators.Add(new FailedValidation("ProjectMaxEnrollmentLessNumberOfSubjectsEnrolled", projectMaxEnrollment, project.NumberOfSubjectsEnrolled));
            return false;
        }

        // Both license checks are skipped when numToCheck is -1; a limit of 100 rejects a project
        // max of 120 here, or site totals of 120 below.
        if (numToCheck != -1 && numToCheck < projectMaxEnrollment)
        {
            Page.Validators.Add(new FailedValidation("ProjectMaxEnrollmentGreaterThanLicenseAllows", projectMaxEnrollment, numToCheck));
            return false;
        }

        if (numToCheck != -1 && numToCheck < totalSiteMaxEnrollment)
        {
            Page.Validators.Add(new FailedValidation("SiteTotalMaxEnrollmentGreaterThanLicenseAllows", totalSiteMaxEnrollment, numToCheck));
            return false;
        }

        var newStatus = (ProjectStatus)ProjectStatus.SelectedValue.ChangeType<int>();
        // Switching to Test is refused only for a project that has subjects and whose stored
        // status is neither NotSet nor Test.
        if (project.HasSubjects && newStatus == CymeVik.Common.Core.Enums.ProjectStatus.Test && project.StatusOriginal != CymeVik.Common.Core.Enums.ProjectStatus.NotSet && project.StatusOriginal != CymeVik.Common.Core.Enums.ProjectStatus.Test)
        {
            Page.Validators.Add(new FailedValidation("ProjectStatusCannotBeSetToTesting", totalSiteMaxEnrollment, numToCheck));
            return false;
        }

        // Reward settings are judged against the status chosen in the form, not the stored one.
        // Points per dollar are always required; production also needs the account id and group
        // id, while test needs only the test group id (&& binds tighter than ||).
        if (project.UseRewards)
        {
            bool inProductionMode = RewardUtils.IsInProduction(newStatus);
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

        return true;
    }
    #endregion

    #region Private Properties

    private bool HaveCustomerLicense
    {
        get
        {
            return CustomerCache.GetValue(CustomerId).CustomerLicense != null;
        }
    }

    #endregion

    #region Public Methods and Operators

    /// <summary>
    /// Writes every form field onto Entity, converting blank number and date text to null.
    /// </summary>
    public override void Save()
    {
        var project = Entity;
        project.AbVersion = AbVersion.Text;
        project.ProjectName = ProjectName.Text;
        project.MaxEnrollment = MaxEnrollment.Text.ChangeType<int?>();
        project.StartDate = StartDate.Text.ChangeType<DateTime?>();
        project.EndDate = EndDate.Text.ChangeType<DateTime?>();
        project.Status = (ProjectStatus)ProjectStatus.SelectedValue.ChangeType<int>();

        // The license key is stored on the project only when the customer has no license of its
        // own.
        if (!HaveCustomerLicense)
        {
            string licenseKey = LicenseKey.Text;
            // A blank key, or "demo" in any case with surrounding spaces, is replaced by a
            // generated key, which is also written back to the textbox so the page shows the key
            // that was stored.
            if (string.IsNullOrEmpty(licenseKey) || licenseKey.ToLower().Trim() == "demo")
            {
                licenseKey = new LicenseGenerator(false, 1, 1, false, 1048576).GetLicenseKey();
            }

            Entity.LicenseKey = licenseKey;
            LicenseKey.Text = licenseKey;
        }
    }

    #endregion

    #region Event Handling

    protected override void OnPreRender(EventArgs e)
    {
        base.OnPreRender(e);
        // Added, removed or changed sites from this postback's events only reach the list after
        // this rebind.
        if (IsPostBack)
        {
            SiteList.ReDataBind();
        }
    }

    /// <summary>
    /// In read-only mode only the assigned sites are listed; otherwise every site from
    /// Entity.GetAllSites is listed, assigned or not.
    /// </summary>
    protected List<SiteTableRow> SiteList_GetData()
    {
        if (ReadOnly)
        {
            return Entity.AssignedSitesTable.ToList();
        }

        return Entity.GetAllSites().ToList();
    }

    private IList<Site> GetAllSites()
    {
        var customerId = CustomerId;
        // The Lazy is read right away, so every call queries the site service again.
        Lazy<IList<Site>> allSites = new Lazy<IList<Site>>(() => ServiceLocator<ISiteServices>.Instance.GetSites(customerId));

        return allSites.Value;
    }

    protected void SiteList_SiteAdded(object sender, EntityEventArgs e)
    {
        // Single throws unless exactly one of the customer's sites has the added id.
        var site = GetAllSites().Single(s => s.SiteId == e.EntityId);
        Entity.AddSite(e.EntityId, site.SiteCode, site.SiteName);
    }

    protected void SiteList_SiteRemoved(object sender, EntityEventArgs e)
    {
        Entity.RemoveSite(e.EntityId);
    }

    protected void SiteList_SiteUpdated(object sender, SiteListEventArgs e)
    {
        // Updates for a site with no matching project row are ignored.
        var row = Entity.FindProjectSiteRow(e.SiteId);
        if (row == null)
        {
            return;
        }

        // Only the MaxEnrollment field is handled; a null value clears the row's max enrollment.
        switch (e.FieldEnum)
        {
            case SiteListEventArgs.Field.MaxEnrollment:
                if (e.IntValue == null)
                {
                    row.SetMaxEnrollmentNull();
                }
                else
                {
                    row.MaxEnrollment = e.IntValue.Value;
                }

                break;
        }
    }

    #endregion
}
