/*
 * Parses a portal form's submit value into an action type and a target page code, then decides
 * where the browser goes after the submission. Save and Submit actions first run the caller's save
 * delegate and may take a redirect from the processor. Any action that gets past that step
 * navigates to PageCode: "back" gives the referrer, and any other code is looked up as a portal
 * page. An empty code or an unknown page throws CustomPortalFormActionException.
 */
using System;
using CymeVik.Business.Portals;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core;

namespace CymeVik.Web.UI.CustomPortal
{
	public class CustomPortalFormActionException : Exception
	{
		public CustomPortalFormActionException(string message)
			: base(message)
		{
			// empty
		}
	}

	public class CustomPortalFormAction
	{
		public CustomPortalFormActionType ActionType { get; private set; }
		public string PageCode { get; private set; }

		public CustomPortalFormAction(string action)
		{
			if (String.IsNullOrEmpty(action)) { return; }

			// The value is split on ':', so "Save:home" gives ActionType Save and PageCode "home".
			// Parts after the second are ignored, and None is given to TypeConvert as the fallback
			// for the first part.
			string[] actions = action.Split(':');
			if (actions.Length >= 1)
			{
				ActionType = TypeConvert.ChangeType<CustomPortalFormActionType>(actions[0], CustomPortalFormActionType.None);
			}

			if (actions.Length > 1)
			{
				PageCode = actions[1];
			}
		}

		public string ProcessFormSubmission(string applicationPath,
			Portal portal,
			PortalRedirectProcessor processor,
			string urlReferrer,
			PortalUrlType matchMethod,
			Func<Portal, bool> saveAction = null,
			string queryString = "")
		{
			if (ActionType == CustomPortalFormActionType.None)
			{
				return null;
			}

			if (ActionType == CustomPortalFormActionType.Save || ActionType == CustomPortalFormActionType.Submit)
			{
				if (saveAction == null) { return null; }

				// A missing or failed save returns null, the same result as the None action.
				if (!saveAction(portal)) { return null; }

				var redirect = processor.GetAction();
				if (redirect != null) { return redirect; }
			}

			// Compute Page Url from PageCode
			if (String.IsNullOrEmpty(PageCode))
			{
				throw new CustomPortalFormActionException("No target was defined for action: " + ActionType);
			}

			// back to previous page
			if (PageCode == "back")
			{
				return urlReferrer;
			}

			string pagePath = ServiceLocator<IPortalPageServices>.Instance.GetPath(portal.PortalId, PageCode);
			if (String.IsNullOrEmpty(pagePath))
			{
				throw new CustomPortalFormActionException("Page not found: " + PageCode);
			}

			return PortalPageFunctionExecuter.CreateUrl(applicationPath, portal, pagePath, matchMethod, queryString);
		}
	}
}
