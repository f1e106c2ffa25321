/*
 * Supports randomizing one subject. Its data-entry values are loaded once into DataCache under a
 * fixed key. It reports whether every stratification factor has a value and shows factor values as
 * picklist display names. The chosen site is kept in ViewState. The site list holds only sites
 * where the user has the Randomize permission. It is built once per control instance, and the
 * drop-down's change event writes through SiteIdString, which drops values that are empty or not
 * in that list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Randomizers;
using CymeVik.Business.SubjectsNS;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Security;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Security;

public partial class Randomizations_Controls_RandomizeSubject : EntityUserControl<RandomizationConfiguration> {

    #region Properties

    protected VariableDataEntryDataSet DataEntryDataSet {
        get {

            if (!DataCache.Contains("DataEntryDataSet")) {

                // DataCache.Parameters must hold "subjectId" as a boxed int, or the cast throws.
                var subjectId = (int) DataCache.Parameters["subjectId"];
                var dataSet = SubjectDataEntryManager.GetData(null, CustomerId, Entity.ProjectId, subjectId, true, false);

                DataCache.AddCachedObject("DataEntryDataSet", dataSet);

            }

            return DataCache.GetCachedObject<VariableDataEntryDataSet>("DataEntryDataSet");

        }
    }

    /// <summary>
    /// With no factors the loop never runs and the result is true. A factor counts as present when
    /// a value row exists, even if its value is null or blank, unlike GetVariableValue.
    /// </summary>
    public bool HasAllStratificationFactors {
        get {

            foreach (DataRow row in Entity.StratificationFactors) {

                if (!HasVariableValue(row)) {
                    return false;
                }
            }

            return true;

        }
    }

    protected bool ShowSiteDropDown {
        get {
            // The drop-down is shown only for projects that do not screen subjects.
            return Project.AreSubjectsScreened == false;
        }
    }

    private IList<UserRoleAssignment> _sites;
    protected IList<UserRoleAssignment> Sites {
        get {

            //load only once
            if (_sites == null) {

                var projectId = ContextManager.Current.CurrentProjectId.Value;
                // Assignments without a site are dropped and one is kept per site. Two roles at
                // site 5 and one at site 7 give two entries. CurrentProjectId must have a value.
                _sites = CymeVikPrincipal.Current.SecurityContext.GetRoleAssignments(CustomerId, projectId, null, UserPermission.Randomize)
                    .Where(a => a.SiteId != null).GroupBy(a => a.SiteId).Select(g => g.First()).ToList();
            }
            
            return _sites;
        }
    }

    public string SiteIdString {
        get {
            return (string)ViewState["SiteIdValue"];
        }
        set {

            // An empty value keeps the earlier selection. Non-numeric text throws from int.Parse,
            // and a site that is not in Sites is ignored.
            if (string.IsNullOrEmpty(value)) {
                return;
            }

            var siteId = int.Parse(value);
            var found = Sites.Any(s => s.SiteId == siteId);
            if (found) {
                ViewState["SiteIdValue"] = value;
            }
        }
    }

    protected string SiteName {
        get {
            var value = SiteIdString;
            // Gives an empty name when nothing is selected or the stored site is no longer in
            // Sites.
            if (string.IsNullOrEmpty(value)) {
                return "";
            }

            var siteId = int.Parse(value);
            var site = Sites.FirstOrDefault(s => s.SiteId == siteId);
            if (site != null) {
                return site.SiteName;
            }

            return "";
        }
    }

    #endregion
    
    #region Functions

    protected String GetVariableValue(DataRowView row) {

        var variableId = (int)row["VariableId"];
        var dataSet = DataEntryDataSet;
        var variableRow = dataSet.VariableValue.FindByVariableId(variableId);

        var variableValue = "";
        // A missing, null or whitespace value gives an empty string.
        if (variableRow != null && !variableRow.IsVariableValueNull() && !string.IsNullOrWhiteSpace(variableRow.VariableValue)) {
            variableValue = variableRow.VariableValue;

            //prognostic factor can only be picklist
            variableValue = dataSet.VariablePickListElement.FindByVariableIdVariablePickListElementValue(variableId, decimal.Parse(variableValue)).DisplayName;
        }

        return variableValue;

    }

    #endregion

    #region Event Handlers

    protected override void OnLoad(EventArgs e) {
        base.OnLoad(e);
        // The handler is attached on every load so that a postback's selection change reaches
        // OnSiteChanged.
        SiteDrop.SelectedIndexChanged += OnSiteChanged;
    }

    protected void OnSiteChanged(object sender, EventArgs e) {
        var ddl = (ListControl)sender;
        SiteIdString = ddl.SelectedValue;
    }

    #endregion

    #region Private Functions
    private bool HasVariableValue(DataRow row) {

        var variableId = (int)row["VariableId"];
        var dataSet = DataEntryDataSet;
        var variableRow = dataSet.VariableValue.FindByVariableId(variableId);

        return (variableRow != null);

    }

    #endregion

}
