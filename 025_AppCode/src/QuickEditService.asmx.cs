/*
 * Serves a quick-edit client over session-enabled web methods. One method lists a customer's
 * variable groups after an access check; the others edit a single variable group kept in the
 * session data cache. Every editing method fetches that group through the same loader delegate, so
 * they all share one per-session object. CreateVariableGroupCopy stores a snapshot of it under
 * "VariableGroupCopy", and RestoreVariableGroupCopy swaps that snapshot back in, so a restore
 * follows a copy. Most editing methods report problems by returning an error object, and null
 * means success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Services;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Exceptions;
using CymeVik.Core.Security;
using CymeVik.Core.Variables;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.CachedData;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Security;
using CymeVik.Web.UI.Variables;
using System.Linq.Expressions;
using System.Collections;
using CymeVik.Business.Core.Databases;
using CymeVik.Business.Core.Controls.Filters;
using CymeVik.Common.Core.Validation;
using CymeVik.Common.Core.Entities;

[WebService(Namespace = "http://tempuri.org/")]
[WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
public class QuickEditService : System.Web.Services.WebService
{
  #region Web Methods

  [WebMethod(EnableSession = true)]
  public List<SLCVariableGroup> GetVariableGroups(int customerId, int? projectId, VariableGroupCategory category)
  {
    // Unlike the editing methods below, this one throws on failure instead of returning an error
    // object.
    if (!CymeVikPrincipal.Current.SecurityContext.HasAccessToCustomer(customerId))
    {
      throw new NotAuthorizedException("QuickEditService", "GetVariableGroups", "", new UserPermission[0]);
    }

    VariableGroupLinkDataSet.VariableGroupDataTable dt = VariableGroupManager.SelectLatestVariableGroupsByCategory(customerId, projectId, category);

    List<SLCVariableGroup> slcVariableGroups = new List<SLCVariableGroup>();
    // Each row becomes one client object, kept in the table's row order.
    foreach (VariableGroupLinkDataSet.VariableGroupRow vgRow in dt.Rows)
    {
      slcVariableGroups.Add(new SLCVariableGroup(vgRow));
    }

    return slcVariableGroups;
  }

  [WebMethod(EnableSession = true)]
  public void CopyVariables(List<SLCVariable> variables)
  {
    // The group comes from the session cache, so the copies land in the shared cached group and
    // are not yet written to the database.
    VariableGroup variableGroup = ContextManager.Current.SessionManager.DataCache.GetCachedObject<int, Identity, VariableGroup>(VariableGroupsDataLoaders.GetVariableGroup);

    foreach (SLCVariable slcVariable in variables)
    {
      variableGroup.CopyVariableFromThisVariableGroup(slcVariable.VariableIdentity);
    }
  }

  [WebMethod(EnableSession = true)]
  public SLCException DeleteVariables(List<SLCVariable> variables)
  {
    VariableGroup variableGroup = ContextManager.Current.SessionManager.DataCache.GetCachedObject<int, Identity, VariableGroup>(VariableGroupsDataLoaders.GetVariableGroup);

    // The loop does not stop at an undeletable variable: deletable ones are still removed. For
    // example, with three variables where the second has collected data, the first and third are
    // deleted and the one combined message below is returned.
    bool cannotDelete = false;
    Variable variable;
    foreach (SLCVariable slcVariable in variables)
    {
      variable = variableGroup.GetVariable(slcVariable.VariableIdentity);
      if (!variable.IsDeletable)
      {
        cannotDelete = true;
      }
      else
      {
        variableGroup.DeleteVariable(slcVariable.VariableIdentity);
      }
    }

    if (cannotDelete)
    {
      return new SLCException(
        "Some variables were not deleted because " +
        " they either have data collected or are referenced in the project" +
        " (select the 'where used' icon next to the variable to see the details).");
    }

    return null;
  }

  [WebMethod(EnableSession = true)]
  public void CreateVariableGroupCopy()
  {
    DataCache dataCache = ContextManager.Current.SessionManager.DataCache;
    VariableGroup variableGroup = dataCache.GetCachedObject<int, Identity, VariableGroup>(VariableGroupsDataLoaders.GetVariableGroup);
    VariableGroup variableGroupCopy = variableGroup.Copy();
    // Any earlier snapshot is removed first, so the add below never meets an existing key and the
    // newest copy always wins.
    if (dataCache.Contains("VariableGroupCopy"))
      dataCache.Remove("VariableGroupCopy");
    dataCache.AddCachedObject("VariableGroupCopy", variableGroupCopy);
  }

  [WebMethod(EnableSession = true)]
  public void RestoreVariableGroupCopy()
  {
    DataCache dataCache = ContextManager.Current.SessionManager.DataCache;
    VariableGroup variableGroupCopy = dataCache.GetCachedObject<VariableGroup>("VariableGroupCopy");
    // After this, every method that loads the group through the same loader gets the snapshot
    // instead of the edited group.
    dataCache.ReplaceCachedObject(VariableGroupsDataLoaders.GetVariableGroup, variableGroupCopy);
  }

  [WebMethod(EnableSession = true)]
  public List<SLCVariable> GetVariables()
  {
    VariableGroup variableGroup = ContextManager.Current.SessionManager.DataCache.GetCachedObject<int, Identity, VariableGroup>(VariableGroupsDataLoaders.GetVariableGroup);
    List<SLCVariable> slcVariables = new List<SLCVariable>();
    Variable variable;
    foreach (IVariableExt v in variableGroup.Variables)
    {
      // The cast gives the concrete Variable that the SLCVariable constructor takes; the result
      // follows the group's own variable order.
      variable = (Variable)v;
      slcVariables.Add(new SLCVariable(variable));
    }
    return slcVariables;
  }

  [WebMethod(EnableSession = true)]
  public SLCException SaveVariableGroups(List<SLCVariableGroup> variableGroups)
  {
    try
    {
      CymeVik.Data.Xsd.VariableGroupLinkDataSet.VariableGroupDataTable dtVariableGroups =
        new CymeVik.Data.Xsd.VariableGroupLinkDataSet.VariableGroupDataTable();

      int userId = ContextManager.Current.SessionManager.AuthorizationContext.UserId;

      foreach (SLCVariableGroup slcVariableGroup in variableGroups)
      {
        CymeVik.Data.Xsd.VariableGroupLinkDataSet.VariableGroupRow vgRow = dtVariableGroups.NewVariableGroupRow();
        // Calling AcceptChanges after adding the row makes its state Unchanged, so the values
        // CopyTo sets afterwards mark it Modified rather than Added.
        dtVariableGroups.AddVariableGroupRow(vgRow);
        vgRow.AcceptChanges();
        vgRow.LastUpdateUserId = userId;

        slcVariableGroup.CopyTo(vgRow);
      }

      IOrderedEnumerable<CymeVik.Data.Xsd.VariableGroupLinkDataSet.VariableGroupRow> orderedVariableGroups =
        dtVariableGroups.OrderBy(vg => vg, new VariableGroupDataRowComparer());
      int displayOrder = 1;
      foreach (CymeVik.Data.Xsd.VariableGroupLinkDataSet.VariableGroupRow vgRow in orderedVariableGroups)
      {
        vgRow.DisplayOrderNew = displayOrder;
        vgRow.DisplayOrder = displayOrder;
        displayOrder++;
      }

      VariableGroupManager.UpdateLimitedData(dtVariableGroups);

      return null;
    }
    catch (Exception exp)
    {
      // An error from building, sorting or updating the rows comes back as message text only.
      SLCException slcException = new SLCException(exp.Message);
      return slcException;
    }
  }

  [WebMethod(EnableSession = true)]
  public SLCUpdateVariableException UpdateVariable(SLCVariable slcVariable)
  {
    VariableGroup variableGroup = ContextManager.Current.SessionManager.DataCache.GetCachedObject<int, Identity, VariableGroup>(VariableGroupsDataLoaders.GetVariableGroup);

    // Validation runs before any change, so a rejected update leaves the cached variable as it
    // was.
    SLCUpdateVariableException slcUpdateVariableException =
      ValidateVariable(variableGroup, slcVariable);

    if (slcUpdateVariableException != null)
    {
      return slcUpdateVariableException;
    }

    Variable variable = variableGroup.GetVariable((Identity)slcVariable.ID);
    slcVariable.CopyTo(variable);
    // Once the client values are on the variable, the display order of every variable in the group
    // is reset.
    variableGroup.ResetAllVariablesDisplayOrder();

    return null;
  }

  #endregion Web Methods

  #region Private Methods

  private static SLCUpdateVariableException ValidateVariable(VariableGroup variableGroup, SLCVariable slcVariable)
  {
    // The stored variable is read before anything changes, and the error result returns it so the
    // caller receives the unchanged values.
    Variable originalVariable = variableGroup.GetVariable(slcVariable.VariableIdentity);
    IList<ValidationMessage> messages = GetValidationMessages(originalVariable, slcVariable);

    StringBuilder sb = new StringBuilder();

    // The data export name is checked for uniqueness within the cached group, and its message
    // comes first in the combined text.
    CodeMatchResult codeMatchResult = VariableValidator.ValidateIsCodeUnique(variableGroup, slcVariable.VariableIdentity, slcVariable.DataExportName);
    if (codeMatchResult != null)
    {
      string entityPhrase = ApplicationContext.ResourceProvider.GetText(ResourceType.Entity, "Variable");
      sb.Append(codeMatchResult.CreateErrorMessage(entityPhrase));
    }

    foreach (ValidationMessage msg in messages)
    {
      // A line break goes in only between messages, so the text never starts with an empty line.
      if (sb.Length > 0)
      {
        sb.AppendLine();
      }
      string errorMessage = ApplicationContext.ResourceProvider.GetErrorMessage(ResourceType.Validation, msg.ResourceKey, (object[])msg.Parameters);
      sb.Append(errorMessage);
    }

    // Any text at all counts as failure, whether it came from the code check, the field checks, or
    // both.
    if (sb.Length > 0)
    {
      SLCUpdateVariableException exp = new SLCUpdateVariableException(new SLCVariable(originalVariable), sb.ToString());
      return exp;
    }

    return null;
  }

  private static IList<ValidationMessage> GetValidationMessages(Variable originalVariable, SLCVariable slcVariable)
  {
    VariableType variableType = VariableType.GetByInt((int)slcVariable.VariableType);
    // A missing length is passed to the validator as an empty string.
    string length = (slcVariable.Length == null) ? "" : slcVariable.Length.Value.ToString();
    return VariableValidator.GetValidationMessages(originalVariable, slcVariable.DataExportName, variableType,
      length, slcVariable.DefaultValue, slcVariable.MinValue, slcVariable.MaxValue);
  }

  #endregion Private Methods
}
