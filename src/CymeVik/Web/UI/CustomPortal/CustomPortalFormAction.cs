/*
 * Turns the submit value of a portal form into an action type and an optional target page code,
 * then decides where the browser goes after the post. The constructor splits the value once.
 * ProcessFormSubmission runs the save callback for save and submit actions and prefers a redirect
 * from the PortalRedirectProcessor. Otherwise it resolves the page code to a portal URL.
 */
using System;
using CymeVik.Business.Portals;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core;

namespace CymeVik.Web.UI.CustomPortal
{
    public class CustomPortalFormAction
    {
        public CustomPortalFormActionType ActionType { get; private set; }

        public string PageCode { get; private set; }

        public CustomPortalFormAction(string action)
        {
            // An empty or null value leaves both properties at their defaults.
            if (string.IsNullOrEmpty(action))
            {
                return;
            }

            // The type is the text before the first colon and the page code the text after it.
            // "Save:home" yields type Save and code home; any third token is ignored.
            var tokens = action.Split(new[] { ':' });
            if (tokens.Length >= 1)
            {
                ActionType = TypeConvert.ChangeType(tokens[0], CustomPortalFormActionType.None);
            }

            if (tokens.Length > 1)
            {
                PageCode = tokens[1];
            }
        }

        public string ProcessFormSubmission(string applicationPath, Portal portal, PortalRedirectProcessor processor, string urlReferrer, PortalUrlType matchMethod, Func<Portal, bool> saveAction = null, string queryString = "")
        {
            if (ActionType == CustomPortalFormActionType.None)
            {
                return null;
            }

            // A missing callback or a false result returns null, so no navigation happens. Only
            // after a successful save can the processor's redirect or the page code apply.
            if (ActionType == CustomPortalFormActionType.Save || ActionType == CustomPortalFormActionType.Submit)
            {
                if (saveAction == null)
                {
                    return null;
                }

                if (!saveAction(portal))
                {
                    return null;
                }

                string redirect = processor.GetAction();

                if (redirect != null)
                {
                    return redirect;
                }
            }

            // Any action other than None reaches here when no redirect was produced, so it needs a
            // page code or the exception is thrown.
            if (string.IsNullOrEmpty(PageCode))
            {
                throw new CustomPortalFormActionException("No target was defined for action: " + ActionType.ToString());
            }

            // The code back returns the referrer unchanged, and that referrer may itself be null.
            if (PageCode == "back")
            {
                return urlReferrer;
            }

            // The page code is looked up within this portal only. An unknown code throws rather
            // than returning null.
            string path = ServiceLocator<IPortalPageServices>.Instance.GetPath(portal.PortalId, PageCode);

            if (string.IsNullOrEmpty(path))
            {
                throw new CustomPortalFormActionException("Page not found: " + PageCode);
            }
            return PortalPageFunctionExecuter.CreateUrl(applicationPath, portal, path, matchMethod, queryString, false);
        }
    }
}
