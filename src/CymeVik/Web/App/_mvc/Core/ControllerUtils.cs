/*
 * Adds a localized validation error to model state. The text comes from IResourceServices for the
 * given key, formatted with the supplied parameters, and the key's name is the model-state entry
 * it is filed under.
 */
using CymeVik.Business.Services;
using CymeVik.Business.Services.Impl;
using CymeVik.Business.Services.Locator;
using System.Web.Mvc;

namespace CymeVik.Web.App._mvc.Core
{
	public static class ControllerUtils
	{
		public static void AddModelError(ModelStateDictionary modelState, ResourceKey key, params object[] messageParams)
		{
			string message = ServiceLocator<IResourceServices>.Instance.GetResourceText(key, messageParams);

			modelState.AddModelError(key.ToString(), message);
		}
	}
}
