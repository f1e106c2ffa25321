/*
 * Request and response model for one role assignment, scoped optionally to a customer, project and
 * site.
 */
using System;
using CymeVik.Common.Core.Security;

namespace CymeVik.Web.Services.Models
{
    /// <summary>
    /// Http Response/Request Model for the User Role Assignment.
    /// </summary>
    public class UserRoleAssignmentModel
    {
        public int RoleId { get; set; }
        public int? CustomerId { get; set; }

        public int? ProjectId { get; set; }

        public int? SiteId { get; set; }
        /// <summary>
        /// Get-only, so it can be set only by the business-object constructor. The parameterless
        /// constructor leaves it null.
        /// </summary>
        public DateTime? ExpirationDate { get; }

        public UserRoleAssignmentModel()
        {
        }

        public UserRoleAssignmentModel(UserRoleAssignment userRoleAssignment)
        {
            CustomerId = userRoleAssignment.CustomerId;
            ProjectId = userRoleAssignment.ProjectId;
            // Reads the id through Role, so the assignment's Role must be non-null.
            RoleId = userRoleAssignment.Role.RoleId;
            SiteId = userRoleAssignment.SiteId;
            ExpirationDate = userRoleAssignment.ExpirationDate;
        }
    }
}
