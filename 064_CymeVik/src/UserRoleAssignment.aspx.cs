/*
 * Stores a user's per-project alias names on a role assignment page whose User entity comes from
 * the data cache, keyed by the global parameters plus the managed user id. OnValidate and OnSave
 * both read the alias boxes straight from the posted request. Both decide by whether the user
 * holds a non-deleted Subject Messaging role in the current project. Saving sets the aliases when
 * that role and a first name exist and otherwise deletes them, then updates the user and rebinds
 * the boxes.
 */
using System.Linq;
using System.Web.UI.WebControls;
using CymeVik.Common.Core.Error;
using CymeVik.Common.Core.Validation;
using CymeVik.Data;
using CymeVik.Data.Xsd.UserSetupDataSet;
using CymeVik.Web.UI;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.UserNS;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Controls;
using CymeVik.Web.UI.Controls.Extenders;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core.ApplicationPages;
using UserEntity = CymeVik.Business.UserNS.User;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Core;

public partial class Projects_UserRoleAssignment : UpdateEntityBasePage<CymeVik.Business.UserNS.User>
{
	#region Methods

	public override bool OnSave()
	{
		var user = Entity;

		if (ProjectId.HasValue)
		{
			var hasSubjectMessagingRole = HasSubjectMessagingRoleInProject(ProjectId.Value, user);

			// Posted values are read by the controls' UniqueID rather than through the controls
			// themselves.
			var aliasFirstName = Request.Params[AliasFirstNameText.UniqueID];
			var aliasLastName = Request.Params[AliasLastNameText.UniqueID];

			// A last name alone is never stored: with an empty first name the aliases are deleted
			// even when the role is present.
			if (hasSubjectMessagingRole
			    && !string.IsNullOrEmpty(aliasFirstName))
			{
				user.SetAliasNames(ProjectId.Value, aliasFirstName, aliasLastName);
			} 
			else
			{
				user.DeleteAliasNames(ProjectId.Value);
			}
		}

		// The update runs whether or not a project is selected.
		UserManager.UpdateData(user);

		AliasFirstNameText.DataBind();
		AliasLastNameText.DataBind();

		return true;
	}

	/// <summary>
	/// Return the cache parameters that are unique to this page needed for caching
	/// </summary>
	protected override System.Collections.IDictionary GetDataCacheParameters()
	{
		var dictionary = ContextManager.Current.GetGlobalParameters();
		dictionary.Add("userIdBeingManaged", EntityId);

		return dictionary;
	}

	/// <summary>
	/// Returns the entity stored in the data cache for marshalling
	/// </summary>
	protected override UserEntity GetEntity()
	{
		return DataCache.GetCachedObject(UsersDataLoaders.SelectUser);
	}

	public override bool OnValidate()
	{
		var valid = base.OnValidate();

		// With no project, or after base validation fails, the alias checks are skipped and the
		// base result returned.
		if (!ProjectId.HasValue || !valid)
		{
			return valid;
		}

		var hasSubjectMessagingRole = HasSubjectMessagingRoleInProject(ProjectId.Value, Entity);

		var aliasFirstName = Request.Params[AliasFirstNameText.UniqueID];
		var aliasLastName = Request.Params[AliasLastNameText.UniqueID];

		if (hasSubjectMessagingRole)
		{
			// With the role, only a blank first name paired with a filled last name fails;
			// whitespace counts as blank.
			if (string.IsNullOrWhiteSpace(aliasFirstName)
			    && !string.IsNullOrWhiteSpace(aliasLastName))
			{
				Validators.Add(
					new FailedValidation("AliasFirstNameRequired"));

				return false;
			}
		}
		else
		{
			// Without the role, any non-blank alias part fails.
			if (!string.IsNullOrWhiteSpace(aliasFirstName)
				|| !string.IsNullOrWhiteSpace(aliasLastName))
			{
				Validators.Add(
					new FailedValidation("SubjectMessagingRequired"));

				return false;
			}
		}

		return true;
	}

	#endregion Methods

	#region Properties

	protected string AliasFirstName
	{
		// With no project, GetValueOrDefault passes 0 as the project id.
		get { return Entity.GetAliasFirstName(ProjectId.GetValueOrDefault()); }
	}

	protected string AliasLastName
	{
		get { return Entity.GetAliasLastName(ProjectId.GetValueOrDefault()); }
	}

	#endregion Properties

	#region Helpers

	private static bool HasSubjectMessagingRoleInProject(int projectId, CymeVik.Business.UserNS.User user)
	{
		// Rows in the Deleted state are skipped, so roles removed earlier in this edit no longer
		// count.
		return user.DataSet.UserRoleProjectSite.Any(r =>
				r.RowState != System.Data.DataRowState.Deleted
				&& r.ProjectId == projectId
				&& r.RoleId == (int)Role.SubjectMessaging);
	}

	#endregion Helpers
}
