/*
 * Builds a JavaScript object literal describing the current session for Angular pages. The public
 * method reads the current principal and uses the cache service to look up the session customer
 * and the user's primary customer. It loads the projects the security context grants for that
 * customer and computes the session length. The internal overload then formats these values into
 * the literal, with two helpers building the project and role arrays. Keys are unquoted and
 * strings are single-quoted after JavaScript encoding, so the output is JavaScript source rather
 * than strict JSON.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using CymeVik.Business.Customers;
using CymeVik.Business.Projects;
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Security;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Security;

namespace CymeVik.Web.Services
{
    /// <summary>
    /// Utility methods to reduce the amount of code required for pages that utilize Angular framework
    /// </summary>
    public static class AngularUtils
    {
        /// <summary>
        /// Returns the Javascript object definition encapsulating <see cref="CymeVik.Web.UI.Security.CymeVikPrincipal.Session"/> useful to Angular pages/modules
        /// </summary>
        /// <returns></returns>
        public static string GetSessionContextDataJson()
        {
            var principal = CymeVikPrincipal.Current;
            // With no principal or no session the method returns null instead of a literal, and
            // callers must handle that.
            if (principal?.Session == null)
                return null;

            // The overload reads CustomerId and CustomerName from both customer values, so each
            // lookup is expected to return a customer.
            var customer = ServiceLocator<ICacheServices>.Instance.GetCustomerValue(principal.Session.CustomerId);

            //Get the primary customer for the current user
            var primaryCustomer = ServiceLocator<ICacheServices>.Instance.GetCustomerValue(principal.SecurityContext.PrimaryCustomerId);

            var projects = principal.SecurityContext.GetProjectIds(principal.Session.CustomerId).ToList();
            var projectValues = ServiceLocator<IProjectServices>.Instance.GetProjectsByIds(projects);
            var sessionId = principal.Session.SessionId;
            // Converts minutes to milliseconds, so a 20-minute timeout gives 20 * 60 * 1000 =
            // 1,200,000, computed in int arithmetic.
            var sessionLengthMillis = principal.Session.TimeoutMinutes * 60 * 1000;
            var username = principal.SecurityContext.Username;
            var userAbVersion = principal.SecurityContext.AbVersion;

            // Builds the link to the account page from the session customer and the current user
            // id.
            var accountSettingsUrl = PageLinks.Account.MyAccount.UrlCreator(principal.Session.CustomerId, principal.UserId).Create();

            return GetSessionContextDataJson(customer, primaryCustomer, projectValues, principal.SecurityContext.RoleAssignments, sessionId, sessionLengthMillis, principal.UserId, username, userAbVersion, accountSettingsUrl);
        }

        /// <summary>
        /// Every value arrives as an argument, so this overload produces the literal without a
        /// current principal or any service lookups.
        /// </summary>
        internal static string GetSessionContextDataJson(CustomerValue customer, CustomerValue primaryCustomer, IEnumerable<Project> projectValues,
            IList<UserRoleAssignment> userRoleAssignments, int sessionId, int sessionLengthMillis, int userId, string username, string userAbVersion, string accountSettingsUrl)
        {
            // The helpers return comma-separated items without brackets, which the template wraps
            // in [ ]. Empty inputs therefore yield empty arrays.
            var projectsJson = GetProjectsJson(projectValues);
            var rolesJson = GetRolesJson(userRoleAssignments);

            // In this interpolated verbatim string, doubled braces emit literal braces and each
            // encoded value sits inside single quotes. Numeric ids are written unquoted.
            // referenceIdGenerationRule is the enum's integer value placed inside quotes, so the
            // client receives a string such as '1' rather than a number.
            var json = $@"{{
customer: {{
 	id: {customer.CustomerId},
 	name: '{EncodeJsString(customer.CustomerName)}',
 	abVersion: '{EncodeJsString(customer.AbVersion)}',
	referenceIdGenerationRule: '{(int)customer.ReferenceIdGenerationRule}',
	defaultDateFormat: '{EncodeJsString(customer.DefaultDateFormat)}'
}},
projects: [{projectsJson}],
roles: [{rolesJson}],
sessionId: {sessionId},
sessionLengthMillis: {sessionLengthMillis},
user: {{
 	id: {userId},
	primaryCustomerId: {primaryCustomer.CustomerId},
	primaryCustomerName: '{EncodeJsString(primaryCustomer.CustomerName)}',
 	username: '{EncodeJsString(username)}',
 	abVersion: '{EncodeJsString(userAbVersion)}'
}},
accountSettingsUrl: '{EncodeJsString(accountSettingsUrl)}'
 }}";
            return json;
        }

        private static string EncodeJsString(object value)
        {
            // Convert.ToString turns null into an empty string, so a null value yields ''.
            // JavaScriptStringEncode escapes quotes and backslashes so the value stays inside its
            // surrounding single-quoted string.
            return HttpUtility.JavaScriptStringEncode(Convert.ToString(value));
        }

        private static string GetProjectsJson(IEnumerable<Project> projectValues)
        {
            var sb = new StringBuilder();
            foreach (var projectValue in projectValues)
            {
                // A comma precedes every item except the first, decided by whether anything has
                // been written yet, so two projects give "{ ... },{ ... }".
                if (sb.Length > 0) sb.Append(",");
                // The doubled braces in the format string write literal braces around each project
                // object.
                sb.AppendFormat("{{ id: {0}, name: '{1}', abVersion: '{2}' }}", projectValue.ProjectId, EncodeJsString(projectValue.Name), EncodeJsString(projectValue.AbVersion));
            }

            return sb.ToString();
        }

        private static string GetRolesJson(IEnumerable<UserRoleAssignment> userRoleAssignments)
        {
            var sb = new StringBuilder();
            foreach (var roleAssignment in userRoleAssignments)
            {
                if (sb.Length > 0) sb.Append(",");

                // A missing customer, project or site id is written as the bare token null, so a
                // role with only ProjectId 7 gives customerId: null, projectId: 7, siteId: null.
                // Casting to object gives both branches of each conditional a common type.
                sb.AppendFormat("{{ id: {0}, customerId: {1}, projectId: {2}, siteId: {3} }}",
                    roleAssignment.Role.RoleId, roleAssignment.CustomerId.HasValue ? (object)roleAssignment.CustomerId.Value : "null",
                    roleAssignment.ProjectId.HasValue ? (object)roleAssignment.ProjectId.Value : "null",
                    roleAssignment.SiteId.HasValue ? (object)roleAssignment.SiteId.Value : "null");
            }

            return sb.ToString();
        }
    }
}
