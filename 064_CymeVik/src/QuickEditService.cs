/*
 * Lets a client edit the variable group held in the session data cache, through a session-enabled
 * web service. Most methods fetch that group from the cache by the GetVariableGroup loader and
 * then list, copy, delete or update its variables in place; none of those methods writes to the
 * database. CreateVariableGroupCopy keeps a snapshot under the "VariableGroupCopy" key and
 * RestoreVariableGroupCopy puts that snapshot back as the working group, so a create call has to
 * come before a restore. GetVariableGroups and SaveVariableGroups work on variable group rows
 * through VariableGroupManager instead. Edit failures come back as returned exception objects,
 * with null meaning success.
 */
using System;
using System.Web.Services;
using System.Collections.Generic;
using CymeVik.Data.Xsd;
using CymeVik.Business.Variables;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.CachedData;
using CymeVik.Common.Core.Security;
using CymeVik.Common.Core.FunctionInvoker;
using CymeVik.Data;
using System.Data;
using CymeVik.Web.UI.Security;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using System.Linq;
using CymeVik.Business.SubjectsNS;
using CymeVik.Common.Core.Validation;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Entities;
using CymeVik.Business;
using System.Text;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Constants;
using CymeVik.Core.Variables;


[WebService(Namespace = "http://tempuri.org/")]
[WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
public class QuickEditService : System.Web.Services.WebService {

    [WebMethod(EnableSession = true)]
    public void CopyVariables(List<SLCVariable> variables) {
        // Only the identity of each posted variable is used here; its other fields are ignored.
        VariableGroup vg = ContextManager.Current.SessionManager.DataCache.GetCachedObject<int, Identity, VariableGroup>(VariableGroupsDataLoaders.GetVariableGroup);
        foreach (SLCVariable var in variables) {
            vg.CopyVariableFromThisVariableGroup(new CymeVik.Common.Core.DataTypes.Identity(var.VariableIdentity));
        }
    }

    [WebMethod(EnableSession = true)]
    public void CreateVariableGroupCopy() {
        DataCache dc = ContextManager.Current.SessionManager.DataCache;
        VariableGroup vg = dc.GetCachedObject<int, Identity, VariableGroup>(VariableGroupsDataLoaders.GetVariableGroup);
        VariableGroup vgCopy = vg.Copy();
        // An older snapshot is removed before the add so the key is free, which means the latest
        // call always replaces the earlier copy.
        if (dc.Contains("VariableGroupCopy"))
            dc.Remove("VariableGroupCopy");
        dc.AddCachedObject("VariableGroupCopy", vgCopy);
    }

    [WebMethod(EnableSession = true)]
    public SLCException DeleteVariables(List<SLCVariable> variables) {
        VariableGroup vg = ContextManager.Current.SessionManager.DataCache.GetCachedObject<int, Identity, VariableGroup>(VariableGroupsDataLoaders.GetVariableGroup);
        // A variable that cannot be deleted is skipped instead of ending the loop, so the
        // deletable ones in the same list are still removed. For example, with three variables
        // where the second is not deletable, the first and third are deleted and one combined
        // message is returned.
        bool hasErrors = false;
        foreach (SLCVariable var in variables) {
            if (!vg.GetVariable(new CymeVik.Common.Core.DataTypes.Identity(var.VariableIdentity)).IsDeletable)
                hasErrors = true;
            else
                vg.DeleteVariable(new CymeVik.Common.Core.DataTypes.Identity(var.VariableIdentity));
        }
        if (hasErrors)
            return new SLCException("Some variables were not deleted because  they either have data collected or are referenced in the project (select the 'where used' icon next to the variable to see the details).");
        else
            return null;
    }

    [WebMethod(EnableSession = true)]
    public List<SLCVariableGroup> GetVariableGroups(int customerId, int? projectId, VariableGroupCategory category) {
        // This customer access check is the only one in the service, and unlike the other failures
        // it throws instead of returning an error object.
        if (!CymeVikPrincipal.Current.SecurityContext.HasAccessToCustomer(customerId))
            throw new NotAuthorizedException("QuickEditService", "GetVariableGroups", "", new UserPermission[0]);
        VariableGroupLinkDataSet.VariableGroupDataTable vgs = VariableGroupManager.SelectLatestVariableGroupsByCategory(customerId, projectId, category);
        List<SLCVariableGroup> slcVGs = new List<SLCVariableGroup>();
        foreach (VariableGroupLinkDataSet.VariableGroupRow row in vgs.Rows) {
            slcVGs.Add(new SLCVariableGroup(row));
        }
        return slcVGs;
    }

    [WebMethod(EnableSession = true)]
    public List<SLCVariable> GetVariables() {
        VariableGroup vg = ContextManager.Current.SessionManager.DataCache.GetCachedObject<int, Identity, VariableGroup>(VariableGroupsDataLoaders.GetVariableGroup);
        List<SLCVariable> vars = new List<SLCVariable>();
        foreach (Variable var in vg.Variables) {
            vars.Add(new SLCVariable(var));
        }
        return vars;
    }

    [WebMethod(EnableSession = true)]
    public void RestoreVariableGroupCopy() {
        DataCache dc = ContextManager.Current.SessionManager.DataCache;
        VariableGroup vgCopy = dc.GetCachedObject<VariableGroup>("VariableGroupCopy");
        // The cached working group is replaced by the snapshot object, and the snapshot entry
        // itself stays under its key.
        dc.ReplaceCachedObject(new Function<int, Identity, VariableGroup>(VariableGroupsDataLoaders.GetVariableGroup), vgCopy);
    }

    [WebMethod(EnableSession = true)]
    public SLCException SaveVariableGroups(List<SLCVariableGroup> variableGroups) {
        try {
			int userId = CymeVikPrincipal.Current.UserId;
			VariableGroupLinkDataSet.VariableGroupDataTable dataTable = new VariableGroupLinkDataSet.VariableGroupDataTable();
			foreach(SLCVariableGroup slcVG in variableGroups) {
				VariableGroupLinkDataSet.VariableGroupRow row = dataTable.NewVariableGroupRow();
				dataTable.AddVariableGroupRow(row);
                // Accepting changes on the new row marks it Unchanged, so the values set
                // afterwards make it Modified rather than Added when it reaches the update.
                row.AcceptChanges();
				row.LastUpdateUserId = userId;
				slcVG.CopyTo(row);
			}
            // The rows are sorted with the comparer and renumbered from 1, which overwrites any
            // incoming order. Three groups end up with DisplayOrder and DisplayOrderNew set to 1,
            // 2 and 3 in sorted order.
            var allRows = dataTable.OrderBy(vg => vg, new VariableGroupDataRowComparer());
            int x = 1;
            foreach (var row in allRows)
            {
                row.DisplayOrderNew = x;
                row.DisplayOrder = x;
                x++;
            }
			VariableGroupManager.UpdateLimitedData(dataTable);
		}
		catch (Exception e) {
			return new SLCException(e.Message);
		}
		return null;
	}

    [WebMethod(EnableSession = true)]
    public SLCUpdateVariableException UpdateVariable(SLCVariable slcVariable) {
        VariableGroup vg = ContextManager.Current.SessionManager.DataCache.GetCachedObject<int, Identity, VariableGroup>(VariableGroupsDataLoaders.GetVariableGroup);
        // Validation runs before anything is copied, so an invalid edit leaves the cached variable
        // untouched.
        SLCUpdateVariableException slcUVE = ValidateVariable(vg, slcVariable);
        if (slcUVE != null)
            return slcUVE;

        CymeVik.Business.Variables.Variable var = vg.GetVariable(slcVariable.VariableIdentity);
        slcVariable.CopyTo(var);
        // Display order is recomputed for the whole group after each single edit.
        vg.ResetAllVariablesDisplayOrder();
        return null;
    }



	/// <summary>
    /// Returns the validation messages for the variable.
    /// </summary>
    private static IList<ValidationMessage> GetValidationMessages(Variable originalVariable, SLCVariable slcVariable)
    {
        VariableType varType = VariableType.GetByInt((Int32)slcVariable.VariableType);
        // A missing length reaches the validator as an empty string.
        string varLength = slcVariable.Length == null ? "" : slcVariable.Length.Value.ToString();
        return VariableValidator.GetValidationMessages(originalVariable, slcVariable.Name, slcVariable.DataExportName, varType, varLength, slcVariable.DefaultValue, slcVariable.MinValue, slcVariable.MaxValue);
     }

    private static SLCUpdateVariableException ValidateVariable(VariableGroup variableGroup, SLCVariable slcVariable) {
        Variable originalVariable = variableGroup.GetVariable(slcVariable.VariableIdentity);

        // compute errors and return
        IList<ValidationMessage> errors = GetValidationMessages(originalVariable, slcVariable);

        // check whether code is unique in the map
        StringBuilder errorString = new StringBuilder();
        // A code clash is reported first, and each validation message follows it.
        CodeMatchResult codeMatchResult = VariableValidator.ValidateIsCodeUnique(variableGroup, slcVariable.VariableIdentity, slcVariable.DataExportName);
        if (codeMatchResult != null)
        {
            string objectTypeLabel = ResourceContext.ResourceProvider.GetText(ResourceType.Noun, "Variable");
            errorString.Append(codeMatchResult.CreateErrorMessage(objectTypeLabel));
        }

        foreach (ValidationMessage error in errors)
        {
            // A line break goes only between messages, so there is no leading blank line. A clash
            // plus two validation messages gives three lines.
            if (errorString.Length > 0)
                errorString.AppendLine();
            errorString.Append(error.GetErrorMessage());
        }

        // The returned error carries the variable as it was before the edit, alongside the joined
        // message text.
        if (errorString.Length > 0)
            return new SLCUpdateVariableException(new SLCVariable(originalVariable), errorString.ToString());

        return null;
    }




}
