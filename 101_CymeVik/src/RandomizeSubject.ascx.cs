/*
 * Supplies what a subject randomization screen needs: the subject's entered values, the sites
 * where the user holds the Randomize role, and the chosen site. The entered values are loaded once
 * into the control's data cache under a fixed key. The stratification check and the display
 * lookups both read that cached set, so the costly load happens only on the first request for it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Business.Randomizers;
using CymeVik.Business.SubjectsNS;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils.HttpTools;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;

public partial class Randomizations_Controls_RandomizeSubject : EntityUserControl<RandomizationConfiguration> {

    private IList<UserRoleProjectSiteDataSet.UserRoleProjectSiteRow> _sites;

    protected VariableDataEntryDataSet DataEntryDataSet {
        get {
            // The subject id must already be in the cache parameters, since the cast throws if it
            // is missing or is not an int.
            if (!DataCache.Contains("DataEntryDataSet")) {
                int subjectId = (int)DataCache.Parameters["subjectId"];
                var dataEntryDataSet = SubjectDataEntryManager.GetData(CustomerId, Entity.ProjectId, subjectId, true);
                DataCache.AddCachedObject("DataEntryDataSet", dataEntryDataSet);
            }
            return DataCache.GetCachedObject<VariableDataEntryDataSet>("DataEntryDataSet");
        }
    }

    /// <summary>
    /// True only when every prognostic factor row has a value row for its variable. With no factors
    /// it is true.
    /// </summary>
    public bool HasAllStratificationFactors {
        get {
            foreach (DataRow factorRow in Entity.PrognosticFactors) {
                if (!HasVariableValue(factorRow)) {
                    return false;
                }
            }
            return true;
        }
    }

    protected bool ShowSiteDropDown {
        get {			
			// The site choice is offered only when the project does not screen subjects.
			return !Project.AreSubjectsScreened;
        }
    }

    protected IList<UserRoleProjectSiteDataSet.UserRoleProjectSiteRow> Sites {
        get {
            // Built on first use and kept for the life of this control instance, sorted by site
            // name.
            if (_sites == null) {
                int projectId = ContextManager.Current.CurrentProjectId.Value;
                CymeVik.Business.ProjectsNS.ProjectRoles projectRoles = SessionManager.AuthorizationContext.GetProjectRoles(projectId);
                _sites = projectRoles.GetProjectSitesForRole(SystemRole.Randomize).OrderBy(s => s.SiteName).ToList();
            }
            return _sites;
        }
    }

    public string SiteIdString {
        get { return SiteDrop.SelectedValue; }
        set { SiteDrop.SelectedValue = value; }
    }

    protected string SiteName {
        get {
            string siteId = SiteIdString;
            // No selection gives an empty name. A selected id that is not among the user's
            // Randomize sites also gives an empty name.
            if (string.IsNullOrEmpty(siteId)) {
                return "";
            }
            else {
                int siteIdValue = int.Parse(siteId);
                UserRoleProjectSiteDataSet.UserRoleProjectSiteRow row = Sites.FirstOrDefault(s => s.SiteId == siteIdValue);
                if (row != null) {
                    return row.SiteName;
                }
                else {
                    return "";
                }
            }
        }
    }

    protected string GetVariableValue(DataRow row) {
        int variableId = (int)row["VariableId"];
        VariableDataEntryDataSet dataEntryDateSet = DataEntryDataSet;	// Because computing it takes too long and we would have to store this many times
        VariableDataEntryDataSet.VariableValueRow value = dataEntryDateSet.VariableValue.FindByVariableId(variableId);
        string displayValue = "";
        // A value row that is missing, null or blank gives an empty string. Otherwise the stored
        // text is parsed as a double and used with the variable id to find the pick-list element,
        // and that element's display name is returned. For example, a stored "2" looks up element
        // value 2.0.
        if (value != null && !value.IsVariableValueNull() && !string.IsNullOrWhiteSpace(value.VariableValue)) {
            displayValue = value.VariableValue;
            displayValue = dataEntryDateSet.VariablePickListElement.FindByVariableIdVariablePickListElementValue(variableId, double.Parse(displayValue)).DisplayName;
        }
        return displayValue;
    }

    private bool HasVariableValue(DataRow row) {
        int variableId = (int)row["VariableId"];
        VariableDataEntryDataSet dataEntryDataSet = DataEntryDataSet;	// Because computing it takes too long and we would have to store this many times
        VariableDataEntryDataSet.VariableValueRow value = dataEntryDataSet.VariableValue.FindByVariableId(variableId);
        // Only the presence of a value row counts here, so a row holding a null or blank value
        // still passes.
        return value != null;
    }

}
