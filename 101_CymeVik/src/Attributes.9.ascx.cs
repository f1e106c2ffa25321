/*
 * Edits a project's name, production flag, maximum enrollment, license key and assigned sites.
 * Validate checks the entered maximum enrollment against three things: the sum of the sites' own
 * limits, the subjects already enrolled, and the subject count a license allows. Save then copies
 * the fields onto the entity. Site list events change the entity's site table directly, and the
 * list is rebound on each postback.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Controls;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Business.ProjectsNS;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Core.Caches;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Variables;
using CymeVik.Common.Core.License;
using CymeVik.Common.Core.Utils;

public partial class Projects_Controls_Attributes : UpdateEntityUserControl<Project>
{
	public bool ReadOnly { get; set; }

	/// <summary>
	/// Returns -1 when the customer holds its own license, which turns off the license checks in
	/// Validate. For a negative project id it returns null, so Validate reads the key typed on the
	/// form. Otherwise it returns the subject count of the project's cached license.
	/// </summary>
	protected int? NumberOfSubjectsAllowedByLicense
	{
		get
		{
			if (CustomerCache.GetValue(Env.CustomerId).CustomerLicense == null)
			{
				if (Entity.ProjectId < 0 && Entity.ProjectId != null)
				{
					return null;
				}

				return ProjectValueCache.GetValue(Entity.ProjectId.Value).CymeVikLicense.NumberOfSubjects;
			}

			return -1;
		}
	}

	protected bool AllowIsInProductionToBeChanged
	{
		// Production can be switched off only while the project has no subjects, and nothing can
		// change while the control is read-only.
		get { return !ReadOnly && (!Entity.IsInProduction || !Entity.HasSubjects); }
	}

	protected IVariablePanelItemProvider AttributesAdapter
	{
		get
		{
			// The adapter is built once and kept in DataCache under a fixed key, so later reads
			// reuse that same instance.
			if (!DataCache.Contains("DataEntryDataSetAdapter"))
			{
				var p = new DataEntryDataSetAdapter(UserId, Entity.ProjectId.Value, null, Entity.ProjectCustomVariable);
				DataCache.AddCachedObject("DataEntryDataSetAdapter", p);
			}

			return DataCache.GetCachedObject<DataEntryDataSetAdapter>("DataEntryDataSetAdapter");
		}
	}

	public override bool Validate()
	{
		if (!base.Validate())
		{
			return false;
		}

		var allowedSites = NumberOfSubjectsAllowedByLicense;
		if (allowedSites == null)
		{
			var license = CymeVikLicense.CreateFromLicenseKey(LicenseKey.Text);
			allowedSites = license.NumberOfSubjects;
		}

		// Deleted, detached and null-limit rows count as 0. For example, sites with 30, 20 and a
		// deleted 50 give 50, so an entered maximum of 40 fails the next check.
		var totalMaxEnrollment = Entity.AssignedSitesTable.Sum(
			s => s.RowState == DataRowState.Deleted || s.RowState == DataRowState.Detached || s.IsMaxEnrollmentNull() ? 0 : s.MaxEnrollment);
		var maxEnrollment = TypeConvert.ChangeType<int?>(MaxEnrollment.Text);
		// A null maximum makes each lifted comparison false, so these checks pass; checking stops
		// at the first failure, so only one message is added.
		if (totalMaxEnrollment > maxEnrollment)
		{
			Page.Validators.Add(new FailedValidation("ProjectMaxEnrollmentLessThanMinimumEnrollment", maxEnrollment, totalMaxEnrollment));
			return false;
		}

		if (Entity.NumberOfSubjectsEnrolled > maxEnrollment)
		{
  			Page.Validators.Add(new FailedValidation("ProjectMaxEnrollmentLessNumberOfSubjectsEnrolled", maxEnrollment, Entity.NumberOfSubjectsEnrolled));
			return false;
		}

		if (allowedSites != -1 && allowedSites < maxEnrollment)
		{
			Page.Validators.Add(new FailedValidation("ProjectMaxEnrollmentGreaterThanLicenseAllows", maxEnrollment, allowedSites));
			return false;
		}

		if (allowedSites != -1 && allowedSites < totalMaxEnrollment)
		{
			Page.Validators.Add(new FailedValidation("SiteTotalMaxEnrollmentGreaterThanLicenseAllows", totalMaxEnrollment, allowedSites));
			return false;
		}

		return true;
	}

	private bool HaveCustomerLicense
	{
		get
		{
			return CustomerCache.GetValue(CustomerId).CustomerLicense != null;
		}
	}

	public override void Save()
	{
		var project = Entity;

		project.ProjectName = ProjectName.Text;
		project.IsInProduction = IsInProduction.Checked;
		project.MaxEnrollment = TypeConvert.ChangeType<int?>(MaxEnrollment.Text);

		// The typed key is stored on the project only when the customer has no customer-level
		// license.
		if (!HaveCustomerLicense)
		{
		    project.LicenseKey = LicenseKey.Text;
		}
	}

	protected override void OnPreRender(EventArgs e)
	{
		base.OnPreRender(e);
		if (IsPostBack == true)	
		{
			this.SiteList.ReDataBind();
		}

	}

	protected List<SiteDataSet.SiteTableRow> SiteList_GetData() 
	{
		// Read-only mode lists only the assigned sites; edit mode lists every site so the user can
		// add or remove them.
		if (ReadOnly)
		{
			return Entity.AssignedSitesTable.ToList();
		}

		return Entity.GetAllSites().ToList();
	}

	protected void SiteList_SiteAdded(object sender, EntityEventArgs e)
	{
		Entity.AddSite(e.EntityId);
	}

	protected void SiteList_SiteRemoved(object sender, EntityEventArgs e)
	{
		Entity.RemoveSite(e.EntityId);
	}

	protected void SiteList_SiteUpdated(object sender, SiteListEventArgs e)
	{
		Entity.UpdateSite(e.EntityId, e.MaxEnrollment);
	}
}
