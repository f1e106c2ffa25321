/*
 * Raised when a form action has no target page code or its code names no page in the portal.
 */
using System;

namespace CymeVik.Web.UI.CustomPortal
{
    public class CustomPortalFormActionException : Exception
    {
        public CustomPortalFormActionException(string message)
            : base(message)
        {
        }
    }
}
