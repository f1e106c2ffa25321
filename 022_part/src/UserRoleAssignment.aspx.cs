using System.Collections;

using CymeVik.Business.UserNS;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Security;
using CymeVik.Web.UI.DataLoaders;

public partial class Projects_UserRoleAssignment : UpdateEntityBasePage<User> {

	#region page events and properties

	public override bool OnSave() {
		var user = Entity;

		// The user is persisted before the session's projects are reloaded, so the reload sees the
		// new roles.
		UserManager.UpdateData(user);

		//Set the page user's auth context to reset projects from the database since their
		//projects may have changed if this user's roles were modified
		if (user.UserId.Value == SessionManager.AuthorizationContext.UserId) {
			SessionManager.AuthorizationContext.ResetProjectsFromDatabase();
		}

		return true;
	}

	#endregion

	#region data cache and retrieval

	protected override IDictionary GetDataCacheParameters() {
		var globalParameters = ContextManager.Current.GetGlobalParameters();
		globalParameters.Add("userIdBeingManaged", EntityId);
		return globalParameters;
	}

	protected override User GetEntity() {
		var user = DataCache.GetCachedObject<int, int?, int, User>(UsersDataLoaders.SelectUser);
		return user;
	}

	#endregion
}
