/*
 * Serves a session-bound editor for the variables of the variable group cached in the session's
 * DataCache, and also lists and saves a customer's variable groups. Most methods fetch that cached
 * group through GetCachedObject with the GetVariableGroup loader and change it in place.
 * CreateVariableGroupCopy stores a snapshot under the "VariableGroupCopy" key.
 * RestoreVariableGroupCopy later puts that snapshot back in place of the cached group, so a
 * restore depends on an earlier copy in the same session. Failures are mostly returned as
 * SLCException objects instead of thrown, except the access check in GetVariableGroups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Services;
using CymeVik.Business;
using CymeVik.Business.Variables;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Validation;
using CymeVik.Core.Variables;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.CachedData;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Security;

namespace CymeVik.Web.App
{
	[WebService(Namespace = "http://tempuri.org/")]
	[WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
	public class QuickEditService : WebService
	{
		[WebMethod(EnableSession = true)]
		public void CopyVariables(List<SLCVariable> variables)
		{
			// Each listed variable is copied by its identity out of the session's cached group,
			// and nothing is reported back.
			VariableGroup sourceVariableGroup = ContextManager.Current.SessionManager.DataCache.GetCachedObject<int, Identity, VariableGroup>(
				VariableGroupsDataLoaders.GetVariableGroup);

			foreach (SLCVariable variable in variables)
			{
				sourceVariableGroup.CopyVariableFromThisVariableGroup(new Identity(variable.VariableIdentity));
			}
		}

		[WebMethod(EnableSession = true)]
		public void CreateVariableGroupCopy()
		{
			DataCache cache = ContextManager.Current.SessionManager.DataCache;

			VariableGroup variableGroup = cache.GetCachedObject<int, Identity, VariableGroup>(
				VariableGroupsDataLoaders.GetVariableGroup);

			VariableGroup variableGroupCopy = variableGroup.Copy();

			// The key is cleared first, so it only ever holds the snapshot from the latest call.
			if (cache.Contains("VariableGroupCopy"))
			{
				cache.Remove("VariableGroupCopy");
			}

			cache.AddCachedObject("VariableGroupCopy", variableGroupCopy);
		}

		[WebMethod(EnableSession = true)]
		public SLCException DeleteVariables(List<SLCVariable> variables)
		{
			VariableGroup variableGroup = ContextManager.Current.SessionManager.DataCache.GetCachedObject<int, Identity, VariableGroup>(
				VariableGroupsDataLoaders.GetVariableGroup);

			// The flag is set when any variable is refused, but the loop keeps going. With three
			// variables where the second is not deletable, the first and third are still deleted
			// and the message is returned.
			bool isVariableNotDeleted = false;

			foreach (SLCVariable variable in variables)
			{
				var v = variableGroup.GetVariable(new Identity(variable.VariableIdentity));
				if (!v.IsDeletable)
				{
					isVariableNotDeleted = true;
				}
				else
				{
					variableGroup.DeleteVariable(new Identity(variable.VariableIdentity));
				}
			}
			if (isVariableNotDeleted)
			{
				return new SLCException("Some variables were not deleted because  they either have data collected or are referenced in the project (select the 'where used' icon next to the variable to see the details).");
			}
			else
			{
				// Null tells the caller that every listed variable was deleted.
				return null;
			}
		}

		[WebMethod(EnableSession = true)]
		public List<SLCVariableGroup> GetVariableGroups(int customerId, int? projectId, VariableGroupCategory category)
		{
			// The customer access check runs before any data is read, and the exception carries no
			// permissions.
			if (!CymeVikPrincipal.Current.SecurityContext.HasAccessToCustomer(customerId))
			{
				throw new NotAuthorizedException("QuickEditService", "GetVariableGroups", "", new UserPermission[0]);
			}

			var data = VariableGroupManager.SelectLatestVariableGroupsByCategory(customerId, projectId, category);
			var variableGroups = new List<SLCVariableGroup>();
			// One SLCVariableGroup is built per row of the latest groups for the customer, the
			// optional project and the category.
			foreach (VariableGroupLinkDataSet.VariableGroupRow row in data.Rows)
			{
				variableGroups.Add(new SLCVariableGroup(row));
			}
			return variableGroups;
		}

		[WebMethod(EnableSession = true)]
		public List<SLCVariable> GetVariables()
		{
			VariableGroup variableGroup = ContextManager.Current.SessionManager.DataCache.GetCachedObject<int, Identity, VariableGroup>(
				VariableGroupsDataLoaders.GetVariableGroup);

			var variables = new List<SLCVariable>();
			foreach (IVariableExt variableExt in variableGroup.Variables)
			{
				// The cast assumes every entry is a Variable, and any other IVariableExt type
				// would throw InvalidCastException.
				var variable = (Variable)variableExt;
				variables.Add(new SLCVariable(variable));
			}
			return variables;
		}

		[WebMethod(EnableSession = true)]
		public void RestoreVariableGroupCopy()
		{
			DataCache cache = ContextManager.Current.SessionManager.DataCache;

			// This reads the snapshot stored by CreateVariableGroupCopy earlier in this session.
			VariableGroup variableGroupCopy = cache.GetCachedObject<VariableGroup>("VariableGroupCopy");

			// The snapshot takes the loader's place as the session's cached group, so later calls
			// work on the restored state.
			cache.ReplaceCachedObject(VariableGroupsDataLoaders.GetVariableGroup, variableGroupCopy);
		}

		[WebMethod(EnableSession = true)]
		public SLCException SaveVariableGroups(List<SLCVariableGroup> variableGroups)
		{
			try
			{
				VariableGroupLinkDataSet.VariableGroupDataTable dataTable = new VariableGroupLinkDataSet.VariableGroupDataTable();
				int userId = CymeVikPrincipal.Current.UserId;

				// Convert from SLC's to actual data, to use pre-existing code to update database.

				foreach (SLCVariableGroup slcVariableGroup in variableGroups)
				{
					// The row is added and accepted before its values are set, so ADO.NET marks it
					// Unchanged and then Modified. UpdateLimitedData therefore sees an update of
					// an existing group, not an insert.
					VariableGroupLinkDataSet.VariableGroupRow variableGroup = dataTable.NewVariableGroupRow();
					dataTable.AddVariableGroupRow(variableGroup);
					variableGroup.AcceptChanges();
					variableGroup.LastUpdateUserId = userId;
					slcVariableGroup.CopyTo(variableGroup);
				}

				// variableGroups were not sent sorted, so we have to sort them ourselves:
				var sortedGroups = dataTable.OrderBy(vg => vg, new VariableGroupDataRowComparer());
				// Display order is renumbered from 1 in comparer order, whatever values the client
				// sent. Three groups become 1, 2 and 3, with DisplayOrderNew and DisplayOrder kept
				// equal.
				var displayOrder = 1;
				foreach (var variableGroup in sortedGroups)
				{
					variableGroup.DisplayOrderNew = displayOrder;
					variableGroup.DisplayOrder = displayOrder;
					displayOrder++;
				}

				VariableGroupManager.UpdateLimitedData(dataTable);
			}
			catch (Exception e)
			{
				// Any failure, including one from UpdateLimitedData, reaches the client as a
				// message.
				return new SLCException(e.Message);
			}

			return null;
		}

		[WebMethod(EnableSession = true)]
		public SLCUpdateVariableException UpdateVariable(SLCVariable slcVariable)
		{
			VariableGroup variableGroup = ContextManager.Current.SessionManager.DataCache.GetCachedObject<int, Identity, VariableGroup>(
				VariableGroupsDataLoaders.GetVariableGroup);

			// Validation runs first, so on any violation the cached variable is left unchanged.
			var slcViolation = ValidateVariable(variableGroup, slcVariable);
			if (slcViolation != null)
			{
				return slcViolation;
			}

			Variable originalVariable = variableGroup.GetVariable((Identity)slcVariable.ID);
			// Copy changes from updated variable to original variable whose changes will be persisted:
			slcVariable.CopyTo(originalVariable);

			// Display orders are reset after every successful update.
			variableGroup.ResetAllVariablesDisplayOrder();
			return null;
		}

		private static IList<ValidationMessage> GetValidationMessages(Variable originalVariable, SLCVariable slcVariable)
		{
			VariableType variableType = VariableType.GetByInt((int)slcVariable.VariableType);
			// A missing length is passed to the validator as an empty string.
			string length = slcVariable.Length == null ? "" : slcVariable.Length.Value.ToString();

			return VariableValidator.GetValidationMessages(originalVariable, slcVariable.Name, slcVariable.DataExportName, variableType, length,
														   slcVariable.DefaultValue, slcVariable.MinValue, slcVariable.MaxValue);
		}

		private static SLCUpdateVariableException ValidateVariable(VariableGroup variableGroup, SLCVariable slcVariable)
		{
			Variable originalVariable = variableGroup.GetVariable(new Identity(slcVariable.VariableIdentity));
			IList<ValidationMessage> validationMessages = GetValidationMessages(originalVariable, slcVariable);
			StringBuilder message = new StringBuilder();

			// The data export name must be unique within the group, and its error, if any, comes
			// first in the message.
			CodeMatchResult result = VariableValidator.ValidateIsCodeUnique(variableGroup, new Identity(slcVariable.VariableIdentity), slcVariable.DataExportName);
			if (result != null)
			{
				var variableTableName = ApplicationContext.ResourceProvider.GetText(ResourceType.Entity, "Variable");
				message.Append(result.CreateErrorMessage(variableTableName));
			}

			foreach (ValidationMessage validationMessage in validationMessages)
			{
				// A newline goes only between messages, so the text never starts with a blank
				// line.
				if (message.Length > 0)
				{
					message.AppendLine();
				}
				string msg = validationMessage.GetErrorMessage();
				message.Append(msg);
			}

			if (message.Length > 0)
			{
				// The returned exception carries the cached variable's current values so the
				// client can show them next to the errors.
				return new SLCUpdateVariableException(new SLCVariable(originalVariable), message.ToString());
			}
			return null;
		}
	}
}
