/*
 * Builds a snapshot of a business UserSecurityContext for the web services layer. Identity fields
 * are copied, the user type is converted by number to a local enum, and each role assignment is
 * wrapped in a UserRoleAssignmentModel. All setters are private, so the constructor is the only
 * place values are set.
 */
using System;
using CymeVik.Business.Security;
using CymeVik.Web.UI.Security;
using System.Linq;
using System.Collections.Generic;
using UserSecurityContext = CymeVik.Business.Security.UserSecurityContext;

namespace CymeVik.Web.Services.Models
{
    public class UserSecurityContextModel
    {
        #region Public Enums

        /// <summary>
        /// The cast in the constructor goes by number, so these values must match the business
        /// UserType. A value with no match still casts, and becomes an unnamed UserTypeModel.
        /// </summary>
        public enum UserTypeModel
        {
            User = 1,
            Subject = 2
        }

        #endregion Public Enums

        #region Properties

        public Int32 CustomerId { get; private set; }
        public Int32 UserId { get; private set; }
        public Int32? SubjectId { get; private set; }
        public String Username { get; private set; }
        public UserTypeModel UserType { get; private set; }
        public Boolean IsUserAssignedToAnyWorkspace { get; private set; }
        public List<UserRoleAssignmentModel> Roles { get; private set; }

        #endregion Properties

        #region Public methods

        public UserSecurityContextModel(UserSecurityContext context)
        {
            this.CustomerId = context.CustomerId;
            this.IsUserAssignedToAnyWorkspace = context.IsUserAssignedToAnyWorkspace;
            this.SubjectId = context.SubjectId;
            this.UserId = context.UserId;
            this.Username = context.Username;
            this.UserType = (UserTypeModel)context.UserType;
            // ToList makes a separate list at construction, so later changes to the context's
            // RoleAssignments are not reflected here.
            this.Roles = context.RoleAssignments.Select(v => new UserRoleAssignmentModel(v)).ToList();
        }

        #endregion Public methods

    }
}
