/*
 * Supports a subject randomization form. It loads the subject's data-entry values once per data
 * cache and checks that every stratification factor of the randomization configuration has a
 * stored value. It turns stored pick-list codes into their display names and lists the sites where
 * the current user holds the Randomize role. DataEntryDataSet is shared through the DataCache key
 * "DataEntryDataSet" by GetVariableValue and HasVariableValue. The site list is kept in a field
 * for the life of the control instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Randomizers;
using CymeVik.Business.SubjectsNS;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.ExtensionMethods;
using CymeVik.Common.Core.Validation;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Controls.Input.Generic.Pickers.EntitySelects;
using CymeVik.Web.UI.Controls.Input.Generic.Pickers.EntityTextBoxes;
using CymeVik.Web.UI.Controls.Input.Label;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Enums;
using CymeVik.Web.UI.Validators;

public class Randomizations_Controls_RandomizeSubject : EntityUserControl<RandomizationConfiguration>
{
    private IList<UserRoleProjectSiteDataSet.UserRoleProjectSiteRow> _sites;

    protected DropDownList SiteDrop;
    protected ListView ListView;

    protected VariableDataEntryDataSet DataEntryDataSet
    {
        get
        {
            // The data set is cached so that per-row calls reuse one load. DataCache.Parameters
            // must hold "subjectId" as a boxed int; otherwise the unboxing cast throws.
            if (!DataCache.Contains("DataEntryDataSet"))
            { 
                int subjectId = (int)DataCache.Parameters["subjectId"];
                VariableDataEntryDataSet dataSet = SubjectDataEntryManager.GetData(null, CustomerId, Entity.ProjectId, subjectId, true, false);
                DataCache.AddCachedObject("DataEntryDataSet", dataSet);
            }

            return DataCache.GetCachedObject<VariableDataEntryDataSet>("DataEntryDataSet");
        }
    }

    public bool HasAllStratificationFactors
    {
        get
        {
            // Returns true when there are no stratification factors, and returns false at the
            // first factor with no value row.
            foreach (DataRow row in Entity.StratificationFactors)
            {
                // Only the existence of a value row is tested, so a row whose value is null or
                // blank still counts as present, although GetVariableValue returns "" for it.
                if (!HasVariableValue(row))
                    return false;
            }

            return true;
        }
    }

    protected bool ShowSiteDropDown
    {
        // The site drop-down is offered only for projects that do not screen subjects.
        get { return !Project.AreSubjectsScreened; }
    }

    protected IList<UserRoleProjectSiteDataSet.UserRoleProjectSiteRow> Sites
    {
        get
        {
            // Loaded on first use and then reused. CurrentProjectId must have a value, or .Value
            // throws.
            if (_sites == null)
            {
                var projectId = ContextManager.Current.CurrentProjectId.Value;
                ProjectRoles roles = SessionManager.AuthorizationContext.GetProjectRoles(projectId);
                _sites = roles.GetProjectSitesForRole(SystemRole.Randomize);
            }

            return _sites;
        }
    }

    public string SiteIdString
    {
        get
        {
            return SiteDrop.SelectedValue;
        }
        set { SiteDrop.SelectedValue = value; }
    }

    protected string SiteName
    {
        get
        {
            string selectedId = SiteIdString;
            if (String.IsNullOrEmpty(selectedId)) {
                return "";
            }

            // An empty selection was handled above. A non-numeric value makes int.Parse throw
            // FormatException, and a site id not in Sites yields "".
            int selectedIntId = int.Parse(selectedId);
            var selectedSite = Sites.FirstOrDefault(s => s.SiteId == selectedIntId);
            return selectedSite == null ? "" : selectedSite.SiteName;
        }
    }

    protected string GetVariableValue(DataRow row)
    {
        int variableId = (int)row["VariableId"];
        VariableDataEntryDataSet dataSet = DataEntryDataSet;
        VariableDataEntryDataSet.VariableValueRow valueRow = dataSet.VariableValue.FindByVariableId(variableId);

        string valueString = "";

        if (valueRow != null && !valueRow.IsVariableValueNull() && !string.IsNullOrWhiteSpace(valueRow.VariableValue))
        {
            valueString = valueRow.VariableValue;

            // The stored value is a pick-list code that is parsed as a double and used to find the
            // matching element. For example, the stored text "2" for variable 10 looks up element
            // (10, 2.0) and returns its DisplayName.
            valueString = dataSet.VariablePickListElement.FindByVariableIdVariablePickListElementValue(variableId, Double.Parse(valueString)).DisplayName;
        }

        return valueString;
    }

    private bool HasVariableValue(DataRow row)
    {
        int variableId = (int)row["VariableId"];
        VariableDataEntryDataSet dataSet = DataEntryDataSet;
        VariableDataEntryDataSet.VariableValueRow valueRow = dataSet.VariableValue.FindByVariableId(variableId);

        // Reports presence only, which is all HasAllStratificationFactors needs.
        return valueRow != null;
    }
}
