/*
 * Marker attribute with no members, looked up by LogoutTimeUpdaterActionFilter.
 */
using System;


namespace CymeVik.Web.UI.Core.Mvc.ActionFilters
{
    public class DoNotUpdateLogoutTime : Attribute
    {
    }

}
