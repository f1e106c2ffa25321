/*
 * Exposes per-user component settings over HTTP to administrators, storing each component/setting
 * pair as a user preference. Get and Put both turn the pair into a preference name with
 * ComponentSettingModel.GetPreferenceName and pass it, with customer, user and component, to the
 * located IUserPreferenceServices. GetList wraps each stored preference in a model.
 */
#region Namespaces

using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using CymeVik.Business.Portals;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Sites;
using CymeVik.Business.UserNS;
using CymeVik.Core;
using CymeVik.Web.Services.Core;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Web.Services.Models;
using CymeVik.Web.UI.Security;

#endregion Namespaces

namespace CymeVik.Web.Services.Controllers
{
	public class ComponentSettingsController : ApiController
	{
		// GET: {customerId}/users/{userId}/componentsettings/{component}/{setting}
		[CymeVikAuthorize(UserPermission.AdministratorAccess)]
		[Route("customers/{customerId:int}/users/{userId:int}/componentsettings/{component}/{setting}/")]
		public ComponentSettingModel Get(int customerId, int userId, string component, string setting)
		{
			var preferenceName =  ComponentSettingModel.GetPreferenceName(component, setting);
			var upv = ServiceLocator<IUserPreferenceServices>.Instance.Get(customerId, userId, component, preferenceName);
			// A missing preference is returned as an empty-string value, so an unset setting reads
			// as empty here rather than raising an error.
			return new ComponentSettingModel(component, setting, upv == null ? "" : upv.Value);
		}


		// GET: {customerId}/users/{userId}/componentsettings/
		[CymeVikAuthorize(UserPermission.AdministratorAccess)]
		[Route("customers/{customerId:int}/users/{userId:int}/componentsettings/")]
		public IEnumerable<ComponentSettingModel> GetList(int customerId, int userId)
		{
			var values = ServiceLocator<IUserPreferenceServices>.Instance.GetList(customerId, userId);
			// Select is lazy, so the models are built while the response is serialized, not inside
			// this method.
			return values.Select(v =>
			{
				return new ComponentSettingModel(v);
			});
		}


		// PUT: {customerId}/users/{userId}/componentsettings/
		[CymeVikAuthorize(UserPermission.AdministratorAccess)]
		[Route("customers/{customerId:int}/users/{userId:int}/componentsettings/")]
		public HttpResponseMessage Put(int customerId, int userId, ComponentSettingModel model)
		{
			// Component and setting come from the body, not the route, and go through the same
			// name function as Get, so a value written here is read back by Get.
			var preferenceName = ComponentSettingModel.GetPreferenceName(model.Component, model.Setting);
			ServiceLocator<IUserPreferenceServices>.Instance.Update(customerId, userId, model.Component, preferenceName, model.Value);
			// Answers 204 No Content and echoes nothing from the update.
			return Request.CreateResponse(HttpStatusCode.NoContent);
		}
	}
}
